/*
 * Adds colour stages to the countdown fill. A Lua function gets the stage number 1 to 4 as the
 * fill drops to 1 or below, then below 0.7, 0.3 and 0.01.
 */
using LuaInterface;
using UnityEngine;

public class UISpriteFillProgress : UISpriteFill
{
	private Color color1 = new Color(0.1f, 1f, 0, 1);
	private Color color2 = new Color(1, 1, 0, 1);
	private Color color3 = new Color(1, 0.1f, 0, 1);
	private Color color4 = new Color(1, 0.1f, 0, 0);
	
	private LuaFunction callback;
	private int state;
	public void StartProgress(float duration, LuaFunction func)
	{
		if (duration > 0)
		{
			// State is reset only for a real run; a non-positive duration stops the fill at once.
			state = 0;
		}
		callback = func;
		Play(duration);
	}

	protected override void Update()
	{
		// Idle (stopped or run out): no stage is entered.
		if (curValue == 0) return;
		base.Update();
		// Still true on the frame where the base class clamps the timer to zero, so one last stage
		// check runs.
		if(curValue >= 0)
		{
			// The else-if chain advances at most one stage per frame. The stage 1 test passes on
			// the first running frame.
			if (state == 0 && sprite.fillAmount <= 1)
			{
				state = 1;
				sprite.color = color1;
				if (callback != null)
				{
					callback.Call(state);
				}
			}
			else if (state == 1 && sprite.fillAmount < 0.7f)
			{
				state = 2;
				sprite.color = color2;
				if (callback != null)
				{
					callback.Call(state);
				}
			}
			else if (state == 2 && sprite.fillAmount < 0.3f)
			{
				state = 3;
				sprite.color = color3;
				if (callback != null)
				{
					callback.Call(state);
				}
			}
			else if(state == 3 && sprite.fillAmount < 0.01f)
			{
				state = 4;
				sprite.color = color4;
				if (callback != null)
				{
					callback.Call(state);
				}
			}
		}
	}
}
