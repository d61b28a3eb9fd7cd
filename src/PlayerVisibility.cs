/*
 * Fades a set of sprite renderers out when hidden and back in once the duration ends. update,
 * called each frame, eases alpha toward 0 (disabling a renderer below 0.05) or toward 1, and stops
 * working once alpha passes 0.99. init must run first.
 */
using UnityEngine;

[System.Serializable]
public class PlayerVisibility 
{
	public	SpriteRenderer[] m_SpiteRenderers;
	public	float mDuration;
	
	private float mStartTime;
	private bool mVisible;
	public float mFadeOutSpeed;
	public bool mUpdate;

	public void init(SpriteRenderer[] renderers)
	{
		m_SpiteRenderers = renderers;
		mVisible = true;
	}
	
	private	void setVisible(bool visible)
	{
		mVisible = visible;
	}
	
	public	void hide(float duration)
	{
		// Calling again while hidden does not extend the hide time.
		if (mVisible)
		{
			mStartTime = Time.time;
			mDuration = duration;
			setVisible(false);
			mUpdate = true;
		}
	}
	
	public	void update()
	{
		if(!mUpdate)
			return;
		
		foreach (SpriteRenderer renderer  in m_SpiteRenderers )
		{
			if (!mVisible && renderer.enabled)
			{
				float alpha = renderer.color.a;
				// Eases toward 0 by a fraction of the gap: with a speed of 5, dt 0.02 and alpha 1,
				// alpha becomes 0.9.
				alpha = Mathf.Lerp(alpha, 0, mFadeOutSpeed*Time.deltaTime);
				Color col = renderer.color;
				col.a = alpha;
				renderer.color = col;
				if (alpha <= 0.05f)
					renderer.enabled = false;
			}
			else if (mVisible)
			{
				renderer.enabled = true;
				float alpha = renderer.color.a;
				alpha = Mathf.Lerp(alpha, 1, mFadeOutSpeed*Time.deltaTime);
				if (alpha >= 0.99f)
				{
					mUpdate = false;
					alpha = 1;
				}
				Color col = renderer.color;
				col.a = alpha;
				renderer.color = col;
			}
		}
		if (mDuration + mStartTime <= Time.time)
			setVisible(true);
	
	}
}
