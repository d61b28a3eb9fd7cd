/*
 * Checks the level's moving parts by starting a round through GameTest's helpers and timing them
 * frame by frame: the platform shuffle and its gears, the ice area and icy sliding, the cage door,
 * and short-lived effects. Positions, colours and states are read straight from scene components,
 * and destroyed effects are tested with Unity's == null.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The level: moving platforms and their gears, the ice area, the cage and the effects.</summary>
public class LevelTests : GameTest
{
    [Fact]
    public void PlatformsGlideToTheNearestSlotsOfAnotherConfigurationAfterGearsSpinUp()
    {
        StartRound(1);
        var manager = PlatformManager.getInstance();
        // After the first shuffle each platform i sits at slot nearest[i] of configuration 1, so
        // neighbouring pairs swap: platform 0 on slot 1, 1 on 0, and so on up to 5 on 4.
        Transform[] slots = manager.mConfigurations[1].mTransform;
        int[] nearest = { 1, 0, 3, 2, 5, 4 };
        for (int i = 0; i < nearest.Length; i++)
        {
            Assert.Equal(slots[nearest[i]].position.x, manager.mPlatforms[i].transform.position.x);
            Assert.Equal(slots[nearest[i]].position.y, manager.mPlatforms[i].transform.position.y);
        }
        Assert.Equal(1, manager.mLastConfig);
        Near(-0.12f, manager.mPlatforms[1].m_Collider2D.transform.localPosition.y);
        Near(0.13f, manager.mPlatforms[4].m_Collider2D.transform.localPosition.y);

        // 3.1 s on the gears are still and no change is announced; one comes within seven seconds,
        // and two seconds later the gears turn, their z angle growing each step, before the
        // platforms move.
        Wait(3.1f);
        Rotate gear = manager.mPlatforms[0].mRotateScripts[0];
        Assert.False(gear.enabled);
        Assert.False(manager.changeIsComming());
        Assert.True(WaitFor(() => manager.changeIsComming(), 7));
        Wait(2);
        Assert.True(gear.enabled);
        float angle = gear.transform.localRotation.eulerAngles.z;
        Engine.Step();
        Assert.True(gear.transform.localRotation.eulerAngles.z > angle);
        Assert.False(manager.mPlatforms[0].mMoving);
        // Within 3.1 s platform 0 moves, and this shuffle targets configuration 0.
        Assert.True(WaitFor(() => manager.mPlatforms[0].mMoving, 3.1f));
        Assert.Equal(0, manager.mLastConfig);
    }

    [Fact]
    public void IceAreaFreezesWhatItOverlapsWhenItExpiresAndPlayersSlideOnIce()
    {
        StartRound(1, 2);
        Player frozen = Pad(1), slider = Pad(2);
        Plateform low = PlatformManager.getInstance().mPlatforms[1];
        var ice = low.m_Collider2D.GetComponent<StatusModifier>();
        // Both players stand on platform 1, at x 4 and x 1; after 0.3 s the one at x 1 is parented
        // to the platform's collider, riding it.
        frozen.transform.position = new Vector3(4, -5.2f, 0);
        slider.transform.position = new Vector3(1, -5.2f, 0);
        Wait(0.3f);
        Assert.Same(low.m_Collider2D.transform, slider.transform.parent);
        Assert.Equal(STATUS.NORMAL, ice.getStatus());

        // Once the ice area has expired and no IceCollectible is left, the platform is tinted iced
        // and the player at x 4 is frozen, while the one at x 1 is not.
        Assert.True(WaitFor(() => ice.getStatus() == STATUS.ICED, 7));
        Engine.Step();
        Assert.Null(Find<IceCollectible>());
        Assert.Equal(ice.mIcedColor, low.m_Collider2D.GetComponent<SpriteRenderer>().color);
        Assert.Equal(STATUS.ICED, frozen.mStatusModifier.getStatus());
        Assert.Equal(STATUS.NORMAL, slider.mStatusModifier.getStatus());
        float standY = frozen.transform.position.y;

        // 0.2 s after letting go, the slider still moves left faster than 1.5, as the iced
        // platform keeps it sliding.
        Input.SetAxis("p2H", -1);
        Wait(0.4f);
        Input.SetAxis("p2H", 0);
        Wait(0.2f);
        Assert.True(slider.GetBody().velocity.x < -1.5f);

        // Three seconds later the frozen player thaws at the same height, with no MoinsUn score
        // loss, and the platform is white again.
        Wait(3);
        Assert.Equal(STATUS.NORMAL, frozen.mStatusModifier.getStatus());
        Near(standY, frozen.transform.position.y);
        Assert.DoesNotContain("sound: MoinsUn", Output);
        Assert.Equal(STATUS.NORMAL, ice.getStatus());
        Assert.Equal(Color.white, low.m_Collider2D.GetComponent<SpriteRenderer>().color);

        // Thawed, the platform holds its player again.
        Input.SetAxis("p1H", -1);
        // The same push on the thawed platform leaves less than 0.5 of leftward speed.
        Wait(0.3f);
        Input.SetAxis("p1H", 0);
        Wait(0.2f);
        Assert.True(frozen.GetBody().velocity.x > -0.5f);
    }

    [Fact]
    public void CageDoorRisesWhileAPlayerIsInsideAndComesDownOnceItLeft()
    {
        StartRound(1);
        Player p = Pad(1);
        Transform door = Find<Cage>().m_CageDoorExt;
        // Walks left into the cage; 0.5 s after stopping the door is partway up, and a second
        // later it is at 3.
        Input.SetAxis("p1H", -1);
        Assert.True(WaitFor(() => p.transform.position.x < -5.2f, 1));
        Input.SetAxis("p1H", 0);
        Wait(0.5f);
        Assert.InRange(door.localPosition.y, 0.5f, 2.9f);
        Wait(1);
        Near(3, door.localPosition.y);

        Input.SetAxis("p1H", 1);
        Assert.True(WaitFor(() => p.transform.position.x > -3.5f, 1));
        Input.SetAxis("p1H", 0);
        Wait(1.2f);
        Near(0, door.localPosition.y);
    }

    [Fact]
    public void EffectsBlinkTrailFlickerAndGo()
    {
        StartRound(1);
        Player p = Pad(1);
        Assert.Equal("OVER_PLAYER", p.mMovmentController.mEmitter.GetComponent<Renderer>().sortingLayerName);

        // The torch flickers.
        var light = Find<Light>();
        // Twenty steps must keep the torch between 0.5 and 1.5 and give more than five distinct
        // intensities.
        var seen = new HashSet<float>();
        for (int i = 0; i < 20; i++)
        {
            Engine.Step();
            Assert.InRange(light.intensity, 0.5f, 1.5f);
            seen.Add(light.intensity);
        }
        Assert.True(seen.Count > 5);

        // An invincible player blinks, and is whole again after.
        SpriteRenderer idle = p.mDisplayController.m_IdleDisplay.GetComponent<SpriteRenderer>();
        // Invincibility dims the sprite within 0.1 s and is over within 1.6 s, with alpha back at
        // 1.
        p.setInvincible();
        Wait(0.1f);
        Assert.True(idle.color.a < 1);
        Wait(1.5f);
        Assert.False(p.mInvincibility.isInvincible());
        Assert.Equal(1, idle.color.a);

        // A dive leaves fading trails.
        p.transform.position = p.transform.position + new Vector3(0, 3, 0);
        // Lifted three units so the B dive has room; trails appear already below 0.4 alpha and are
        // all gone 0.6 s later.
        Wait(0.1f);
        Press("p1B");
        Wait(0.1f);
        List<FadeOut> trails = All<FadeOut>();
        Assert.NotEmpty(trails);
        Assert.True(trails[0].GetComponent<SpriteRenderer>().color.a < 0.4f);
        Wait(0.6f);
        Assert.Empty(All<FadeOut>());

        // Lightning and hit effects go after their time.
        var lightning = Object.Instantiate(PrefabHelper.INSTANCE.m_PrefabLightning);
        var hit = Object.Instantiate(p.m_AtkManager.m_AtkPunch.m_HitFX);
        // Both effects are alive at 0.2 s; the hit effect is gone by 0.4 s and the lightning by
        // 0.6 s.
        Wait(0.2f);
        Assert.True(lightning != null && hit != null);
        Wait(0.2f);
        Assert.True(hit == null);
        Wait(0.2f);
        Assert.True(lightning == null);
    }
}
