/*
 * Keeps a width × height mask texture as a panel's clip texture and shows or hides grid cells by
 * setting pixel alpha to 1 or 0. Awake builds the texture and forces Reset to make every pixel
 * opaque. UpdateMaskTexture changes one cell. Reset restores all pixels, but only after some
 * change has been made.
 */
using UnityEngine;
using Framework;
using LuaInterface;

[RequireComponent(typeof(UIPanel))]
public class UITextureMask : MonoBehaviour
{
	public int rowNum;
	public int columnNum;
	public int width;
	public int height;

	private bool isChanged;

	private Texture2D maskTexture;
	private UIPanel panel;

	private void Awake()
	{
		panel = GetComponent<UIPanel>();

		maskTexture = new Texture2D(width, height, TextureFormat.ARGB32, false);
		panel.clipTexture = maskTexture;
		// Forces the first Reset to run over the new texture.
		isChanged = true;
		Reset();
	}

	public void UpdateMaskTexture(int row, int column, bool isShow)
	{
		// Rows and columns are 1-based.
		if(row <= 0 || column <=0 || row > rowNum || column > columnNum)
		{
			Debug.LogError("Illegal row or column");
			return;
		}

		// Row 1 is at the top of the texture: rowNum 4, height 100 and row 1 give y from 75 to
		// 100.
		int beginY = (int)(1f * (rowNum - row) / rowNum * height);
		int endY = (int)(1f * (rowNum - row + 1) / rowNum * height);
		int beginX = (int)(1f * (column - 1) / columnNum * width);
		int endX = (int)(1f * column / columnNum * width);

		for(int i = beginX; i < endX; i++)
		{
			for (int j = beginY; j < endY; j++)
			{
				Color c = maskTexture.GetPixel(i, j);
				if (isShow)
				{
					if (c.a != 1)
					{
						c.a = 1;
						maskTexture.SetPixel(i, j, c);
					}
				}
				else
				{
					if (c.a != 0)
					{
						c.a = 0;
						maskTexture.SetPixel(i, j, c);
					}
				}
			}
		}
		isChanged = true;
		// Apply uploads the changed pixels so the panel sees them.
		maskTexture.Apply();
	}

	public void Reset()
	{
		if (!isChanged)
		{
			return;
		}
		for (int i = 0; i < width; i++)
		{
			for (int j = 0; j < height; j++)
			{
				Color c = maskTexture.GetPixel(i, j);
				if (c.a != 1)
				{
					c.a = 1;
					maskTexture.SetPixel(i, j, c);
				}
			}
		}
		isChanged = false;
		maskTexture.Apply();
	}

	private void OnDestroy()
	{
		if (maskTexture != null)
		{
			Destroy(maskTexture);
		}
	}
}
