/*
 * Scrolls a texture's UV rectangle by rate per second, starting from the rectangle it had on
 * Awake.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class UIUVRectAnim : MonoBehaviour
{
	public Vector2 rate;
	private UITexture tex;
	Rect uvRect;

	private void Awake()
	{
		tex = GetComponent<UITexture>();
		uvRect = tex.uvRect;
	}

	private void Update()
	{
		uvRect.position += rate * Time.deltaTime;
		tex.uvRect = uvRect;
	}
}
