/*
 * Shows the match timer, the animated countdown and the end-of-game winner screen. GameManager
 * pushes the timer and countdown text in, and each countdown update restarts a one-second scale
 * animation. Once the state is GAME_OVER, Update rebuilds the winner list from ManagerScore on
 * every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{

    public static UIManager sInstance;

    public Text mTimerTextView;
    public Text mCountTimerTextView;
    public Text endText;

   
    public float mCountStartScale;
    public float mCountEndScale;


    public GameObject m_EndPlayersDisplay;
    public GameObject[] m_CharDisplay;
    private Coroutine mPrevScaleCoroutine;

    // Use this for initialization
    void Awake()
    {
        sInstance = this;
    }
    
    void Start()
    {
        endText.text = string.Empty;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.sInstance.mState == GAME_STATE.GAME_OVER)
        {
            int[] bestPlayersID = ManagerScore.getInstance().getBestPlayers();
            m_EndPlayersDisplay.SetActive(true);
            for (int i = 0; i < bestPlayersID.Length; i++)
            {
                // Best-player IDs are zero-based while pads are numbered from 1, hence the +1 when
                // looking up the player.
                m_CharDisplay[Player.GetPlayerByPad(bestPlayersID[i]+1).m_CharID].SetActive(true);
            }
            string playerList = string.Empty;
            // Example: IDs {0,2,3} give "1,3 and 4", {1} gives "2", and {0,1} gives "1 and 2".
            for (int i = 0; i < bestPlayersID.Length; i++)
            {
                if (i == 0)
                {
                    playerList = "" + (bestPlayersID[i] + 1);
                }
                else if (i == bestPlayersID.Length - 1)
                {
                    playerList = playerList + " and " + (bestPlayersID[i] + 1);
                }
                else
                {
                    playerList = playerList + "," + (bestPlayersID[i] + 1);
                }
            }
            endText.text = "Player " +playerList + " win\n Press start to restart";
        }
    }

    public void updateTimer(int remainingTime)
    {
        mTimerTextView.text = "" + remainingTime;
    }

    public void updateCountTimer(string str, bool hideAtEnd)
    {
        // Stopping the previous animation keeps two countdown digits from fighting over the same
        // scale.
        if (mPrevScaleCoroutine != null)
        {
            StopCoroutine(mPrevScaleCoroutine);
        }

        mCountTimerTextView.text = str;
        mPrevScaleCoroutine = StartCoroutine(ScaleDown(mCountTimerTextView, new EaseAnticipateOverShoot(),
                mCountStartScale, mCountEndScale, 1f, hideAtEnd));
    }

    IEnumerator ScaleDown(Text target, Interpolator interpolator,
        float startScale, float endScale,
        float duration, bool hideAtEnd)
    {
        float mStart = Time.time;
        while (Time.time < mStart + duration)
        {
            // Eases from startScale to endScale with the curve passed in; updateCountTimer uses
            // the dip-and-overshoot curve over one second.
            float computed = interpolator.apply(Time.time - mStart, startScale, endScale - startScale, duration);
            target.transform.localScale = new Vector3(computed, computed, computed);
            yield return null;
        }
        // hideAtEnd clears the text once the animation finishes, which GameManager requests for
        // "CLIMB UP!".
        if (hideAtEnd)
        {
            target.text = string.Empty;
        }
    }
    
}
