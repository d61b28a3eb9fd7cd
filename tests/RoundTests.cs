/*
 * Checks a running round: the clock, running and jumping, riding platforms, dives, punches,
 * scoring at the limits and in the score zone, game over and restart, quitting, and the level
 * without the menu. Tests start from StartRound or a direct level load, steer pads through
 * GameTest's input helpers and read positions, velocities, scores, UI text and printed sound
 * lines.
 */
using UnityEngine;
using Xunit;

/// <summary>The round: its clock, moving, stomps, punches, scoring, game over, quitting.</summary>
public class RoundTests : GameTest
{
    /// <summary>The highest the player gets within that time.</summary>
    static float Top(Player p, float seconds)
    {
        float top = p.transform.position.y;
        // Same frame count as WaitFor's loop: i runs while below seconds / FRAME, so 1.3 s gives
        // about 65 steps.
        for (int i = 0; i < seconds / Engine.FRAME; i++)
        {
            Engine.Step();
            top = System.Math.Max(top, p.transform.position.y);
        }
        return top;
    }

    [Fact]
    public void RoundTimerCountsDownToGameOver()
    {
        StartRound(1);
        var ui = Find<UIManager>();
        // The clock already reads 58 when StartRound returns and drops one per second: 30 after 28
        // s, then 0 and game over after 30 more.
        Assert.Equal("58", ui.mTimerTextView.text);
        Wait(28);
        Assert.Equal("30", ui.mTimerTextView.text);
        Assert.Equal(GAME_STATE.RUNNING, GameManager.sInstance.mState);
        Wait(30);
        Assert.Equal("0", ui.mTimerTextView.text);
        Assert.Equal(GAME_STATE.GAME_OVER, GameManager.sInstance.mState);
    }

    [Fact]
    public void StickRunsAJumpsHoldingJumpsHigherPlayersLandAndRide()
    {
        StartRound(1);
        Player p = Pad(1);
        Assert.True(p.mMovmentController.mTouchingFloor);
        float floorY = p.transform.position.y;

        // A one-frame press tops out 2.5 to 3.5 above the floor, while holding A goes over 3.5 and
        // at least 0.3 higher, and the player is back on the floor afterwards.
        Press("p1A");
        float tap = Top(p, 1.3f) - floorY;
        Input.Hold("p1A");
        float held = Top(p, 1.3f) - floorY;
        Input.Release("p1A");
        Assert.InRange(tap, 2.5f, 3.5f);
        Assert.True(held > 3.5f, "held " + held);
        Assert.True(held > tap + 0.3f);
        Near(floorY, p.transform.position.y);

        Input.SetAxis("p1H", 1);
        Wait(0.56f);
        Near(8, p.GetBody().velocity.x, 0.1f);
        Input.SetAxis("p1H", 0);
        Wait(0.3f);
        Assert.InRange(p.transform.position.x, 1, 2);

        // Up onto the platform above, which the next shuffle carries up a step (clear of the one
        // that comes down beside it).
        Input.Hold("p1A");
        Wait(1);
        Input.Release("p1A");
        // The player hangs under the platform's collider, so the Plateform is two parents up; it
        // starts at the first row height.
        Plateform platform = p.transform.parent.parent.GetComponent<Plateform>();
        Assert.Equal(MainScene.PLATFORM_Y[0], platform.transform.position.y);
        float standY = p.transform.position.y;
        // Once it moves, 2.1 s takes it to the second row, lifting the player about 2.5 while it
        // stays on its feet.
        Assert.True(WaitFor(() => platform.mMoving, 15));
        Wait(2.1f);
        Assert.Equal(MainScene.PLATFORM_Y[1], platform.transform.position.y);
        Assert.InRange(p.transform.position.y - standY, 2.4f, 2.6f);
        Assert.True(p.mMovmentController.mTouchingFloor);
    }

