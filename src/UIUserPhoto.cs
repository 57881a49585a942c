/*
 * Shows a user photo: a random default picture chosen by gender appears at once, then the loader
 * replaces it with the downloaded image.
 */
using System;
using LuaInterface;
using UnityEngine;

public class UIUserPhoto : UITextureLoader
{
	private Texture defaultPhoto;

	private int gender = 0;

	public void SetPhoto(int sex, string url, LuaFunction func = null)
	{
		gender = sex;
		SetDefault();
		SetImage(url, func);
	}

    public void LoadPhoto(string url, LuaFunction func = null)
    {
		// Removes and destroys the cached texture first, so the URL is downloaded again.
		ClearImage(url);
		SetImage(url, func);
	}

	public void EasingPhoto(UIUserPhoto srcPhoto, string desUrl, LuaFunction func = null)
    {
		// Keeps the source photo's texture on screen until the new one loads.
		imageRender.mainTexture = srcPhoto.GetTexture();
		SetImage(desUrl, func);
    }

	private void SetDefault()
	{
		Texture[] textures;
		// Gender 1 picks the male set; any other value picks the female set.
		if (gender == 1)
		{
			textures = UITexturePool.imagePool.MalePhoto;
		}
		else
		{
			textures = UITexturePool.imagePool.FemalePhoto;
		}
		int index = UnityEngine.Random.Range(0, textures.Length);
		defaultPhoto = textures[index];
		imageRender.mainTexture = defaultPhoto;
	}
}
