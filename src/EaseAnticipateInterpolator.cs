/*
 * Cubic ease-in that first dips below the start value and, with tension 2, crosses it again at
 * two-thirds of the duration.
 */
using UnityEngine;

public class EaseAnticipateInterpolator : Interpolator
{

	float mTension = 2;

	public override float apply(float currentTime, float startValue, float changeInValue, float duration)
	{
		currentTime /= duration;
		float s = currentTime * currentTime*((mTension + 1) * currentTime - mTension);
		return changeInValue * s + startValue;
	}
}
