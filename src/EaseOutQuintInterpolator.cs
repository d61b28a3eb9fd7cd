/*
 * Quintic ease-out: shifts normalised time to t-1 and returns (t-1)^5+1, so halfway through it
 * already gives about 0.97 of the change.
 */
using UnityEngine;

public class EaseOutQuintInterpolator : Interpolator
{

	public override float apply(float currentTime, float startValue, float changeInValue, float duration)
	{
		currentTime /= duration;
		currentTime--;
		return changeInValue * (currentTime * currentTime * currentTime * currentTime * currentTime + 1)
				+ startValue;
	}
}
