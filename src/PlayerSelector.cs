/*
 * Implements a character-select cursor for one pad, driven by a three-state machine. OFF waits for
 * A or Start. CHOOSING moves between locators with left/right and locks with A. LOCKED unlocks
 * with B. A locator's m_CursorOnIt flag marks it as taken, so cursors skip occupied spots and
 * release theirs when backing out. Stick and d-pad input become one step per push, and the cursor
 * eases toward its target while active.
 */
using UnityEngine;

public class PlayerSelector : MonoBehaviour
{
    public enum State
    {
        OFF,
        CHOOSING,
        LOCKED
    };

    public State m_State;
    public GameObject m_Display;

    public SelectorLocator m_SelectorLocator;
    private Vector2 m_TargetPos;

    // used to get each frame only one change on joystic input
    private bool m_LeftPressed;
    private bool m_RightPressed;
    /// <summary>
    /// Just-pressed flags are true only on the frame a direction first starts. Pressed flags hold
    /// until both d-pad and stick return, so holding a direction moves one step.
    /// </summary>
    private bool m_LeftJustPressed;
    private bool m_RightJustPressed;

    /// <summary>
    /// Pad id used to build every input name this cursor reads.
    /// </summary>
    public int m_ID;

    private void Start()
    {
        ManagerMenu.RegisterSelector(this);
    }

    private void Update()
    {
        // left/right triggers counting
        if (Input.GetAxis(InputHelper.GetAxisName(m_ID, PadAxis.DPPAD_X)) < 0 || Input.GetAxis(InputHelper.GetAxisName(m_ID, PadAxis.LEFT_STICK_X)) < 0)
        {
            // Rising edge: the direction was not held last frame, so this push counts once.
            if (!m_LeftPressed)
            {
                m_LeftJustPressed = true;
            }

            m_LeftPressed = true;
        }
        if (Input.GetAxis(InputHelper.GetAxisName(m_ID, PadAxis.DPPAD_X)) > 0 || Input.GetAxis(InputHelper.GetAxisName(m_ID, PadAxis.LEFT_STICK_X)) > 0)
        {
            if (!m_RightPressed)
            {
                m_RightJustPressed = true;
            }

            m_RightPressed = true;
        }
        // state state machine
        switch (m_State)
        {
            case State.OFF:
                if (Input.GetButtonDown(InputHelper.GetButtonName(m_ID, PadButton.A)) || Input.GetButtonDown(InputHelper.GetButtonName(m_ID, PadButton.START)))
                {
                    m_State = State.CHOOSING;
                    m_Display.SetActive(true);
                    Debug.Log("Selector " + m_ID + " switch CHOOSING");

                    // Takes the first free locator in registration order. If every locator is
                    // taken, none is attached.
                    bool EmptySpotFound = false;

                    foreach (SelectorLocator Loc in SelectorLocator.m_SelectorLocators)
                    {
                        if (!EmptySpotFound && Loc.m_CursorOnIt == false)
                        {
                            AttachToLocator(Loc);
                            EmptySpotFound = true;
                        }
                    }
                }
                break;

            case State.CHOOSING:
                if (Input.GetButtonDown(InputHelper.GetButtonName(m_ID, PadButton.B)))
                {
                    SoundManager.getInstance().play(SOUND.MENU_DENY, 0);
                    // Frees the spot so other cursors can move onto it.
                    m_SelectorLocator.m_CursorOnIt = false;
                    m_SelectorLocator = null;

                    m_State = State.OFF;
                    m_Display.SetActive(false);
                    Debug.Log("Selector " + m_ID + " switch OFF");
                    break;
                }

                // If both edges fire in the same frame, right wins.
                if (m_RightJustPressed)
                {
                    AttacheToNextLocator();
                }
                else if (m_LeftJustPressed)
                {
                    AttacheToPrevLocator();
                }

                if (Input.GetButtonDown(InputHelper.GetButtonName(m_ID, PadButton.A)))
                {
                    // Locking drops the cursor 3 units; unlocking in LOCKED raises it back, so
                    // both must stay paired.
                    m_TargetPos += new Vector2(0, -3);
                    m_State = State.LOCKED;
                    SoundManager.getInstance().play(SOUND.MENU_VALIDATE, 0);
                    // SelectorLocator reacts to this flag with its flash and keeps the slot
                    // uncovered while it is set.
                    m_SelectorLocator.m_AlreadySelected = true;
                    Debug.Log("Selector " + m_ID + " switch LOCKED");
                }

                // Easing runs only in CHOOSING and LOCKED, so an OFF cursor does not move.
                UpdatePos();
                break;
            case State.LOCKED:
                if (Input.GetButtonDown(InputHelper.GetButtonName(m_ID, PadButton.B)))
                {
                    m_TargetPos += new Vector2(0, 3);
                    SoundManager.getInstance().play(SOUND.MENU_DENY, 0);
                    m_SelectorLocator.m_AlreadySelected = false;
                    m_State = State.CHOOSING;
                    Debug.Log("Selector " + m_ID + " switch CHOOSING");
                }

                UpdatePos();
                break;
        }

        // reset pressed value if finished
        if (m_LeftPressed && Input.GetAxis(InputHelper.GetAxisName(m_ID, PadAxis.DPPAD_X)) >= 0 && Input.GetAxis(InputHelper.GetAxisName(m_ID, PadAxis.LEFT_STICK_X)) >= 0)
        {
            // Release needs both inputs back at or past zero, so either one still pushed keeps the
            // flag set.
            m_LeftPressed = false;
        }
        if (m_RightPressed && Input.GetAxis(InputHelper.GetAxisName(m_ID, PadAxis.DPPAD_X)) <= 0 && Input.GetAxis(InputHelper.GetAxisName(m_ID, PadAxis.LEFT_STICK_X)) <= 0)
        {
            m_RightPressed = false;
        }


        // Edges last one frame whether or not the state machine used them.
        m_LeftJustPressed = false;
        m_RightJustPressed = false;
    }

