/*
 * Checks bonus spawning, pickup and the effect of each bonus type by stepping the game through
 * GameTest's helpers. Most tests start a round, drop a bonus under a player with GiveBonus, fire
 * it with a pad button, then read component fields and the printed sound lines. Wait runs
 * round(seconds / Engine.FRAME) frames, so Wait(0.2f) is ten steps at 0.02 s.
 */
using UnityEngine;
using Xunit;

/// <summary>Bonuses: their spawning, pickup, and the effect of each type.</summary>
public class BonusTests : GameTest
{
    /// <summary>
    /// Only active clones count: a picked-up bonus is deactivated, so it leaves this count while
    /// its object is still in the scene.
    /// </summary>
    static int OnField() => All<CollectibleBONUS>("Bonus(Clone)").FindAll(b => b.gameObject.activeSelf).Count;

    [Fact]
    public void BonusEveryFourSecondsOnFreePointsAtMostThree()
    {
        Engine.LoadLevel("MAIN_DEBUG");
        var spawner = Find<BonusSpawner>();
        // 195 frames, then ten more: the first bonus appears between 3.9 and 4.1 s after the debug
        // level loads.
        Wait(3.9f);
        Assert.Equal(0, OnField());
        Wait(0.2f);
        Assert.Equal(1, OnField());
        // By about 12.1 s three are out, and four more seconds add none.
        Wait(8);
        Assert.Equal(3, OnField());
        Wait(4);
        Assert.Equal(3, OnField());
        // Each clone is held by exactly one spawn point, whose mAttached and x both match it.
        foreach (var bonus in All<CollectibleBONUS>("Bonus(Clone)"))
            Assert.Single(System.Array.FindAll(spawner.mSpawnPoints, s => s.mAttached == bonus.gameObject && s.transform.position.x == bonus.transform.position.x));

        // A bonus picked up frees its point; the next one goes to a free point.
        SpawnPoint taken = System.Array.Find(spawner.mSpawnPoints, s => s.mAttached != null);
        // Pad 1 standing on an occupied point picks its bonus up on the next step, which frees the
        // point.
        Pad(1).transform.position = taken.transform.position;
        Engine.Step();
        Assert.Null(taken.mAttached);
        Assert.Equal(2, OnField());
        // Three attached points again shows the new bonus took a free point; one placed on a point
        // already holding a bonus would leave only two attached.
        Wait(4);
        Assert.Equal(3, OnField());
        Assert.Equal(3, System.Array.FindAll(spawner.mSpawnPoints, s => s.mAttached != null).Length);
    }

    [Fact]
    public void TouchingABonusGivesItWithItsIconAndANewOneReplacesIt()
    {
        StartRound(1);
        Player p = Pad(1);
        GameObject prefab = Find<BonusSpawner>().mBonus[0];
        // The scene's bonus prefab at the player's feet; one step registers the touch.
        var first = Object.Instantiate(prefab, p.transform.position, Quaternion.identity).GetComponent<CollectibleBONUS>();
        Engine.Step();
        Assert.Same(first, p.m_CurrentCollectible);
        Assert.False(first.gameObject.activeSelf);
        Assert.Contains("sound: PowerUp", Output);
        // The icon is parented to the player 3.5 above it, and a step later it shows the sprite
        // BonusManager gives for the bonus's type.
        FadeOutAndSlide icon = first.mFx;
        Assert.Same(p.transform, icon.transform.parent);
        Near(3.5f, icon.transform.localPosition.y);
        Engine.Step();
        Assert.Same(BonusManager.sInstance.getSpriteForBonus(first.m_Type), icon.GetComponent<SpriteRenderer>().sprite);

        var second = Object.Instantiate(prefab, p.transform.position, Quaternion.identity).GetComponent<CollectibleBONUS>();
        Engine.Step();
        Assert.Same(second, p.m_CurrentCollectible);
        // Compared with == because Unity's Object operator makes a destroyed object equal null
        // while the reference stays set, which Assert.Null would miss.
        Assert.True(first == null);
        Assert.True(icon == null);
        Assert.Single(All<FadeOutAndSlide>("BonusIcon(Clone)"));

        // A bonus with no icon is replaced and used all the same.
        prefab.GetComponent<CollectibleBONUS>().mEffect = null;
        // mEffect is cleared on the shared prefab, so these bonuses have no icon; the second still
        // replaces the first, and Y uses it.
        GiveBonus(p, BonusType.SPEED_UP);
        CollectibleBONUS plain = GiveBonus(p, BonusType.SPEED_UP);
        Press("p1Y");
        Assert.Null(p.m_CurrentCollectible);
        Assert.True(plain == null);
    }