    [Fact]
    public void DiveEndsOnTheFloorOrOntoAHeadBumpsItAndTheDiverBounces()
    {
        StartRound(1, 2);
        Player diver = Pad(1), target = Pad(2);
        float floorY = diver.transform.position.y;
        // A dive from a small jump ends on the floor within 0.3 s, costing and scoring nothing.
        Press("p1A");
        Wait(0.3f);
        Press("p1B");
        Assert.True(diver.mMovmentController.GetStomping());
        Wait(0.3f);
        Near(floorY, diver.transform.position.y);
        Assert.Equal(0, ManagerScore.getInstance().getScores()[0]);
        Assert.DoesNotContain("sound: MoinsUn", Output);

        // Dropped onto the target's head, the dive pushes the target down through its velocity
        // override, bounces the diver up, ends the stomp and shows StompFX in the diver's hit
        // colour.
        diver.transform.position = target.transform.position + new Vector3(0, 3, 0);
        Wait(0.1f);
        Press("p1B");
        Assert.True(diver.mMovmentController.GetStomping());
        Assert.True(WaitFor(() => target.mVelocityOverrider.isActive(), 0.5f));
        Assert.True(target.GetBody().velocity.y < 0);
        Assert.True(diver.GetBody().velocity.y > 0);
        Assert.False(diver.mMovmentController.GetStomping());
        var fx = Find<SpriteRenderer>("StompFX(Clone)");
        Assert.Equal(diver.GetPlayerHitColor(), fx.color);
        Assert.Contains("sound: Punch", Output);
    }

    [Fact]
    public void PunchKnocksBackWithCooldownAndLeavesTheHitPlayerInvincible()
    {
        StartRound(1, 2);
        Player attacker = Pad(1), target = Pad(2);
        // Facing right first; the punch hides the attacker while Punch0 is out and knocks the
        // target right faster than 20.
        Wait(0.5f);
        Tilt("p1H", 1);
        Press("p1X");
        Assert.NotNull(Find<AtkPunch>("Punch0(Clone)"));
        Assert.False(Visible(attacker));
        Assert.True(WaitFor(() => target.mVelocityOverrider.isActive(), 0.3f));
        Assert.True(target.GetBody().velocity.x > 20);
        Assert.Equal(attacker.GetPlayerHitColor(), Find<SpriteRenderer>("HitFX(Clone)").color);

        Wait(0.1f);
        // Pressing again 0.1 s later still leaves a single punch object, and the hit target is
        // invincible, so a further Hit returns false.
        Press("p1X");
        Assert.Single(All<AtkPunch>("Punch0(Clone)"));
        Wait(0.2f);
        Assert.True(target.mInvincibility.isInvincible());
        Assert.False(target.Hit(attacker.m_AtkManager.m_AtkPunch));
        Assert.True(Visible(attacker));
        Wait(0.2f);
        Press("p1X");
        Assert.Single(All<AtkPunch>("Punch0(Clone)"));
    }