    private void UpdatePos()
    {
        // Moves a quarter of the remaining distance each frame, so 4 units away gives 1 unit this
        // frame, and speed depends on frame rate. Assigning a Vector2 sets z to 0.
        transform.position = Vector2.Lerp(transform.position, m_TargetPos, 0.25f);
    }

    /// <summary>
    /// Does not clear m_CursorOnIt on the previous locator; the next and previous searches do that
    /// before calling it.
    /// </summary>
    public void AttachToLocator(SelectorLocator Loc)
    {
        SoundManager.getInstance().play(SOUND.MENU_MOVE, 0);
        m_SelectorLocator = Loc;
        if (m_SelectorLocator != null)
        {
            m_TargetPos = m_SelectorLocator.transform.position;
        }
        m_SelectorLocator.m_CursorOnIt = true;
    }

    void AttacheToNextLocator()
    {
        // Five tries cover the four list ids 0..3 and come back to the cursor's own locator, which
        // is taken. So when every other slot is occupied, the cursor stays put.
        int Attempts = 5;
        int Target = m_SelectorLocator.m_ListSelectionID;
        while (Attempts > 0)
        {
            --Attempts;
            ++Target;
            // Wraps after id 3, so starting from 3 the search tries 0, then 1.
            if (Target >= 4)
                Target = 0;
            SelectorLocator LocTA = SelectorLocator.GetSelectorFromListID(Target);
            if (!LocTA.m_CursorOnIt)
            {
                if (m_SelectorLocator != null)
                {
                    m_SelectorLocator.m_CursorOnIt = false;
                }
                AttachToLocator(LocTA);
                Attempts = 0;
            }
        }
    }

    void AttacheToPrevLocator()
    {
        int Attempts = 5;
        int Target = m_SelectorLocator.m_ListSelectionID;
        while (Attempts > 0)
        {
            --Attempts;
            --Target;
            // Wraps below 0 to 3, mirroring the forward search.
            if (Target < 0)
                Target = 3;
            SelectorLocator LocTA = SelectorLocator.GetSelectorFromListID(Target);
            if (!LocTA.m_CursorOnIt)
            {
                if (m_SelectorLocator != null)
                {
                    m_SelectorLocator.m_CursorOnIt = false;
                }
                AttachToLocator(LocTA);
                Attempts = 0;
            }
        }
    }
}
