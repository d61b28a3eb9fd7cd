using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene "MAIN" in code, as its scene file would hold it, and the level without the menu.
/// Art is blank: objects with empty SpriteRenderers. Prefabs live under one inactive root.
/// </summary>
public static class MainScene
{
    public const float LIMIT_UP = 8;
    public const float LIMIT_DOWN = -8;
    const float PLATFORM_X = 2.5f;
    /// <summary>A jump of the scene's players climbs one step, so the top one reaches LIMIT_UP.</summary>
    public static readonly float[] PLATFORM_Y = { -6, -3.5f, -1, 1.5f, 4, 6.5f };

    static readonly Color ICE = new Color(0.5f, 0.8f, 1, 1);
    static readonly Color[] HIT_COLORS = { new Color(1, 0, 0), new Color(0, 0, 1), new Color(0, 1, 0), new Color(1, 1, 0) };

    /// <summary>MAIN: the title screen, character select and the four scene players.</summary>
    public static void Build()
    {
        BuildLevel(true);
    }

    /// <summary>The level without the menu: CharLoaderDEBUG spawns four players and the countdown starts.</summary>
    public static void BuildDebug()
    {
        BuildLevel(false);
    }

    static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
    {
        return Obj(name, parent, x, y).AddComponent<T>();
    }

    static GameObject Sprite(string name, Transform parent, float x = 0, float y = 0)
    {
        return Add<SpriteRenderer>(name, parent, x, y).gameObject;
    }

    static void Box(Component c, float w, float h, float offsetY = 0, bool trigger = true, float offsetX = 0)
    {
        var box = c.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.offset = new Vector2(offsetX, offsetY);
        box.isTrigger = trigger;
    }

    /// <summary>A sprite that goes after its time.</summary>
    static GameObject Effect(string name, Transform parent, float time)
    {
        var go = Sprite(name, parent);
        go.AddComponent<DestroyAfterTime>().m_TimeMax = time;
        return go;
    }

