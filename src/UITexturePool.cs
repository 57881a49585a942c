/*
 * Holds the default male and female photo textures, loaded once from a prefab and shared through a
 * static reference.
 */
using UnityEngine;

public class UITexturePool : MonoBehaviour
{
	public Texture[] MalePhoto;
	public Texture[] FemalePhoto;

    public static UITexturePool Get(string name)
    {
		// The name only matters on the first load; later calls return the stored pool whatever
		// name is passed.
		if (_imagePool == null)
		{
			Framework.ResManager res = Extension.ExtensionUtil.GetResManager();
			var go = res.LoadPrefab(name);
			_imagePool = go.GetComponent<UITexturePool>();
		}
        return _imagePool;
    }

    private static UITexturePool _imagePool;
	public static UITexturePool imagePool
    {
        get {
            if(_imagePool != null)
            {
                return _imagePool;
			}
            else
            {
                return Get("TexturePool");
            }
        }
    }
}
