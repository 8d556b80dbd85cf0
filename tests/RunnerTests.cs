// Runner scene tests (J4 to J10, J19's runner part) on typed commands.
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class RunnerTests
{
    /// <summary>
    /// Set by Run or directly by a test. xUnit makes a new instance for each test, so the field is
    /// never shared between tests.
    /// </summary>
    Play play;

    // a run past the intro's tap
    void Run(string prefs = null)
    {
        play = new Play("runner", prefs);
        play.Do("frames 1", "click Intro", "frames 1");
    }

    /// <summary>
    /// The cast unboxes, so it throws if the member does not hold a float.
    /// </summary>
    float F(string obj, string comp, string member) => (float)play.Get(obj, comp, member);

    object Runner(string member) => play.Get("Player", "PlatformerCharacter2D", member);

    Vector3 Pos(string obj) => (Vector3)play.Get(obj, "Transform", "position");

    float Speed() => (float)Runner("m_MaxSpeed");

    float WallSpeed() => ((Vector2)play.Get("DeathWall", "Rigidbody2D", "velocity")).x;

    /// <summary>
    /// Distance from the death wall's right edge to the player; it is negative once the wall
    /// overlaps the player.
    /// </summary>
    float Gap() => Pos("Player").x - ((Bounds)play.Get("DeathWall", "BoxCollider2D", "bounds")).max.x;

    [Fact]
    public void FirstRunWaitsForTheTapSecondSkipsIt()
    {
        // Static fields keep their value between tests in one process, so the flag is reset to
        // force the first-start path.
        typeof(IntroScreen).GetField("isFirstStart", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        play = new Play("runner");
        play.Do("frames 10");
        // Before the tap there is no death wall, the runner controls are off, the speed is 0 and
        // the shader slider is 1.
        Assert.False(play.Active("DeathWall") || (bool)play.Get("Player", "MobileRunnerControls", "enabled"));
        Assert.Equal(0f, Speed());
        Assert.Equal(1f, F("MainCamera", "ShaderSlider", "sliderShader"));
        string log = play.Do("click Intro", "frames 60");
        // GameStart and the FirstInteraction analytics event must be printed on consecutive lines.
        Assert.Contains("GameStart\nAnalytics: FirstInteraction", log);
        Assert.True(play.Active("DeathWall") && !play.Active("Intro") && Pos("Player").x > 0 && Speed() > 15);
        Assert.Equal(0f, F("MainCamera", "ShaderSlider", "sliderShader"));
        // Reloading in the same process skips the intro, and FirstInteraction is not sent again.
        log = play.Do("load runner", "frames 10");
        Assert.Contains("Analytics: GameStart", log);
        Assert.DoesNotContain("FirstInteraction", log);
        Assert.True(play.Active("DeathWall") && !play.Active("Intro") && Pos("Player").x > 0);
    }

    [Fact]
    public void RunnerSpeedsUpEachSecond()
    {
        Run();
        float v0 = Speed(), d0 = (float)Runner("distanceFromStart");
        // 100 frames at 0.02 s is 2 s, so the speed gains two increments. With steady acceleration
        // the distance is the mean speed times 2 s, which is v0 + v1.
        play.Do("frames 100");
        float v1 = Speed();
        Assert.Equal(v0 + 2 * F("Player", "MobileRunnerControls", "speedIncrementPerSecond"), v1, 3);
        Assert.Equal(v0 + v1, (float)Runner("distanceFromStart") - d0, 1);
    }

    [Fact]
    public void BoughtTiersApplyAbilitiesWaitForChargesAndCooldowns()
    {
        play = new Play("runner");
        foreach (string id in new[] { "doubleJump", "firstSpell", "teleport" })
        {
            // The tiers are written into the first play's prefs file, and Run then reloads the
            // scene with that file.
            SaveData.SetString(SaveData.Key.AbilityTier, "2", id);
        }
        Run(play.Prefs);
        // Four jump gestures use only the 3 charges that tier 2 gives.
        play.Do("call Player TempUnlockDoubleJump", "gesture jump", "gesture jump", "gesture jump", "gesture jump");
        Assert.Equal(3, Runner("numberOfJumpCharges"));
        Assert.Equal(3, Runner("jumpsUsed"));
        // Shots 10 frames apart: the first spear is fully cooled down. The second is at 0.2 s out
        // of a 0.7 s cooldown, about 0.29.
        play.Do("gesture shoot", "frames 10", "gesture shoot");
        Assert.Equal(1f, F("LightSpear1", "Spell", "inverseLinearTimeCooldown"));
        Assert.Equal(0.2f / 0.7f, F("LightSpear2", "Spell", "inverseLinearTimeCooldown"), 2);
        Assert.Equal(new Vector2(20, 0), play.Get("LightSpear(Clone)", "Rigidbody2D", "velocity"));
        float x0 = Pos("Player").x;
        play.Do("gesture teleport", "frames 12");
        Assert.Equal(1f, F("FlashAfter", "SpriteRenderer", "material.color.a"));
        // Over 24 frames (0.48 s) the player gains 0.48 × speed from running plus one 10-unit
        // teleport; the second gesture falls inside the cooldown.
        play.Do("gesture teleport", "frames 12");
        Assert.Equal(10f, Pos("Player").x - x0 - 0.48f * Speed(), 0);
        // tier 2: 50% haste on a 2 s cooldown
        Assert.Equal(0.48f / (2 / 1.5f), F("TeleportCooldown", "Image", "fillAmount"), 2);
        // 24 + 45 = 69 frames is 1.38 s, past the 1.33 s cooldown, so the fill is full.
        play.Do("frames 45");
        Assert.Equal(1f, F("TeleportCooldown", "Image", "fillAmount"));
    }

    [Fact]
    public void PromptsFireOnTheirActionOnceReadiedWhileLocked()
    {
        Run();
        // Shooting without having touched the prompt leaves its effect off.
        play.Do("call Player TempUnlockShooting", "gesture shoot", "frames 60");
        Assert.False(play.Active("ShootPromptEffect"));
        play.Do("touch ShootPrompt Player", "gesture shoot", "touch JumpPrompt Player", "touch DoubleJumpPrompt Player", "gesture jump");
        play.Do("touch TeleportPrompt Player", "gesture teleport", "touch Unlock1(Clone) Player");
        Assert.All(new[] { "Jump", "DoubleJump", "Shoot", "Teleport" }, p => Assert.True(play.Active(p + "PromptEffect")));
        Assert.Equal(2, Runner("numberOfJumpCharges"));
        // After the reload, the jump prompts are gone while the shoot and teleport prompts are
        // still shown.
        play = new Play("runner", play.Prefs);
        play.Do("frames 1");
        Assert.False(play.Active("JumpPrompt") || play.Active("DoubleJumpPrompt"));
        Assert.True(play.Active("ShootPrompt") && play.Active("TeleportPrompt"));
    }

    [Fact]
    public void SequencesSitOnTheGroundAndLevelsAdvance()
    {
        Run();
        float top = ((Bounds)play.Get("Ground", "PolygonCollider2D", "bounds")).max.y;
        Vector3 spike = Pos("SeqSpike(Clone)"), monster = Pos("SeqMonster(Clone)");
        // The first spike sits 5 units right of the first generated chunk and 0.5 units above the
        // ground's top.
        Assert.Equal(new Vector3(F("WorldCompositor", "WorldCompositor", "firstGeneratedChunkX") + 5, top + 0.5f), spike);
        Assert.True(spike.x < monster.x && monster.x < Pos("SeqCoin(Clone)").x);
        // Unlock1 completes level 1. Within 300 frames the new record 2 is logged and saved.
        Assert.Contains("LevelComplete 1", play.Do("touch Unlock1(Clone) Player"));
        Assert.Contains("New level record: 2", play.Do("frames 300"));
        Assert.Equal("2", SaveData.GetString(SaveData.Key.LevelReached));
        Assert.Equal("Teleport", play.Text("LevelText"));
        Assert.InRange(F("LevelSlider", "Slider", "value"), 0.01f, 0.99f);
        var ground = (Vector2[])play.Get("Ground", "PolygonCollider2D", "points");
        // The ground is generated beyond the spawner, and a new spike appears farther along.
        Assert.True(ground[ground.Length - 1].x > Pos("Spawner").x);
        Assert.True(Pos("SeqSpike(Clone)").x > spike.x);

        // the last level runs on with the last level length
        play = new Play("runner");
        // Saved level 4 is the last level; the scene keeps spawning with that level's length.
        SaveData.SetString(SaveData.Key.LevelReached, "4");
        Run(play.Prefs);
        Assert.Equal(4, play.Get("SequenceManager", "SequenceManager", "currentSequenceLevel"));
        Assert.Contains("Spawned end-of-level object, sequence level 4", play.Do("frames 300"));
    }

    [Fact]
    public void DeathWallKeepsPaceAndItsTouchKills()
    {
        Run();
        float gap = Gap(), speed = Speed();
        play.Do("frames 1");
        // Near the player the wall slows down. For example, gap 5 and speed 20 give 20 × Lerp(0.1,
        // 1, 0.5) = 11. The impulse x is 1 - 5/6 ≈ 0.17.
        Assert.Equal(speed * Mathf.Lerp(0.1f, 1, gap / 10), WallSpeed(), 1);
        Assert.Equal(1 - gap / 6, ((Vector3)play.Get("VirtualCamera", "CinemachineImpulseSource", "lastImpulseVelocity")).x, 2);
        // The teleport opens the gap past 10, where the wall speeds up instead. For example, gap
        // 12 and speed 20 give 20 × (1 + 2 × 0.5) = 40.
        play.Do("call Player TempUnlockTeleport", "gesture teleport", "frames 12");
        gap = Gap();
        speed = Speed();
        play.Do("frames 1");
        Assert.Equal(speed * (1 + (gap - 10) * 0.5f), WallSpeed(), 0);
        // Touching the wall removes the player and opens the death menu.
        play.Do("touch DeathWall Player", "frames 1");
        Assert.True(play.Active("DeathMenu") && Host.Find("Player") == null);
    }

    [Fact]
    public void DeathScreenBanksOnceAdBonusOnceAdEverySecondDeath()
    {
        Run();
        play.Do("call Player AddMoney 7", "frames 20");
        // The death menu shows the distance rounded to whole metres.
        string metres = ((float)Runner("distanceFromStart")).ToString("0");
        play.Do("touch DeathWall Player", "frames 5");
        Assert.Equal(metres, play.Text("Meters"));
        Assert.Equal(7, CoinBank.amountOfCurrency);
        Assert.True(play.Active("DoubleCoinsAd") && play.Active("DoubleCoinsForever") && !play.Active("BonusCoins"));
        // Two clicks on the ad plus consent double the 7 coins only once, to 14. Afterwards the ad
        // buttons give way to BonusCoins.
        play.Do("click DoubleCoinsAd", "frames 15", "click DoubleCoinsAd", "frames 15", "click ConsentYes");
        Assert.Equal(14, CoinBank.amountOfCurrency);
        Assert.True(!play.Active("DoubleCoinsAd") && !play.Active("DoubleCoinsForever") && play.Active("BonusCoins"));
        Assert.Contains("SetConsentGiven True", Tapdaq.AdManager.Calls);
        float y = Pos("Step2Buttons").y;
        // The second step's buttons rise 800 units within 55 frames.
        play.Do("click NextButton", "frames 55");
        Assert.Equal(y + 800, Pos("Step2Buttons").y, 2);
        // the reward ad reset the count: an ad on the second death after it
        play.Do("load runner", "frames 1", "touch DeathWall Player");
        Assert.Equal(1, TapdaqManager.runCountSinceLastAd);
        var product = CodelessIAPStoreListener.Instance.StoreController.products.WithID("doublecoins");
        // The receipt marks double coins as bought for the next death only. It is cleared again,
        // because the IAP listener instance outlives this play.
        product.GiveReceiptForTest("receipt");
        play.Do("load runner", "frames 1", "touch DeathWall Player");
        product.GiveReceiptForTest(null);
        Assert.Equal(0, TapdaqManager.runCountSinceLastAd);
        Assert.False(play.Active("DoubleCoinsAd") || play.Active("DoubleCoinsForever"));
        Assert.Equal("hasboughtdoublecoins", play.Get("DeathMenu", "PlayMakerFSM", "lastEvent"));
    }

    [Fact]
    public void CameraFollowsAndShakesColoursAndFrameRateSet()
    {
        // Cleared first so that the final check proves the scene sets 60.
        Application.targetFrameRate = -1;
        Run();
        // The offset is taken before the frames so the check below can show the rig keeps it.
        float offset = Pos("VirtualCamera").x - Pos("Player").x;
        play.Do("frames 5");
        Vector3 cam = Pos("MainCamera"), rig = Pos("VirtualCamera");
        float range = F("VirtualCamera", "CameraShake", "m_Range");
        Assert.Equal(Pos("Player").x + offset, rig.x, 3);
        // The main camera is shaken within m_Range of the rig on each axis, but never sits exactly
        // on it.
        Assert.True(Mathf.Abs(cam.x - rig.x) <= range && Mathf.Abs(cam.y - rig.y) <= range && cam != rig);
        var c = Host.Find("MainCamera").GetComponent<ColorComposition>();
        // Each gradient or colour must be applied to its target: background, first renderer,
        // monster material and first object material.
        Assert.Equal((c.lineGradient.Evaluate(1), c.flatGradient.Evaluate(0), c.monsterColor, c.objectColor),
            (Camera.main.backgroundColor, c.renderers[0].sharedMaterial.color, c.monsterMaterial.color, c.objectMaterials[0].color));
        Assert.Equal(60, Application.targetFrameRate);
    }
}
