/*
 * Applies timed statuses such as ICED to a player or platform and shows them by tinting every
 * child sprite and listed mesh. setStatus sets the status and its start time. Update returns to
 * the starting status once the time passes. On any status change it tints to mIcedColor for ICED
 * or restores the colors saved in Start for NORMAL. On a player, ICED also hides the normal
 * display and shows an ice sprite until the status ends.
 */
using UnityEngine;

public class StatusModifier : MonoBehaviour
{
    public STATUS mCurrentStatus;
    /// <summary>
    /// Status taken from the inspector at Start. Expiry always returns to it, not to whatever
    /// status was active before setStatus.
    /// </summary>
    private STATUS mBaseStatus;
    private STATUS mPreviousStatus;
    /// <summary>
    /// Set to -1 on expiry so the check fires once; a status given zero duration never expires.
    /// </summary>
    private float mStatusDuration;
    private float mStatusStart;
    public Color mIcedColor;
    /// <summary>
    /// Scales every duration passed to setStatus, so 2 with m_Mult 1.5 lasts 3 seconds, and 0 makes
    /// the status permanent.
    /// </summary>
    public float m_Mult;

    private Color[] mBaseColors;
    public SpriteRenderer[] mRenderer;
    private Color[] mBaseColorsMesh;
    public MeshRenderer[] m_MeshRenderer;

    public GameObject m_SpriteIce;
    GameObject m_CurSpriteIce;

    private void Start()
    {
        mRenderer = GetComponentsInChildren<SpriteRenderer>(true);
        mPreviousStatus = STATUS.NORMAL;
        // mPreviousStatus starts at NORMAL, so a starting status of ICED gets its tint and sound
        // on the first Update.
        mBaseStatus = mCurrentStatus;

        mBaseColors = new Color[mRenderer.Length];
        mBaseColorsMesh = new Color[m_MeshRenderer.Length];
        for (int i = 0; i < mRenderer.Length; ++i)
        {
            mBaseColors[i] = mRenderer[i].color;
        }
        for (int i = 0; i < m_MeshRenderer.Length; ++i)
        {
            // Reading .material gives each renderer its own material instance, so tints change
            // only this object.
            mBaseColorsMesh[i] = m_MeshRenderer[i].material.color;
        }
    }

    private void Update()
    {
        // check if the status is done
        if (mStatusDuration > 0 && mStatusDuration + mStatusStart <= Time.time)
        {
            mStatusDuration = -1;
            // The ice sprite is removed and the display shown again only when an ICED status with
            // an ice sprite expires.
            if (mCurrentStatus == STATUS.ICED && m_CurSpriteIce != null)
            {
                Destroy(m_CurSpriteIce);
                GetComponent<Player>().mDisplayController.EnableDisplay(true);
            }
            mCurrentStatus = mBaseStatus;
        }

        // if status change -> change color
        if (mPreviousStatus != mCurrentStatus && mRenderer != null)
        {
            // Only ICED and NORMAL change colors; any other status leaves the current tint.
            if (mCurrentStatus == STATUS.ICED)
            {
                changeColor(mIcedColor);
                Player p = GetComponent<Player>();
                if (p != null)
                    SoundManager.getInstance().play(SOUND.FREEZE, p.getPadId()-1);
            }
            else if (mCurrentStatus == STATUS.NORMAL)
            {
                changeColor(mBaseColors, mBaseColorsMesh);
                Player p = GetComponent<Player>();
                if (p != null)
                    SoundManager.getInstance().play(SOUND.FREEZE_OUT, p.getPadId() - 1);
            }
        }
        // Recorded every frame so tint and sound fire only on the frame the status changes.
        mPreviousStatus = mCurrentStatus;
    }

    private void changeColor(Color color)
    {
        for (int i = 0; i < mRenderer.Length; i++)
        {
            mRenderer[i].color = color;
        }
        for (int i = 0; i < m_MeshRenderer.Length; ++i)
        {
            m_MeshRenderer[i].material.color = color;
        }
    }

    /// <summary>
    /// Colors pair with renderers by index as saved in Start, so the renderer arrays have to keep
    /// their length after Start.
    /// </summary>
    private void changeColor(Color[] colors, Color[] meshColors)
    {
        for (int i = 0; i < mRenderer.Length; i++)
        {
            mRenderer[i].color = colors[i];
        }
        for (int i = 0; i < m_MeshRenderer.Length; i++)
        {
            m_MeshRenderer[i].material.color = meshColors[i];
        }
    }

    public STATUS getStatus()
    {
        return mCurrentStatus;
    }

    public void setStatus(STATUS status, float duration)
    {
        // A player hit by lightning ignores new statuses. A platform takes the status and its tint.
        Player p = GetComponent<Player>();
        if (p != null && p.m_HitByLighting)
            return;
        mCurrentStatus = status;
        mStatusStart = Time.time;
        // Reapplying a status restarts its timer from now.
        mStatusDuration = duration * m_Mult;

        if (status == STATUS.ICED && p != null)
        {
            GetComponent<Player>().mDisplayController.EnableDisplay(false);
            // Removes the ice sprite of an earlier freeze so only one exists.
            if (m_CurSpriteIce != null)
                Destroy(m_CurSpriteIce);
            GameObject go = Instantiate<GameObject>(m_SpriteIce);
            // Parenting to the direction scaler and zeroing position and scale puts the sprite at
            // the scaler's origin. SetParent keeps world placement by default, so moving it to the
            // display then keeps that spot, but later scaler flips no longer affect it.
            go.transform.SetParent(GetComponent<Player>().mDisplayController.m_DirScaler);
            go.transform.localPosition = new Vector3(0, 0, 0);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.SetParent(GetComponent<Player>().mDisplayController.transform);

            m_CurSpriteIce = go;
        }
    }
}
