/*
 * Flickers the attached light, setting a random intensity between the min and max values. A new
 * value is chosen once the wait runs out, checked once per frame, so the interval is flickerSpeed
 * rounded up to whole frames.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class TorcheLight : MonoBehaviour
{
    private float mWait;

    public float minFlickerIntensity = 0.5f;
    public float maxFlickerIntensity = 1.5f;

    public float flickerSpeed = 0.035f;

    void Update()
    {
        if (mWait <= 0)
        {
            GetComponent<Light>().intensity = Random.Range(minFlickerIntensity, maxFlickerIntensity);
            mWait = flickerSpeed;
        }
        mWait -= Time.deltaTime;
    }
}
