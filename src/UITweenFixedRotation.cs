/*
 * Each time more than duration seconds pass, adds perRotation to running Euler angles that start
 * at zero, and applies them.
 */
using UnityEngine;

public class UITweenFixedRotation : MonoBehaviour
{
	public float duration;
	public Vector3 perRotation = Vector3.zero;
	Vector3 nowRotation = Vector3.zero;
	float deltaTime;

	void Update()
	{
		deltaTime += Time.deltaTime;
		if (deltaTime > duration)
		{
			nowRotation += perRotation;
			this.transform.localEulerAngles = nowRotation;
			deltaTime = 0;
		}
	}
}
