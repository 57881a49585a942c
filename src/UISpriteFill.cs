/*
 * Counts a timer down each frame and shows the remaining time as a sprite's fill. Forward fills up
 * from empty; Backward drains from full. Play starts the countdown and shows the sprite. Stop, or
 * a non-positive duration, hides it, and Update does nothing once the timer is at zero.
 */
using UnityEngine;

[RequireComponent(typeof(UIBasicSprite))]
public class UISpriteFill : MonoBehaviour {
	public enum FillType
	{
		Forward,
		Backward
	}

	[SerializeField]
	protected FillType type;

	protected UIBasicSprite sprite;
	protected float maxValue;
	protected float curValue;

	public float playDurationOnAwake;
	public bool playOnAwake;

	private void Awake()
	{
		sprite = GetComponent<UIBasicSprite>();
	}

	private void OnEnable()
	{
		// Runs on every enable, not only the first one.
		if(playOnAwake)
		{
			Play(playDurationOnAwake);
		}
	}

	public virtual void Play(float duration)
	{
		if (duration > 0)
		{
			maxValue = duration;
			curValue = duration;
			UpdateView();
			sprite.alpha = 1;
		}
		else
		{
			Stop();
		}
	}
	public virtual void Stop()
	{
		// Keeps the divisor non-zero while idle.
		maxValue = 1;
		curValue = 0;
		UpdateView();
		sprite.alpha = 0;
	}

	protected virtual void Update()
	{
		if(curValue == 0)
		{
			return;
		}
		if (curValue > 0)
		{
			curValue -= Time.deltaTime;
			UpdateView();
		}
		else
		{
			// Clamps an overshoot to zero for one last draw; after that, Update idles.
			curValue = 0;
			UpdateView();
		}
	}

	private void UpdateView()
	{
		switch (type)
		{
			case FillType.Forward:
				sprite.fillAmount = 1 - curValue / maxValue;
				break;
			case FillType.Backward:
				sprite.fillAmount = curValue / maxValue;
				break;
			default:
				break;
		}
	}
}