    [Fact]
    public void IceBombArcsAndFreezesThePlayerItHitsUntilItThaws()
    {
        StartRound(1, 2);
        Player thrower = Pad(1), target = Pad(2);
        GiveBonus(thrower, BonusType.ICE_BOMB);
        // Facing right first, so the throw goes right; BR throws the ice bomb, while the other
        // bonuses here fire with Y or BL.
        Tilt("p1H", 1);
        Press("p1BR");
        IceBomb bomb = Find<IceBomb>("IceBomb(Clone)");
        // Tracks the bomb's highest point while waiting up to a second for the target to freeze;
        // rising over 0.2 and dropping back below that top shows an arc.
        float startY = bomb.transform.position.y, top = startY;
        Assert.True(WaitFor(() =>
        {
            top = System.Math.Max(top, bomb.transform.position.y);
            return target.mStatusModifier.getStatus() == STATUS.ICED;
        }, 1));
        Assert.True(top > startY + 0.2f);
        Assert.True(bomb.transform.position.y < top);
        Assert.True(bomb.transform.position.x > thrower.transform.position.x);
        Assert.Equal(STATUS.NORMAL, thrower.mStatusModifier.getStatus());

        // Five frames on, the bomb is gone and the frozen target is tinted, hidden and covered by
        // an ice sprite parented to its display.
        Wait(0.1f);
        Assert.True(bomb == null);
        Assert.Equal(target.mStatusModifier.mIcedColor, target.mStatusModifier.mRenderer[0].color);
        Assert.Equal(target.mDisplayController.transform, Find<SpriteRenderer>("IceSprite(Clone)").transform.parent);
        Assert.False(Visible(target));
        Assert.Contains("sound: Freeze(Clone)", Output);

        // A second bomb on the frozen player leaves one ice sprite.
        GiveBonus(thrower, BonusType.ICE_BOMB);
        Press("p1BR");
        Assert.True(WaitFor(() => Find<IceBomb>("IceBomb(Clone)") == null, 1));
        Assert.Single(All<SpriteRenderer>("IceSprite(Clone)"));

        Wait(2.1f);
        Assert.Equal(STATUS.NORMAL, target.mStatusModifier.getStatus());
        Assert.True(Visible(target));
        Assert.Null(Find<SpriteRenderer>("IceSprite(Clone)"));
        Assert.Equal(Color.white, target.mStatusModifier.mRenderer[0].color);
        Assert.Contains("sound: FreezeOut(Clone)", Output);
    }

    [Fact]
    public void SpeedUpRunsAndJumpsFasterForFiveSecondsAndTheUsedIconFadesUp()
    {
        StartRound(1);
        Player p = Pad(1);
        FadeOutAndSlide icon = GiveBonus(p, BonusType.SPEED_UP).mFx;
        Press("p1Y");
        Assert.Null(p.m_CurrentCollectible);
        // The next step's vertical speed, about 18.2, is the sped-up jump; the used icon then
        // fades, rises above its 3.5 start and is gone within two seconds.
        Press("p1A");
        Engine.Step();
        Near(18.2f, p.GetBody().velocity.y, 0.1f);
        Wait(0.5f);
        Assert.InRange(icon.GetComponent<SpriteRenderer>().color.a, 0.1f, 0.9f);
        Assert.True(icon.transform.localPosition.y > 4);
        Assert.True(WaitFor(() => icon == null, 2));

        // At least 43 frames (0.86 s) have passed since Y, so -12 is the boosted run; after the 4
        // s and 0.4 s waits over 5.2 s have passed, and the speed is back to the 8 a plain run
        // reaches.
        Input.SetAxis("p1H", -1);
        Wait(0.3f);
        Near(-12, p.GetBody().velocity.x, 0.1f);
        Input.SetAxis("p1H", 0);
        Wait(4);
        Input.SetAxis("p1H", 1);
        Wait(0.4f);
        Near(8, p.GetBody().velocity.x, 0.1f);
    }

