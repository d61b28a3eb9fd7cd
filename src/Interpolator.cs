/*
 * Base for easing curves that map elapsed time, start value, change and duration to a value.
 */
using UnityEngine;

public abstract class Interpolator
{
    public abstract float apply(float currentTime, float startValue, float changeInValue, float duration);
}