    static void BuildLevel(bool menu)
    {
        var prefabs = Obj("Prefabs", null);
        prefabs.SetActive(false);
        Transform pf = prefabs.transform;

        GameObject hitFx = Effect("HitFX", pf, 0.3f);
        GameObject lightning = Effect("Lightning", pf, 0.5f);

        var icon = Add<FadeOutAndSlide>("BonusIcon", pf);
        icon.mLerpSpeed = 4;
        icon.mStillDuration = 0.3f;
        icon.mOffsetY = 2;

        var bonus = Add<CollectibleBONUS>("Bonus", pf);
        bonus.mEffect = icon.gameObject;
        bonus.gameObject.AddComponent<SpriteRenderer>();
        Box(bonus, 1, 1);

        var bomb = Add<IceBomb>("IceBomb", pf);
        bomb.mFreezeDuration = 2;
        bomb.GetComponent<CircleCollider2D>().isTrigger = true;
        bomb.GetComponent<CircleCollider2D>().radius = 0.4f;
        // Thrown with a single impulse: its mass sets how far it flies, about two players away.
        var bombBody = bomb.gameObject.AddComponent<Rigidbody2D>();
        bombBody.gravityScale = 3;
        bombBody.mass = 4;
        bomb.gameObject.AddComponent<SpriteRenderer>();
        bomb.gameObject.AddComponent<Blink>().m_Speed = 3;

        var rocket = Add<AtkRocketJump>("RocketJump", pf);
        rocket.m_HitFX = hitFx;
        rocket.m_HitFXPos = Obj("HitPos", rocket.transform, 0, 1);
        rocket.m_Effect = HitEffect.BUMP;
        rocket.m_Direction = new Vector3(1, 0.5f, 0);
        rocket.m_Power = 40;
        rocket.m_Duration = 0.3f;
        rocket.gameObject.AddComponent<SpriteRenderer>();
        rocket.gameObject.AddComponent<DestroyAfterTime>().m_TimeMax = 0.6f;
        Box(rocket, 1.4f, 2);

        var displays = new GameObject[4];
        var punches = new AtkPunch[4];
        for (int i = 0; i < 4; i++)
        {
            var display = Add<PlayerDisplay>("Display" + i, pf);
            var dir = Obj("DirScaler", display.transform);
            display.m_DirScaler = dir.transform;
            display.m_IdleDisplay = Sprite("Idle", dir.transform);
            display.m_RunDisplay = Sprite("Run", dir.transform);
            display.m_StartJumpDisplay = Sprite("StartJump", dir.transform);
            display.m_JumpDisplay = Sprite("Jump", dir.transform);
            display.m_FallDisplay = Sprite("Fall", dir.transform);
            display.m_RocketJumpSprite = rocket.gameObject;
            var blink = display.gameObject.AddComponent<BlinkAll>();
            blink.m_MaxA = 1;
            blink.m_MinA = 0.2f;
            blink.m_Speed = 8;
            displays[i] = display.gameObject;

            punches[i] = Add<AtkPunch>("Punch" + i, pf);
            punches[i].m_HitFX = hitFx;
            punches[i].m_HitFXPos = Obj("HitPos", punches[i].transform, -1.2f, 0).transform;
            punches[i].m_DelayAfterCast = 0.4f;
            punches[i].gameObject.AddComponent<SpriteRenderer>();
            punches[i].gameObject.AddComponent<DestroyAfterTime>().m_TimeMax = 0.2f;
            Box(punches[i], 1.2f, 0.7f, 0.15f, true, -0.8f);
        }

        var playerParts = new PlayerParts
        {
            mPunches = punches,
            mBomb = bomb.gameObject,
            mIceSprite = Sprite("IceSprite", pf),
            mStompFx = Effect("StompFX", pf, 0.3f)
        };
        GameObject playerPrefab = MakePlayer("PlayerPrefab", pf, 0, 0, playerParts);

        // Managers
        var game = Add<GameManager>("GameManager", null);
        game.mStartCount = 3;
        game.mGameDuration = 60;
        if (!menu)
            game.mState = GAME_STATE.RUN_COUNTING;

        var ui = Add<UIManager>("UIManager", null);
        ui.mTimerTextView = Add<Text>("Timer", ui.transform);
        ui.mCountTimerTextView = Add<Text>("Count", ui.transform);
        ui.endText = Add<Text>("EndText", ui.transform);
        ui.mCountStartScale = 3;
        ui.mCountEndScale = 1;
        ui.m_EndPlayersDisplay = Obj("EndPlayersDisplay", ui.transform);
        ui.m_EndPlayersDisplay.SetActive(false);
        ui.m_CharDisplay = new GameObject[4];
        // The game over shows the winners' characters.
        for (int i = 0; i < 4; i++)
        {
            ui.m_CharDisplay[i] = Sprite("EndChar" + i, ui.m_EndPlayersDisplay.transform);
            ui.m_CharDisplay[i].SetActive(false);
        }

        Transform charSelect = null;
        if (menu)
        {
            var menuManager = Add<ManagerMenu>("ManagerMenu", null);
            menuManager.m_IntroDisplay = Obj("Intro", menuManager.transform);
            menuManager.m_Fader = Sprite("Fader", menuManager.m_IntroDisplay.transform).GetComponent<SpriteRenderer>();
            menuManager.m_Fader.color = new Color(0, 0, 0, 1);
            menuManager.m_BlinkingText = Sprite("PressStart", menuManager.m_IntroDisplay.transform).GetComponent<SpriteRenderer>();
            var blink = menuManager.m_BlinkingText.gameObject.AddComponent<Blink>();
            blink.m_MaxA = 1;
            blink.m_MinA = 0.2f;
            blink.m_Speed = 2;
            menuManager.m_Logo = Sprite("Logo", menuManager.transform, 0, 5);
            menuManager.m_CharSelectDisplay = Obj("CharSelect", menuManager.transform);
            charSelect = menuManager.m_CharSelectDisplay.transform;
            menuManager.m_TextStartBegin = Sprite("StartPrompt", charSelect, 0, -5);
            menuManager.m_TextStartBegin.SetActive(false);

            Add<CharLoader>("CharLoader", null);
        }
        Add<ManagerPlayerDisplay>("ManagerPlayerDisplay", null).m_PlayerDisplay = displays;

        var score = Add<ManagerScore>("ManagerScore", null);
        score.mScoreText = Add<TextMesh>("Score", score.transform);
        score.mLimitUp = Obj("LimitUp", score.transform, 0, LIMIT_UP).transform;
        score.mLimitDown = Obj("LimitDown", score.transform, 0, LIMIT_DOWN).transform;
        Add<PlayerStore>("PlayerStore", null);

        var sound = Add<SoundManager>("SoundManager", null);
        Transform st = sound.transform;
        sound.mPlusUnAC = Add<AudioSource>("PlusUn", st);
        sound.mDashAC = Add<AudioSource>("Dash", st);
        sound.mFreezeAC = Add<AudioSource>("Freeze", st);
        sound.mFreezeOutAC = Add<AudioSource>("FreezeOut", st);
        sound.mInviAC = Add<AudioSource>("Invisibility", st);
        sound.mPunchAC = Add<AudioSource>("Punch", st);
        sound.mPowerUpAC = Add<AudioSource>("PowerUp", st);
        sound.mBoltAC = Add<AudioSource>("Bolt", st);
        sound.mMoinsUn = Add<AudioSource>("MoinsUn", st);
        sound.mHyperJumpAc = Add<AudioSource>("HyperJump", st);
        sound.mFirstStartAC = Add<AudioSource>("FirstStart", st);
        sound.mMenuDenyAC = Add<AudioSource>("MenuDeny", st);
        sound.mMenuMoveAC = Add<AudioSource>("MenuMove", st);
        sound.mMenuValidateAC = Add<AudioSource>("MenuValidate", st);
        sound.mMainMusic = Add<AudioSource>("MainMusic", st);

        var bonusManager = Add<BonusManager>("BonusManager", null);
        var types = (BonusType[])System.Enum.GetValues(typeof(BonusType));
        bonusManager.mSpriteBonus = new BonusSprite[types.Length];
        for (int i = 0; i < types.Length; i++)
            bonusManager.mSpriteBonus[i] = new BonusSprite { bonus = types[i], sprite = new Sprite { name = types[i].ToString() } };

        var spawner = Add<BonusSpawner>("BonusSpawner", null);
        spawner.mBonus = new[] { bonus.gameObject };
        float[,] spawnAt = { { -5, -7.2f }, { 5, -7.2f }, { 0, -4.5f }, { -2.5f, 0 }, { 2.5f, 2.5f } };
        spawner.mSpawnPoints = new SpawnPoint[spawnAt.GetLength(0)];
        for (int i = 0; i < spawner.mSpawnPoints.Length; i++)
            spawner.mSpawnPoints[i] = Add<SpawnPoint>("SpawnPoint" + i, spawner.transform, spawnAt[i, 0], spawnAt[i, 1]);

        var platforms = Add<PlatformManager>("PlatformManager", null);
        platforms.mDelayBetweenChange = 15;
        platforms.mConfigurations = new[] { new TransformPool(), new TransformPool() };
        platforms.mPlatforms = new Plateform[PLATFORM_Y.Length];
        for (int c = 0; c < 2; c++)
        {
            platforms.mConfigurations[c].mTransform = new Transform[PLATFORM_Y.Length];
            for (int i = 0; i < PLATFORM_Y.Length; i++)
            {
                // Configuration 0 alternates left and right from the bottom, configuration 1 mirrors it.
                float x = (i % 2 == c ? -PLATFORM_X : PLATFORM_X);
                platforms.mConfigurations[c].mTransform[i] = Obj("Slot" + c + "_" + i, platforms.transform, x, PLATFORM_Y[i]).transform;
            }
        }
        for (int i = 0; i < PLATFORM_Y.Length; i++)
            platforms.mPlatforms[i] = MakePlatform("Platform" + i, platforms.mConfigurations[0].mTransform[i].position);

        // Low enough that a player teleported to the bottom lands on it, high enough that one standing on
        // it stays above the limit.
        var floor = Sprite("Floor", null, 0, LIMIT_DOWN - 0.25f);
        floor.tag = "plateform";
        floor.layer = LayerMask.NameToLayer("ground");
        Box(floor.transform, 14, 0.2f, 0, false);

        Add<PrefabHelper>("PrefabHelper", null).m_PrefabLightning = lightning;
        Add<Exit>("Exit", null);

        var debug = Obj("CHAR_LOADER_DEBUG", null);
        debug.AddComponent<CharLoaderDEBUG>().m_PrefabPlayer = playerPrefab;
        debug.AddComponent<ManagerPlayerDisplay>().m_PlayerDisplay = displays;

        if (menu)
        {
            for (int i = 0; i < 4; i++)
            {
                var selector = Add<PlayerSelector>("Selector" + (i + 1), charSelect, -6 + 4 * i, -3);
                selector.m_ID = i + 1;
                selector.m_Display = Sprite("Cursor", selector.transform);
                selector.m_Display.SetActive(false);
            }
            for (int i = 0; i < 4; i++)
            {
                var locator = Add<SelectorLocator>("Locator" + i, charSelect, -6 + 4 * i, 0);
                locator.m_CharID = i;
                locator.m_ListSelectionID = i;
                locator.m_AssociatedHider = Sprite("Hider", locator.transform).GetComponent<SpriteRenderer>();
            }
            for (int i = 0; i < 4; i++)
                MakePlayer("Player" + i, null, i, -3 + 2 * i, playerParts);
        }

        Add<BackgroundScroll>("Background", null).gameObject.AddComponent<SpriteRenderer>();
        Add<TorcheLight>("Torch", null, 6, 0);

        var cage = Add<Cage>("Cage", null, -6, -7.2f);
        cage.m_CageDoorExt = Sprite("DoorExt", cage.transform).transform;
        cage.m_CageDoorInt = Sprite("DoorInt", cage.transform);
        Box(cage, 2, 2);

        // Over the right end of the lowest platform once the round's first shuffle has put it there.
        var ice = Add<IceCollectible>("IceArea", null, 4, PLATFORM_Y[0] + 0.4f);
        ice.mFreezeDuration = 3;
        ice.mLifeDuration = 12;
        ice.GetComponent<CircleCollider2D>().isTrigger = true;
        ice.GetComponent<CircleCollider2D>().radius = 1.2f;
        ice.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;

        var zone = Add<ScoreModifier>("ScoreZone", null, 6.5f, 5);
        zone.mTeleportPos = Obj("ScoreZoneExit", null, 3.5f, -7.2f).transform;
        Box(zone, 1.5f, 1.5f);
    }