    [Fact]
    public void LightningStunsEveryOtherPlayerButAFrozenOne()
    {
        StartRound(1, 2, 3);
        Player caster = Pad(1), stunned = Pad(2), frozen = Pad(3);
        // Frozen in the air, it drops at the freeze's speed from the first step.
        frozen.transform.position += new Vector3(0, 3, 0);
        frozen.mStatusModifier.setStatus(STATUS.ICED, 3);
        GiveBonus(caster, BonusType.STUN_ALL);
        // BL casts the lightning; the iced player is not stunned, and neither is the caster.
        Press("p1BL");
        Assert.True(frozen.GetBody().velocity.y < -4);
        Assert.True(stunned.m_HitByLighting);
        Assert.True(stunned.mStunedSprite.activeSelf);
        Assert.False(Visible(stunned));
        Assert.False(frozen.m_HitByLighting);
        Assert.False(caster.m_HitByLighting);
        Assert.NotNull(Find<SpriteRenderer>("Lightning(Clone)"));
        Assert.Contains("sound: Bolt", Output);

        Wait(1.1f);
        Assert.False(stunned.m_HitByLighting);
        Assert.False(stunned.mStunedSprite.activeSelf);
        Assert.True(Visible(stunned));
    }

    [Fact]
    public void InvertSwapsTheOthersLeftAndRightForFourSeconds()
    {
        StartRound(1, 2);
        GiveBonus(Pad(1), BonusType.INVERT_OPPONENT_CONTROLS);
        Press("p1Y");
        Input.SetAxis("p2H", 1);
        Input.SetAxis("p1H", 1);
        Wait(0.2f);
        Assert.True(Pad(2).GetBody().velocity.x < -5);
        Assert.True(Pad(1).GetBody().velocity.x > 5);
        Input.SetAxis("p1H", 0);
        // Since Y, 1 + 10 + 195 frames make 4.12 s, past the four-second inversion, so pad 2's
        // held right moves it right again.
        Wait(3.9f);
        Assert.True(Pad(2).GetBody().velocity.x > 5);
    }

    [Fact]
    public void RocketShootsUpHiddenAndKnocksAwayPlayersItPasses()
    {
        StartRound(1, 2);
        Player rocket = Pad(1), other = Pad(2);
        GiveBonus(rocket, BonusType.ROCKET_UP);
        // The other player stands one unit right of and above the rocket, in its path.
        other.transform.position = rocket.transform.position + new Vector3(1, 1, 0);
        Press("p1Y");
        Assert.Contains("sound: HyperJump", Output);
        Assert.False(Visible(rocket));
        Assert.Same(rocket.transform, Find<AtkRocketJump>("RocketJump(Clone)").transform.parent);
        Engine.Step();
        Assert.True(rocket.GetBody().velocity.y > 50);
        Assert.True(other.mVelocityOverrider.isActive());
        Assert.True(other.GetBody().velocity.x > 10);

        Wait(0.7f);
        Assert.True(Visible(rocket));
        Assert.Null(Find<AtkRocketJump>("RocketJump(Clone)"));
    }

    [Fact]
    public void HideOthersFadesThemOutForTwoSecondsThenBack()
    {
        StartRound(1, 2);
        GiveBonus(Pad(1), BonusType.HIDE_OTHERS);
        Press("p1Y");
        Assert.Contains("sound: Invisibility(Clone)", Output);
        Assert.DoesNotContain("sound: FreezeOut", Output);
        SpriteRenderer other = Pad(2).mDisplayController.m_IdleDisplay.GetComponent<SpriteRenderer>();
        SpriteRenderer own = Pad(1).mDisplayController.m_IdleDisplay.GetComponent<SpriteRenderer>();
        // Around 0.2 s the other player is half faded, by 1.2 s its sprite is disabled, by 2.1 s
        // it is enabled again and by 3.1 s it is fully opaque; the user's own sprite is untouched.
        Wait(0.2f);
        Assert.InRange(other.color.a, 0.1f, 0.9f);
        Wait(1);
        Assert.False(other.enabled);
        Assert.True(own.enabled);
        Assert.Equal(1, own.color.a);
        Wait(0.9f);
        Assert.True(other.enabled);
        Wait(1);
        Assert.Equal(1, other.color.a);
    }
}
