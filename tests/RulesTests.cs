/*
 * Tests check game rules: scores clamp at zero and ignore ids outside the four slots, the leaders
 * still in the game win and the end text names them, and easing curves run from start to end.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: score bounds, winners, the easing curves.</summary>
public class RulesTests : GameTest
{
    [Fact]
    public void ScoresStayAtZeroOrAboveIgnoreOtherIdsAndPadZeroNeverScores()
    {
        Engine.LoadLevel("MAIN");
        Engine.Step();
        var score = ManagerScore.getInstance();
        Player idle = Player.GetPlayer(0);
        // Player 0 is placed past LIMIT_UP and stays there after a step, yet the later assert
        // shows no score.
        idle.transform.position = new Vector3(0, MainScene.LIMIT_UP + 1, 0);
        Engine.Step();
        Assert.True(idle.transform.position.y > MainScene.LIMIT_UP);

        // Subtracting 1 from 0 clamps to 0; ids -1 and 4 are ignored.
        score.addDeltaTo(0, -1);
        score.addDeltaTo(-1, 3);
        score.addDeltaTo(4, 3);
        Assert.Equal(new[] { 0, 0, 0, 0 }, score.getScores());
        score.addDeltaTo(3, 2);
        score.addDeltaTo(3, -1);
        // 2 then -1 leaves 1, and the text counts players from 1.
        Assert.Equal("p1 : 0\np2 : 0\np3 : 0\np4 : 1\n", score.mScoreText.text);
    }

    [Fact]
    public void WinnersAreTheTiedLeadersStillInTheGame()
    {
        Engine.LoadLevel("MAIN_DEBUG");
        Engine.Step();
        var score = ManagerScore.getInstance();
        var end = Find<UIManager>().endText;
        score.addDeltaTo(0, 2);
        score.addDeltaTo(2, 2);
        score.addDeltaTo(3, 1);
        Assert.Equal(new[] { 0, 2 }, score.getBestPlayers());
        GameManager.sInstance.setGameState(GAME_STATE.GAME_OVER);
        Engine.Step();
        // Zero-based ids 0 and 2 appear as players 1 and 3.
        Assert.Equal("Player 1 and 3 win\n Press start to restart", end.text);
        score.addDeltaTo(3, 1);
        Engine.Step();
        Assert.Equal("Player 1,3 and 4 win\n Press start to restart", end.text);
        score.addDeltaTo(0, 1);
        Engine.Step();
        Assert.Equal("Player 1 win\n Press start to restart", end.text);
        Pad(1).DestroyFromGame();
        // Removing Pad(1) drops id 0 with 3 points, leaving ids 2 and 3 tied at 2.
        Assert.Equal(new[] { 2, 3 }, score.getBestPlayers());
    }

    [Fact]
    public void InterpolatorsRunFromStartToEnd()
    {
        foreach (Interpolator curve in new Interpolator[] { new EaseAnticipateInterpolator(), new EaseAnticipateOverShoot(), new EaseOutQuintInterpolator() })
        {
            Near(5, curve.apply(0, 5, 10, 2));
            Near(15, curve.apply(2, 5, 10, 2));
        }
        var overshoot = new EaseAnticipateOverShoot();
        Near(-0.125f, overshoot.getInterpolation(0.25f));
        Near(0.5f, overshoot.getInterpolation(0.5f));
        Near(1.125f, overshoot.getInterpolation(0.75f));
        // t=1 of 2 gives 1-0.5^5=0.96875, times 10 plus 5.
        Near(14.6875f, new EaseOutQuintInterpolator().apply(1, 5, 10, 2));
        // Anticipation dips below the start early on.
        Assert.True(new EaseAnticipateInterpolator().apply(0.88f, 5, 10, 2) < 5);
    }
}