    class PlayerParts
    {
        public AtkPunch[] mPunches;
        public GameObject mBomb;
        public GameObject mIceSprite;
        public GameObject mStompFx;
    }

    /// <summary>
    /// A player with every child and field that its scripts read. StatusModifier comes after Player,
    /// since its Start gathers the sprites of the display that Player.Start creates.
    /// </summary>
    static GameObject MakePlayer(string name, Transform parent, int charId, float x, PlayerParts parts)
    {
        var go = Obj(name, parent, x, -7.2f);
        go.tag = "Player";
        // Its bottom stays clear of the collider it stands on, which the ground check puts 0.64 under its centre.
        Box(go.transform, 1, 1, 0, false);
        var player = go.AddComponent<Player>();
        go.GetComponent<Rigidbody2D>().gravityScale = 0;
        var atk = go.AddComponent<PlayerAtkManager>();
        var status = go.AddComponent<StatusModifier>();

        player.m_NewMenuCharId = charId;
        player.m_StunDuration = 1;
        player.m_HitColor = HIT_COLORS;
        var move = player.mMovmentController;
        move.Velocity = 8;
        move.Damping = 0.3f;
        move.mMaxYSpeed = 15;
        move.mGravity = 35;
        move.mStompMaxGravity = 20;
        move.mStompGravity = 80;
        move.mJumpVelodity = 14;
        move.mLongJumpDelta = 3;
        move.mCastLength = -0.3f;
        move.mCasters = new[] { Obj("CasterL", go.transform, -0.3f, -0.3f).transform, Obj("CasterR", go.transform, 0.3f, -0.3f).transform };
        player.mDash.mDampingStartAtPercent = 0.6f;
        player.mInvincibility.mDuration = 1.5f;
        player.mPlayerSpriteVisibility.mFadeOutSpeed = 5;
        player.m_AtkManager = atk;
        player.mStunedSprite = Sprite("StunSprite", go.transform, 0, 1);
        // The floor trigger stays above the platform the player stands on: the ground check ignores a
        // platform that it overlaps.
        Box(Obj("FloorTrigger", go.transform).transform, 0.8f, 1, 0.3f);
        var dust = Add<ParticleSystem>("particle_run", go.transform, 0, -0.6f);
        dust.gameObject.AddComponent<Renderer>();
        dust.gameObject.AddComponent<ParticleOverChar>();

        var stomp = Add<StompAttack>("StompAttack", go.transform);
        stomp.m_Owner = player;
        stomp.m_Effect = HitEffect.BUMP;
        stomp.m_Direction = new Vector3(0, -1, 0);
        stomp.m_Power = 20;
        stomp.m_Duration = 0.2f;
        stomp.m_StompParticles = parts.mStompFx;
        stomp.m_SelfEffect = stomp.gameObject.AddComponent<OffensiveBox>();
        stomp.m_SelfEffect.m_Owner = player;
        stomp.m_SelfEffect.m_Effect = HitEffect.SELF_BUMP;
        stomp.m_SelfEffect.m_Direction = new Vector3(0, 1, 0);
        stomp.m_SelfEffect.m_Power = 20;
        stomp.m_SelfEffect.m_Duration = 0.2f;
        Box(stomp, 0.8f, 0.3f, -0.05f);
        var target = Add<StompTarget>("StompTarget", go.transform);
        target.m_Owner = player;
        Box(target, 0.8f, 0.4f, 0.4f);

        atk.m_IceBombProjectile = parts.mBomb;
        atk.m_BasePunchs = parts.mPunches;
        atk.m_BombSpawnPoint = Obj("BombSpawn", go.transform, 0, 0.8f).transform;
        atk.mDashPower = 20;
        atk.mDashDuration = 0.3f;

        status.mIcedColor = ICE;
        status.m_Mult = 1;
        status.m_SpriteIce = parts.mIceSprite;
        return go;
    }

    /// <summary>A platform whose collider child is tagged "plateform", on layer "ground", and carries its StatusModifier.</summary>
    static Plateform MakePlatform(string name, Vector3 at)
    {
        var platform = Add<Plateform>(name, null, at.x, at.y);
        var col = Sprite("Collider", platform.transform);
        col.tag = "plateform";
        col.layer = LayerMask.NameToLayer("ground");
        Box(col.transform, 6, 0.2f, 0, false);
        var status = col.AddComponent<StatusModifier>();
        status.mIcedColor = ICE;
        status.m_Mult = 1;
        platform.m_Collider2D = col;
        platform.m_YExtremesUnderMid = new Vector2(-10, 0);
        platform.m_YExtremesColUnderMid = new Vector2(-0.2f, 0);
        platform.m_YExtremesOverMid = new Vector2(0, 10);
        platform.m_YExtremesColOverMid = new Vector2(0, 0.2f);
        platform.mLerpDuration = 2;
        platform.m_Particles = Add<ParticleSystem>("Sparks", platform.transform);
        Sprite("Gear", platform.transform, PLATFORM_X, -0.5f).AddComponent<Rotate>();
        return platform;
    }
}