    [Fact]
    public void TopLimitScoresBottomLimitCostsAndTheScoreZoneAdds()
    {
        StartRound(1);
        Player p = Pad(1);
        var score = ManagerScore.getInstance();
        Transform background = Find<BackgroundScroll>().transform;

        // Under the platforms' overlap, then jump after jump up to the top.
        Input.SetAxis("p1H", 1);
        Wait(0.3f);
        Input.SetAxis("p1H", 0);
        Wait(0.5f);
        // Each pass holds A until a point is scored or 0.9 s pass, then rests 0.2 s, for at most
        // eight jumps.
        for (int i = 0; i < 8 && score.getScores()[0] == 0; i++)
        {
            Input.Hold("p1A");
            WaitFor(() => score.getScores()[0] > 0, 0.9f);
            Input.Release("p1A");
            Wait(0.2f);
        }
        // Crossing the top limit scores one, puts the player just above LIMIT_DOWN, scrolls the
        // background to -10 and rewrites the four-line score text.
        Assert.Equal(1, score.getScores()[0]);
        Assert.InRange(p.transform.position.y, MainScene.LIMIT_DOWN, MainScene.LIMIT_DOWN + 0.7f);
        Assert.Equal("p1 : 1\np2 : 0\np3 : 0\np4 : 0\n", score.mScoreText.text);
        Assert.Equal(-10, background.position.y);
        Assert.Contains("sound: PlusUn", Output);

        // Off the end of the floor, under the bottom, twice.
        Input.SetAxis("p1H", -1);
        // Falling under the bottom costs the point and drops the player in just under LIMIT_UP,
        // and it falls through again; two MoinsUn lines split the output into three parts, and the
        // score holds at 0 rather than going negative.
        Assert.True(WaitFor(() => score.getScores()[0] == 0, 3));
        Assert.InRange(p.transform.position.y, MainScene.LIMIT_UP - 0.5f, MainScene.LIMIT_UP);
        Assert.True(WaitFor(() => Output.Split("sound: MoinsUn").Length == 3, 3));
        Assert.Equal(0, score.getScores()[0]);
        Input.SetAxis("p1H", 0);

        var zone = Find<ScoreModifier>();
        // Standing in the score zone adds a point and moves the player to the zone's teleport x.
        p.transform.position = zone.transform.position;
        Engine.Step();
        Assert.Equal(1, score.getScores()[0]);
        Assert.Equal(zone.mTeleportPos.position.x, p.transform.position.x);
    }

    [Fact]
    public void GameOverNamesTiedWinnersAndStartRestarts()
    {
        StartRound(1, 2, 3);
        var zone = Find<ScoreModifier>();
        // Pads 1 and 3 stand in the zone and pad 2 does not, so the end text names a tie between 1
        // and 3.
        Pad(1).transform.position = zone.transform.position;
        Pad(3).transform.position = zone.transform.position;
        Assert.True(WaitFor(() => GameManager.sInstance.mState == GAME_STATE.GAME_OVER, 61));
        Engine.Step();
        var ui = Find<UIManager>();
        Assert.Equal("Player 1 and 3 win\n Press start to restart", ui.endText.text);
        Assert.True(ui.m_EndPlayersDisplay.activeSelf);
        Assert.True(ui.m_CharDisplay[Pad(1).m_CharID].activeSelf);
        Assert.True(ui.m_CharDisplay[Pad(3).m_CharID].activeSelf);
        Assert.False(ui.m_CharDisplay[Pad(2).m_CharID].activeSelf);

        // START after game over reloads to the title: the old UIManager is destroyed, and the
        // static lists hold four players and four locators.
        Press("p0START");
        Assert.True(ui == null);
        Assert.Equal(MenuState.INTRO, Find<ManagerMenu>().m_State);
        Assert.Equal(GAME_STATE.MENU_START, GameManager.sInstance.mState);
        Assert.Equal(4, Player.m_PlayersList.Count);
        Assert.Equal(4, SelectorLocator.m_SelectorLocators.Count);
    }

    [Fact]
    public void EscapeQuits()
    {
        Engine.LoadLevel("MAIN");
        Engine.Step();
        Assert.False(Engine.QuitRequested);
        Press("Escape");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void LevelWithoutTheMenuSpawnsFourPlayersAndCountsDown()
    {
        Engine.LoadLevel("MAIN_DEBUG");
        Engine.Step();
        for (int pad = 1; pad <= 4; pad++)
        {
            Assert.True(Pad(pad).m_IsInit);
            // Names follow PLAYER_pid<pad>_mid<pad - 1>, so pad 4 is PLAYER_pid4_mid3; the
            // countdown starts at 3 and the round is running 3.1 s later.
            Assert.Equal("PLAYER_pid" + pad + "_mid" + (pad - 1), Pad(pad).name);
        }
        Assert.Equal(4, Player.m_PlayersList.Count);
        Assert.Equal("3", Find<UIManager>().mCountTimerTextView.text);
        Wait(3.1f);
        Assert.Equal(GAME_STATE.RUNNING, GameManager.sInstance.mState);
        Assert.True(Pad(4).mMovmentController.mTouchingFloor);
    }
}
