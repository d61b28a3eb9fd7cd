/*
 * Runs the title and character-select screens. In INTRO, Space or pad 0's Start or A fades the
 * intro out through a coroutine and moves to CHAR_SELECT. There, once any selector is locked, a
 * locked player's own Start hands every locked selection to CharLoader and starts the match.
 * Selectors register in a static list that outlives scene loads, which is why GameManager calls
 * ClearStaticStuff before reloading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ManagerMenu : MonoBehaviour
{
    public MenuState m_State;

    // Intro
    public GameObject m_IntroDisplay;


    // Common
    bool m_Switching = false;
    /// <summary>
    /// Fade rate per second for the fader; the blinking text fades at twice this rate.
    /// </summary>
    float m_SwitchSpeed = 2.0f;
    public SpriteRenderer m_Fader;
    public SpriteRenderer m_BlinkingText;
    public GameObject m_Logo;
    public GameObject m_TextStartBegin;


    // Player Select
    public GameObject m_CharSelectDisplay;
    public static List<PlayerSelector> m_PlayerSelectors = new List<PlayerSelector>();
    

    public static void ClearStaticStuff()
    {
        m_PlayerSelectors.Clear();
    }

    public static void RegisterSelector(PlayerSelector selector)
    {
        // Repeat registrations are ignored, so each selector appears once.
        if (!m_PlayerSelectors.Contains(selector))
        {
            m_PlayerSelectors.Add(selector);
        }
    }

    void Update()
    {
        // While a fade coroutine runs, menu input is ignored.
        if (m_Switching == true )
        {
            return;
        }

        switch (m_State)
        {
            case MenuState.INTRO:
                if (Input.GetKeyDown(KeyCode.Space)
                    || Input.GetButtonDown(InputHelper.GetButtonName(0, PadButton.START))
                    || Input.GetButtonDown(InputHelper.GetButtonName(0, PadButton.A)))
                {
                    SwitchToState(MenuState.CHAR_SELECT);
                    SoundManager.getInstance().play(SOUND.FIRST_START,0);
                }
                break;            
            case MenuState.CHAR_SELECT:
                int numSelected = 0;
                foreach (PlayerSelector ps in m_PlayerSelectors)
                {
                    if (ps.m_State == PlayerSelector.State.LOCKED)
                    {
                        numSelected++;
                    }
                }

                // One lock is enough to show the start prompt, but only a locked player's own pad
                // can start the game.
                if (numSelected>=1)
                {
                    
                    m_TextStartBegin.SetActive(true);
                    foreach (PlayerSelector ps in m_PlayerSelectors)
                    {
                        if (ps.m_State == PlayerSelector.State.LOCKED
                            && Input.GetButtonDown(InputHelper.GetButtonName(ps.m_ID, PadButton.START)))
                        {
                            LoadGameScene();
                            // Break stops the loop so the scene is loaded only once per frame.
                            break;
                        }
                    }
                }
                else
                {
                    m_TextStartBegin.SetActive(false);
                }
                break;
        }
    }

    private void LoadGameScene()
    {
        Debug.Log("PS count : " + m_PlayerSelectors.Count);
        // Unlocked selectors are skipped, so their characters stay uninitialised and
        // DisablePlayerUseless removes them.
        foreach (PlayerSelector ps in m_PlayerSelectors)
        {
            if (ps.m_State == PlayerSelector.State.LOCKED)
            {
                CharLoader.INSTANCE.AddPlayer(ps);
            }
        }
        CharLoader.INSTANCE.DisablePlayerUseless();
        
        m_CharSelectDisplay.SetActive(false);
        GameManager.sInstance.startGame();
        // OTHER matches neither case in Update, so the menu stops reacting to input.
        m_State = MenuState.OTHER;
        SoundManager.getInstance().playMusic();
    }

    void SwitchToState(MenuState nextState)
    {
        StartCoroutine(CRSwitchToState(nextState));
    }

    IEnumerator CRSwitchToState(MenuState nextState)
    {
        if (m_Switching == false)
        {
            Debug.Log("Switch to cahr select");
            // Disabling Blink triggers its OnDisable, which resets the text alpha to 1, so the
            // fade below always starts from opaque.
            m_BlinkingText.GetComponent<Blink>().enabled = false;
            m_Switching = true;
            float _SwitchPercent = 1;
            // With m_SwitchSpeed at 2, the text reaches zero alpha after 0.25 s and the fader
            // after 0.5 s.
            while (_SwitchPercent > 0)
            {
                Color _Coltxt = m_BlinkingText.color;
                _Coltxt.a -= Time.deltaTime * m_SwitchSpeed*2;
                m_BlinkingText.color = _Coltxt;
                if (_Coltxt.a <= 0)
                {
                    m_BlinkingText.gameObject.SetActive(false);
                }

                _SwitchPercent -= m_SwitchSpeed * Time.deltaTime;
                Color _Col = m_Fader.color;
                _Col.a = _SwitchPercent;
                m_Fader.color = _Col;

                if (_SwitchPercent <= 0)
                {
                    m_State = nextState;
                    m_Switching = false;
                    m_IntroDisplay.SetActive(false);
                }
                yield return new WaitForEndOfFrame();
            }

            m_State = nextState;

            // Only the move to CHAR_SELECT raises the logo and puts GameManager into
            // SELECT_PLAYER.
            if (nextState == MenuState.CHAR_SELECT)
            {
                StartCoroutine(LogoGoUp());
                GameManager.sInstance.setGameState(GAME_STATE.SELECT_PLAYER);
            }

            m_Switching = false;
        }
    }


    IEnumerator LogoGoUp()
    {
        float duration = 1;
        EaseAnticipateOverShoot interpolator = new EaseAnticipateOverShoot();
        float mStart = Time.time;
        float start = m_Logo.transform.position.y;
        while (Time.time < mStart + duration)
        {
            // Eases the logo's y from its current height to 25 over one second, dipping before the
            // rise and overshooting 25 near the end.
            float computed = interpolator.apply(Time.time -mStart,start,25-start,duration);
            m_Logo.transform.position = new Vector3(m_Logo.transform.position.x, computed, m_Logo.transform.position.z);
            yield return null;
        }
        // The loop stops before elapsed time reaches the duration, so the final position is set
        // exactly here.
        m_Logo.transform.position = new Vector3(m_Logo.transform.position.x, 25, m_Logo.transform.position.z);
    }
}
