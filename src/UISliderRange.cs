/*
 * Turns a slider position into an amount between a minimum and a maximum. The amount is shown on a
 * label, and a stack of chip sprites grows as the slider moves. SetRange must run first: it stores
 * the bounds, the step unit and a Lua callback, sets the step count and resets the slider. After
 * that, each slider change runs UpdateView. UpdateView reads GetValue, shows either the label or
 * the max marker, lays out the chips and calls the Lua function with no arguments. The top chip
 * gets a frame animation 0.1 s later, through PlayFrame.
 */
using System;
using UnityEngine;
using LuaInterface;
using Extension;

[RequireComponent(typeof(UISlider))]
public class UISliderRange : MonoBehaviour
{
	public UILabel lbValue;
	public GameObject goMax;
	private GameObject goValue;
	public Transform[] transChips;
	public string frameName = "sliderchip_12";
	public bool bPlayingMaxAnima = true;
	private GameObject playFrameGo;

	private long minValue;
	private long maxValue;
	private long minPerMoney;
	private long rangeValue;
	/// <summary>
	/// Cap on the number of slider steps, so a position runs from 0 to at most 50.
	/// </summary>
	private const int MaxScale = 51;
	/// <summary>
	/// Limits, counted in minPerMoney units, that choose GetValue's mapping: linear up to 50 units,
	/// two-tier up to 90, three-tier above that.
	/// </summary>
	private int[] SplitScale = new int[] { 50, 90 };
	private LuaFunction func;
	private UISlider slider;

	private void Awake()
	{
		if (lbValue != null)
		{
			goValue = lbValue.gameObject;
		}

		slider = GetComponent<UISlider>();
		EventDelegate.Add(slider.onChange, OnValueChanged);
	}

	public void SetRange(long minValue, long maxValue, long minPerMoney,LuaFunction func)
	{
		this.minValue = minValue;
		this.maxValue = maxValue;
		this.minPerMoney = minPerMoney;
		this.func = func;
		rangeValue = maxValue - minValue;
		// One step per minPerMoney plus the zero step, capped at 51. For example, range 3000 with
		// unit 100 gives ceil(31) = 31 steps.
		slider.numberOfSteps = (int)Mathf.Min(Mathf.Ceil(1f * rangeValue / minPerMoney + 1), MaxScale);
		slider.value = 0;
		UpdateView();
	}

	public void OnValueChanged()
	{
		UpdateView();
	}

	private void UpdateView()
	{
		long value = GetValue();
		// Reaching maxValue swaps the number for the max marker and can play its all-in animation.
		if (value < maxValue)
		{
			lbValue.text = value.FormatLongRounded();

			if (goValue != null)
				goValue.SetVisible(true);

			if (goMax != null)
				goMax.SetActive(false);
		}
		else
		{
			if (goValue != null)
				goValue.SetVisible(false);

			if (goMax != null)
			{
				goMax.SetActive(true);
				if (bPlayingMaxAnima)
					UnitySpriteHelper.PlayAnim(goMax, "Ani_allin");
			}
		}
		UpdateChipsView();
		if (func != null)
		{
			func.Call();
		}
	}
	private void UpdateChipsView()
	{
		if (transChips == null || transChips.Length== 0)
		{
			return;
		}
		// Index of the top visible chip. With 5 chips and a slider value of 0.6, pos = (int)2.4 =
		// 2.
		int pos = (int)(slider.value * (transChips.Length - 1));
		for (int i = 0; i < transChips.Length; i++)
		{
			var chipPos = transChips[i].localPosition;
			if (i <= pos)
			{
				UnitySpriteHelper.SetSpriteVisible(transChips[i].gameObject, true);
				if (i == pos)
				{
					playFrameGo = transChips[i].gameObject;
					chipPos.x = UnityEngine.Random.Range(-5, 5);
					chipPos.z = 100000;
					transChips[i].localPosition = chipPos;

					// Restarts the 0.1 s delay, so only the latest top chip plays its frame
					// animation.
					CancelInvoke("PlayFrame");
					Invoke("PlayFrame", 0.1f);
				}
				else
				{
					transChips[i].gameObject.SetSpriteName(frameName);
					// A chip parked at z 100000 comes back to z 0 with a new random x offset
					// between -5 and 4.
					if (chipPos.z >= 10000)
					{
						chipPos.x = UnityEngine.Random.Range(-5, 5);
						chipPos.z = 0;
						transChips[i].localPosition = chipPos;
					}
				}
			}
			else if (i > pos && chipPos.z < 10000)
			{
				// Chips above the top are parked at z 100000; the 10000 check skips chips that are
				// already parked.
				chipPos.z = 100000;
				transChips[i].localPosition = chipPos;
			}
		}
	}

	public long GetValue()
	{
		float t = slider.value;
		if (t >= 1f)
		{
			return maxValue;
		}
		if (t <= 0f)
		{
			return minValue;
		}
		// The step index is rounded up; t is strictly between 0 and 1 at this point.
		int position = (int)Mathf.Ceil(t * (slider.numberOfSteps - 1));
		if (rangeValue <= (minPerMoney * SplitScale[0]))
		{
			return position * minPerMoney + minValue;
		}
		else if (rangeValue <= (minPerMoney * SplitScale[1]))
		{
			long value;
			if (position <= 10)
			{
				value = position * minPerMoney + minValue;
			}
			else
			{
				// Past 10 units, the rest of the range is split across 40 positions and rounded to
				// the nearest unit. Range 8000, unit 100, position 20 gives ceil(175*10) + 1000 =
				// 2750; the surplus is 50, so the result is 2800.
				value = (long)(Mathf.Ceil(1f * (rangeValue - 10 * minPerMoney) / 40 * (position - 10)) + 10 * minPerMoney + minValue);
				long surplus = value % minPerMoney;
				value -= surplus;
				if (surplus >= minPerMoney / 2)
				{
					value += minPerMoney;
				}
			}
			return value;
		}
		else
		{
			long value;
			if (position <= 10)
			{
				value = position * minPerMoney + minValue;
			}
			else if (position <= 20)
			{
				value = minPerMoney * 2 * (position - 10) + 10 * minPerMoney + minValue;
			}
			else
			{
				// Positions 11 to 20 step two units each, reaching 30 units; the rest share 30
				// positions. Range 10000, unit 100, position 30 gives ceil(233.3*10) = 2334, plus
				// 3000 = 5334, rounded down to 5300.
				value = (long)(Mathf.Ceil(1f * (rangeValue - 30 * minPerMoney) / 30 * (position - 20)) + 30 * minPerMoney + minValue);
				long surplus = value % minPerMoney;
				value -= surplus;
				if (surplus >= minPerMoney / 2)
				{
					value += minPerMoney;
				}
			}
			return value;
		}
	}

	void PlayFrame()
	{
		if (playFrameGo != null)
		{
			var pos = playFrameGo.transform.localPosition;
			pos.z = 0;
			playFrameGo.transform.localPosition = pos;
			UnitySpriteHelper.Anim(playFrameGo);
		}
	}

	void OnDestroy()
	{
		if(func != null)
		{
			func.Dispose();
			func = null;
		}
	}

}
