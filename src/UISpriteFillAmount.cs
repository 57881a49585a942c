using UnityEngine;

/// <summary>
/// Fills a sprite from a starting amount up to full.
/// </summary>
public class UISpriteFillAmount : MonoBehaviour
{

	private UISprite uiSprite;
	private float value;
	private float rate;
	private float duration = 1;

	private void Awake()
	{
		uiSprite = GetComponent<UISprite>();
	}

	public void StartFillAmountAnim(float minValue, float time)
	{
		duration = time;
		rate = 0;
		if (minValue < 1)
		{
			value = minValue;
		}
		else
		{
			value = 0;
		}
	}

	private void Update()
	{
		if (value < 1)
		{
			rate = Time.deltaTime;
			// rate is this frame's time, so the fill moves linearly, a full bar per duration.
			value = rate / duration + value;
			uiSprite.fillAmount = value;
		}
		else
		{
			uiSprite.fillAmount = 1;
		}
	}
}
