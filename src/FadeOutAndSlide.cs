/*
 * Implements a floating icon that holds still until start is called. After mStillDuration more
 * seconds it fades its sprite and slides its local y toward mOffsetY above its starting height. It
 * destroys itself when nearly transparent. setSprite has to run before Start, because Start copies
 * the stored sprite to the renderer.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class FadeOutAndSlide : MonoBehaviour
{
    private SpriteRenderer mSpriteRenderer;
    private Color mCurrentColor;

    public float mLerpSpeed;
    public float mStillDuration;
    private float mStillStart;

    public float mOffsetY;
    private float mDestY;

    private Sprite mSprt;
    public bool mmStarted;

	// Use this for initialization
	void Start ()
    {
        mSpriteRenderer = GetComponent<SpriteRenderer>();
        if (mSpriteRenderer == null)
            Destroy(gameObject);
        else
            mSpriteRenderer.sprite = mSprt;

        mCurrentColor = mSpriteRenderer.color;
        // Forces full opacity whatever color the prefab has.
        mCurrentColor.a = 1;
        mSpriteRenderer.color = mCurrentColor;

        // start resets this, so the still time counts from start, not from spawn.
        mStillStart = Time.time;
        mDestY = transform.localPosition.y + mOffsetY;

        mmStarted = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!mmStarted)
            return;

        if (mStillDuration + mStillStart > Time.time)
        {
            return;
        }

        // Each frame moves alpha a fraction mLerpSpeed*deltaTime toward 0. With speed 2 at 60 fps
        // that removes about 3.3% per frame, so alpha only approaches 0 and needs the 0.01 cutoff.
        mCurrentColor.a = Mathf.Lerp(mCurrentColor.a, 0, mLerpSpeed * Time.deltaTime);

        // Destroyed once nearly transparent.
        if (mCurrentColor.a <= 0.01f)
        {
            Destroy(gameObject);
        }
        mSpriteRenderer.color = mCurrentColor;

        Vector3 currPos = transform.localPosition;
        // Position eases with the same fraction toward the y fixed in Start, so slide and fade
        // slow down together.
        transform.localPosition = Vector3.Lerp(currPos, new Vector3(currPos.x, mDestY, currPos.z), mLerpSpeed * Time.deltaTime);
	}

    public void start()
    {
        mStillStart = Time.time;
        mmStarted = true;
    }

    public void setSprite(Sprite sprite)
    {
        mSprt = sprite;
    }
}
