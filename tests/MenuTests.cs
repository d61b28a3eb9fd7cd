/*
 * Checks the title screen and character select by loading the MAIN level, pressing pad buttons
 * through GameTest's helpers, then reading menu, selector and GameManager state. ToCharSelect
 * skips the title with START and a one-second wait, which covers the fade the first test times.
 * Each Tilt is one frame pushed and one centred, so it moves a cursor once.
 */
using UnityEngine;
using Xunit;

/// <summary>The title screen and character select.</summary>
public class MenuTests : GameTest
{
    static PlayerSelector Selector(int pad) => Find<PlayerSelector>("Selector" + pad);

    static void ToCharSelect()
    {
        Engine.LoadLevel("MAIN");
        Press("p0START");
        Wait(1);
    }

    [Fact]
    public void TitleFadesIntoCharacterSelect()
    {
        Engine.LoadLevel("MAIN");
        var menu = Find<ManagerMenu>();
        Wait(0.5f);
        Assert.Equal(MenuState.INTRO, menu.m_State);
        // START begins a fade that is partway at 0.2 s and done by 1.0 s, when character select
        // has begun and the intro is hidden.
        Press("p0START");
        Assert.Contains("sound: FirstStart", Output);
        Wait(0.2f);
        Assert.InRange(menu.m_Fader.color.a, 0.01f, 0.99f);
        Wait(0.8f);
        Assert.Equal(MenuState.CHAR_SELECT, menu.m_State);
        Assert.Equal(GAME_STATE.SELECT_PLAYER, GameManager.sInstance.mState);
        Assert.False(menu.m_IntroDisplay.activeSelf);
        Wait(0.6f);
        Assert.InRange(menu.m_Logo.transform.position.y, 24, 27);
    }

    [Fact]
    public void PadJoinsOnFirstFreeCharacterAndLeaves()
    {
        ToCharSelect();
        // Pad 3 joins with A and pad 1 with START; each takes the first free character, 0 then 1,
        // and the switch is logged.
        Press("p3A");
        Press("p1START");
        Assert.Equal(PlayerSelector.State.CHOOSING, Selector(3).m_State);
        Assert.Equal(0, Selector(3).m_SelectorLocator.m_CharID);
        Assert.Equal(1, Selector(1).m_SelectorLocator.m_CharID);
        Assert.True(Selector(1).m_Display.activeSelf);
        Assert.Contains("Selector 1 switch CHOOSING", Output);

        // B takes pad 3 out and frees character 0, which pad 2 then gets on joining.
        Press("p3B");
        Assert.Equal(PlayerSelector.State.OFF, Selector(3).m_State);
        Assert.False(Selector(3).m_Display.activeSelf);
        Assert.False(SelectorLocator.GetSelector(0).m_CursorOnIt);
        Press("p2A");
        Assert.Equal(0, Selector(2).m_SelectorLocator.m_CharID);
    }

    [Fact]
    public void LeftAndRightWrapAndSkipTakenCharacters()
    {
        ToCharSelect();
        Press("p1A");
        Press("p2A");
        // Pad 1 is on list entry 0 and pad 2 on 1, so moving right skips 1 to reach 2; the d-pad
        // moves to 3, right wraps to 0 and left wraps back to 3. Pad 2 then goes from 1 to 2 and
        // skips pad 1's 3, wrapping to 0.
        Tilt("p1H", 1);
        Assert.Equal(2, Selector(1).m_SelectorLocator.m_ListSelectionID);
        Assert.False(SelectorLocator.GetSelectorFromListID(0).m_CursorOnIt);
        Tilt("p1DPX", 1);
        Tilt("p1H", 1);
        Assert.Equal(0, Selector(1).m_SelectorLocator.m_ListSelectionID);
        Tilt("p1H", -1);
        Assert.Equal(3, Selector(1).m_SelectorLocator.m_ListSelectionID);
        Tilt("p2DPX", 1);
        Tilt("p2H", 1);
        Assert.Equal(0, Selector(2).m_SelectorLocator.m_ListSelectionID);

        // A held stick moves once.
        Input.SetAxis("p1H", 1);
        // Held for ten frames, the stick moves pad 1 only once, from 3 past pad 2's 0 to 1.
        Wait(0.2f);
        Assert.Equal(1, Selector(1).m_SelectorLocator.m_ListSelectionID);
    }

    [Fact]
    public void ALocksTheCharacterAndBUnlocksIt()
    {
        ToCharSelect();
        var menu = Find<ManagerMenu>();
        Press("p1A");
        Press("p1A");
        Assert.Equal(PlayerSelector.State.LOCKED, Selector(1).m_State);
        SelectorLocator spot = Selector(1).m_SelectorLocator;
        Assert.True(spot.m_AlreadySelected);
        // Three frames after locking, the spot's hider is shown with full red.
        Wait(0.06f);
        Assert.Equal(1, spot.m_AssociatedHider.color.r);
        Assert.True(spot.m_AssociatedHider.color.a > 0);
        Assert.True(menu.m_TextStartBegin.activeSelf);

        Press("p1B");
        Engine.Step();
        Assert.Equal(PlayerSelector.State.CHOOSING, Selector(1).m_State);
        Assert.False(spot.m_AlreadySelected);
        Assert.False(menu.m_TextStartBegin.activeSelf);
    }

    [Fact]
    public void LockedPadsStartTheRound()
    {
        ToCharSelect();
        var menu = Find<ManagerMenu>();
        // Pads 2 and 4 lock while pad 1 only joins; pad 1's START leaves the game in select,
        // locked pad 4's starts it, with characters given in pad order.
        Press("p2A");
        Press("p2A");
        Press("p4A");
        Press("p4A");
        Press("p1A");
        Press("p1START");
        Assert.Equal(GAME_STATE.SELECT_PLAYER, GameManager.sInstance.mState);

        Press("p4START");
        Assert.Equal(GAME_STATE.RUN_COUNTING, GameManager.sInstance.mState);
        Assert.Equal(0, Pad(2).m_CharID);
        Assert.Equal(1, Pad(4).m_CharID);
        Assert.Equal("PLAYER_pid4_mid1", Pad(4).name);
        Assert.True(Player.GetPlayer(2).m_IsNotInGame);
        Assert.False(Player.GetPlayer(3).gameObject.activeSelf);
        Assert.True(Pad(2).gameObject.activeSelf);
        Assert.False(menu.m_CharSelectDisplay.activeSelf);
        Assert.Contains("sound: MainMusic", Output);
        var count = Find<UIManager>();
        Engine.Step();
        // The countdown reads 3, 2, 1 a second apart, then CLIMB UP! once the round is running.
        Assert.Equal("3", count.mCountTimerTextView.text);
        Wait(1);
        Assert.Equal("2", count.mCountTimerTextView.text);
        Wait(1);
        Assert.Equal("1", count.mCountTimerTextView.text);
        Wait(1);
        Assert.Equal("CLIMB UP!", count.mCountTimerTextView.text);
        Assert.Equal(GAME_STATE.RUNNING, GameManager.sInstance.mState);
    }
}
