/*
 * Turns a slider position into an amount, using one of two stepping rules chosen by type, and
 * shows it on a label or a max marker. SetRange stores the bounds, the cap (range) and the rule,
 * limits the slider to the fraction where the cap lies, and refreshes the view. After that, each
 * slider change refreshes the view unless min is zero or less. The Lua function set by
 * SetLuaFunCall is called only when the slider sits at exactly 1, and it receives whether the
 * value reached the cap.
 */
using System;
using UnityEngine;
using LuaInterface;
using Extension;

[RequireComponent(typeof(UISlider))]
public class UISliderValue : MonoBehaviour
{
	public UILabel lbValue;
	public GameObject goValue;
	public GameObject goMax;

	private long max = 1;
	private long min;
	private long range = 1;
	private int _type;
	private const long min_per_money = 500;
	private const long max_per_scale = 20;

	private LuaFunction func;
	private UISlider slider;

	private void Awake()
	{
		slider = GetComponent<UISlider>();
		EventDelegate.Add(slider.onChange, OnValueChanged);
	}

	public void SetLuaFunCall(LuaFunction func)
	{
		this.func = func;
	}

	public void ClearLuaFun()
	{
		if (func != null)
		{
			func.Dispose();
			func = null;
		}
	}

	public void SetRange(long minValue, long maxValue, long rangeValue, int type)
	{
		min = minValue;
		max = maxValue;
		range = rangeValue;
		_type = type;
		// Caps the slider at the cap's fraction. For example, min 1000, max 11000 and range 6000
		// give 0.5.
		slider.maxValue = (float)(range - min) / (max - min);
		// A tiny non-zero start avoids the t <= 0 branches. In the buying rule it gives step 1, so
		// the value is min plus one unit.
		slider.value = 0.00001f;
		UpdateView();
	}

	public void SetValue(long value)
	{
		slider.value = (float)(value - min) / (max - min);
		UpdateView();
	}

	public long GetValue()
	{
		float t = Mathf.Min(slider.value, 1);
		if (_type == 0)
		{
			return GetBuyingValue(min, max, t, range);
		}
		else
		{
			return GetBettingValue(min, max, t);
		}
	}

	public void OnValueChanged()
	{
		if(min <=0)
		{
			return;
		}
		UpdateView();
	}

	private void UpdateView()
	{
		long value = GetValue();
		lbValue.text = value.FormatLongRounded();

		if (value < range)
		{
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
				goMax.SetActive(true);
		}

		if (func != null)
		{
			if (slider.value == 1)
			{
				func.Call(value >= range);
			}
		}
	}

	private long GetBettingValue(long min_money, long max_money, double scale_value)
	{
		if (scale_value >= 1)
		{
			return max_money;
		}
		if (scale_value <= 0)
		{
			return min_money;
		}
		// Up to 20 steps of at least 500 each, with the unit floored to a multiple of 500. Min
		// 1000 and max 20000 give unit 950, floored to 500, so scale is 38; t 0.5 is step 19,
		// value 10500.
		long scale = Math.Min((max_money - min_money) / min_per_money, max_per_scale);
		long unit = min_per_money;
		if (scale > 0)
		{
			unit = (max_money - min_money) / scale;
		}

		unit = (unit / min_per_money) * min_per_money;
		scale = (max_money - min_money) / unit;

		double percent = 1.0 / scale;

		long step = (long)(scale_value / percent);
		long value = (step * unit + min_money);
		return Math.Min(value, max_money);
	}

	private long GetBuyingValue(long min_money, long max_money, double scale_value, long user_max_money)
	{
		if (scale_value >= 1)
		{
			return Math.Min(user_max_money, max_money);
		}
		if (scale_value <= 0)
		{
			return Math.Min(min_money, user_max_money);
		}
		// Steps are multiples of min and start one step up. Min 1000, max 10000 and t 0.5 give
		// scale 9, step 5, value 6000, which is then capped by max and by the user cap.
		long scale = (max_money - min_money) / min_money;
		long unit = min_money;
		double percent = 1.0 / scale;
		long step = (long)(scale_value / percent) + 1;
		long value = (step * unit + min_money);
		return Math.Min(Math.Min(value, max_money), user_max_money);
	}

	private void OnDestroy()
	{
		ClearLuaFun();
	}
}
