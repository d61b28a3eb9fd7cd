/*
 * Easing that dips below the start in the first half and overshoots the end in the second, passing
 * exactly halfway at the midpoint.
 */
using UnityEngine;

public class EaseAnticipateOverShoot : Interpolator
{
    float mTension = 3f;

    private static float anticipate(float t, float s)
    {
        return (t * t * ((s + 1) * t - s));
    }

    private static float overshoot(float t, float s)
    {
        return (t * t * ((s + 1) * t + s));
    }

    public float getInterpolation(float t)
    {
        if (t < 0.5f)
        {
            return 0.5f * anticipate(t * 2.0f, this.mTension);
        }
        else
        {
            // With tension 3, t=0.25 gives -0.125, t=0.5 gives 0.5, t=0.75 gives 1.125 and t=1
            // gives exactly 1.
            return 0.5f * (overshoot(t * 2.0f - 2.0f, this.mTension) + 2.0f);
        }
    }

    public override float apply(float currentTime, float startValue, float changeInValue, float duration)
    {
        currentTime /= duration;
        float p = getInterpolation(currentTime);
        return changeInValue * p + startValue;
    }
}
