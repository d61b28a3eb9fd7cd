/*
 * Represents a character slot on the select screen. Each slot adds itself to a static list on
 * Awake, which PlayerSelector searches by list id and GetSelector searches by character id. Update
 * drives the hider sprite from flags set by cursors. The hider is clear when the slot is hovered
 * and unpicked, dark at 0.8 alpha when neither hovered nor picked, and flashes white once when the
 * slot is first picked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelectorLocator : MonoBehaviour
{
    /// <summary>
    /// Static, so entries outlive their scene. ClearStaticStuff has to run before a new scene's
    /// slots wake, or destroyed slots stay in the list.
    /// </summary>
    public static List<SelectorLocator> m_SelectorLocators = new List<SelectorLocator>();

    public int m_CharID;
    public int m_ListSelectionID;
    public bool m_AlreadySelected;
    public bool m_CursorOnIt;
    /// <summary>
    /// Edge flag so the flash starts once per pick; it is cleared whenever the slot is hovered
    /// while unpicked, or neither hovered nor picked.
    /// </summary>
    private bool m_WasAlreadySelected;

    public SpriteRenderer m_AssociatedHider;

    public int m_SelectorOnItCount;
    private bool m_IsBlinking;

    public static void ClearStaticStuff()
    {
        m_SelectorLocators.Clear();
    }

    private void Awake()
    {
        m_SelectorLocators.Add(this);
    }

    private void Update()
    {
        // A picked slot never enters the first or third branch, so it keeps whatever color the
        // flash leaves.
        if (m_CursorOnIt && !m_AlreadySelected)
        {
            m_WasAlreadySelected = false;
            m_AssociatedHider.color = new Color(0, 0, 0, 0);
        }
        else if (!m_WasAlreadySelected && m_AlreadySelected)
        {
            m_WasAlreadySelected = true;

            if (!m_IsBlinking)
            {
                StartCoroutine(CRFlashChar());
            }
        }
        else if (!m_AlreadySelected && !m_CursorOnIt)
        {
            m_WasAlreadySelected = false;
            m_AssociatedHider.color = new Color(0, 0, 0, 0.8f);
        }
    }

    IEnumerator CRFlashChar()
    {
        m_IsBlinking = true;

        // Alpha rises at 10 per second (about 0.1 s), then falls at 5 per second (about 0.2 s),
        // ending at or just below 0.
        float _SpeedUp = 10;
        float _SpeedDown = 5;

        Color _tmpCol = new Color(1, 1, 1, 0);
        while (_tmpCol.a < 1)
        {
            _tmpCol.a += Time.deltaTime * _SpeedUp;
            m_AssociatedHider.color = _tmpCol;
            yield return new WaitForEndOfFrame();
        }

        while (_tmpCol.a > 0)
        {
            _tmpCol.a -= Time.deltaTime * _SpeedDown;
            m_AssociatedHider.color = _tmpCol;
            yield return new WaitForEndOfFrame();
        }

        m_IsBlinking = false;
    }

    /// <summary>
    /// Returns the first match, or null when no slot has that id; GetSelectorFromListID works the
    /// same way on list ids.
    /// </summary>
    public static SelectorLocator GetSelector(int ID)
    {
        foreach (SelectorLocator SL in m_SelectorLocators)
        {
            if (SL.m_CharID == ID)
                return SL;
        }
        return null;
    }

    public static SelectorLocator GetSelectorFromListID(int ID)
    {
        foreach (SelectorLocator SL in m_SelectorLocators)
        {
            if (SL.m_ListSelectionID == ID)
                return SL;
        }
        return null;
    }
}
