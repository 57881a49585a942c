/*
 * Loads images from URLs into a texture, sharing downloaded textures through a static cache keyed
 * by URL. SetImage records the URL and the callback. LoadTexture then uses a cached texture, or
 * fetches the bytes and decodes them, and reports success or failure to the Lua callback. Each
 * instance records in refCache the URL it last used. Once the cache reaches 100 entries,
 * UnloadUnusedCache destroys the cached textures that no instance refers to.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class UITextureLoader : MonoBehaviour
{
	protected static Dictionary<string, Texture> texCache = new Dictionary<string, Texture>();
	/// <summary>
	/// Maps an instance ID to the URL that instance last cached or read; only the latest URL per
	/// instance is kept.
	/// </summary>
	protected static Dictionary<int, string> refCache = new Dictionary<int, string>();

	protected const int MaxCacheCount = 100;

	protected UITexture imageRender;
	protected LuaFunction callback;
	protected string imageUrl;

	protected int instanceId;
	
	private void Awake()
	{
		instanceId = gameObject.GetInstanceID();
		imageRender = GetComponent<UITexture>();
	}
	public Texture GetTexture()
	{
		return imageRender.mainTexture;
	}

	public void SetImage(string url, LuaFunction func = null)
	{
		// Inactive objects are ignored entirely: the old callback stays and the new one is not
		// stored.
		if (!gameObject.activeInHierarchy)
		{
			return;
		}

		if (callback != null)
		{
			callback.Dispose();
		}
		callback = func;
		imageUrl = url;
		LoadTexture(url);
	}

	public void ClearImage(string url)
	{
		RemoveCache(url, true);
		imageUrl = null;
	}

	public void ClearMainTexture()
    {
		imageRender.mainTexture = null;
	}

	protected void LoadTexture(string url)
	{
        if (string.IsNullOrEmpty(url))
        {
			// An empty URL fails at once, without a request.
			OnComplete(url, false);
			return;
        }

        Texture tex = GetCache(url);
		if (tex != null)
		{
			imageRender.mainTexture = tex;

			OnComplete(url, true);
			return;
		}

		Extension.SecureChannel.GetWithCallback(url, (bool success, byte[] data) =>
		{
			if (success)
			{
				// A reply for a URL that is no longer current is dropped without a callback, so a
				// slow download cannot replace a newer image.
				if(url != imageUrl)
				{
					return;
				}

				// Another loader may have cached the same URL while this request was in flight.
				Texture cached = GetCache(url);
				if(cached != null)
				{
					imageRender.mainTexture = cached;
                    OnComplete(url, true);
					return;
				}

				// Size 0 is only a starting size; LoadImage resizes the texture to the decoded
				// image.
				Texture2D tex2d = new Texture2D(0, 0, TextureFormat.RGB24, false);
				tex2d.wrapMode = TextureWrapMode.Clamp;
				tex2d.LoadImage(data);
				AddCache(url, tex2d);
				imageRender.mainTexture = tex2d;

				OnComplete(url, true);
				UnloadUnusedCache();
			}
			else
			{
				OnComplete(url, false);
			}
		});
	}
	
	protected virtual void OnComplete(string url, bool result)
	{
		if (callback != null)
		{
			callback.Call(url, result);
		}
	}

	void OnDestroy()
	{
		RemoveCache(imageUrl, false);
		imageUrl = null;
		imageRender.mainTexture = null;
		if (callback != null)
		{
			callback.Dispose();
			callback = null;
		}
	}

	protected void AddCache(string url, Texture tex)
	{
		if (string.IsNullOrEmpty(url))
		{
			return;
		}
		
		if (texCache.ContainsKey(url))
		{
			// Replacing an entry destroys the texture it held.
			Destroy(texCache[url]);
		}
		texCache[url] = tex;
		refCache[instanceId] = url;
	}

	protected Texture GetCache(string url)
	{
		if (string.IsNullOrEmpty(url))
		{
			return null;
		}

		Texture tex = null;
		if (texCache.TryGetValue(url, out tex))
		{
			refCache[instanceId] = url;
			return tex;
		}
		return null;
	}

	protected void RemoveCache(string url, bool unload = false)
	{
		if (string.IsNullOrEmpty(url))
		{
			return;
		}

		// Drops this instance's reference whatever URL is passed; the texture is destroyed only
		// when unload is true.
		refCache.Remove(instanceId);
		if (unload)
		{
			if (texCache.ContainsKey(url))
			{
				Destroy(texCache[url]);
				texCache.Remove(url);
			}
		}
	}

	public static void ClearCache(string url)
	{
		if (texCache.ContainsKey(url))
		{
			Destroy(texCache[url]);
			texCache.Remove(url);
		}
	}

	public static void UnloadUnusedCache()
	{
		// Nothing is freed while the cache holds fewer than 100 entries.
		if (texCache.Count < MaxCacheCount)
		{
			return;
		}
		List<string> keys = new List<string>();
		var iter = texCache.GetEnumerator();
		string key;
		while (iter.MoveNext())
		{
			key = iter.Current.Key;
			if (!refCache.ContainsValue(key))
			{
				keys.Add(key);
			}
		}
		for (int i = 0; i < keys.Count; i++)
		{
			key = keys[i];
			Destroy(texCache[key]);
			texCache.Remove(key);
		}
	}
}
