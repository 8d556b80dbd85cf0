// The runner scene: camera rig, player, managers, generated world and its sequences, death wall, menus, tutorial prompts.
using Cinemachine;
using DigitalRubyShared;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.U2D;
using UnityEngine.UI;

public static class RunnerScene
{
    /// <summary>
    /// Builds the runner level in one pass; later blocks reuse earlier objects, such as the player
    /// body the death wall follows and the ads manager the death menu calls, so the blocks must
    /// keep this order.
    /// </summary>
    public static void Build()
    {
        var cam = Make.Obj("MainCamera");
        cam.tag = "MainCamera";
        // The virtual camera further down copies this position, starting at x 5 and z -10.
        cam.transform.position = new Vector3(5, 0, -10);
        cam.AddComponent<Camera>();
        var fade = cam.AddComponent<ShaderSlider>();
        cam.AddComponent<MobileOptimization>();
        var colors = cam.AddComponent<ColorComposition>();
        var manager = Make.UnlockManager();
        var hud = Make.Obj("HUD").transform;

        var p = Make.Obj("Player");
        p.tag = "Player";
        p.layer = 8;
        var body = p.AddComponent<Rigidbody2D>();
        p.AddComponent<CapsuleCollider2D>();
        p.AddComponent<PlatformerCharacter2D>().m_MaxSpeed = 15;
        p.AddComponent<PlatformerControls>().orbs = Make.Objs("Orb", p.transform, 3);
        var mobile = p.AddComponent<MobileRunnerControls>();
        mobile.speedIncrementPerSecond = 0.5f;
        // canShoot and canTeleport start false; the shoot and teleport prompts lend them through
        // the helper's temporary unlocks.
        mobile.canShoot = mobile.canTeleport = false;
        var helper = p.AddComponent<UnlockHelper>();
        p.AddComponent<EnableRunnerAbilities>();
        var killable = p.AddComponent<Killable>();
        p.AddComponent<PlayerInventory>();
        var bar = p.AddComponent<Bar>();
        bar.startRange = 1;
        bar.endRange = 0;
        bar.startValue = 100;
        bar.filling = Add<Image>("PlayerHpFill", hud);
        bar.barNumberText = Make.Text("PlayerHpText", hud);
        p.AddComponent<HP>();
        // Tap gestures named jump, shoot and teleport; the gesture command ends one by this name.
        Gesture("jump", mobile.OnJumpGesture);
        Gesture("shoot", mobile.OnShootGesture);
        Gesture("teleport", mobile.OnTeleportGesture);

        var vcam = Make.Obj("VirtualCamera");
        vcam.transform.position = cam.transform.position;
        vcam.AddComponent<CinemachineVirtualCamera>().Follow = p.transform;
        vcam.AddComponent<CameraShake>().m_Range = 0.2f;
        var shaker = vcam.AddComponent<CinemachineImpulseSource>();

        var spells = Add<SpellCollection>("SpellCollection").transform;
        var spear = Host.CreatePrefab("LightSpear");
        spear.AddComponent<Rigidbody2D>();
        spear.AddComponent<CircleCollider2D>().isTrigger = true;
        // Child 0 is TeleportSpell with cooldown 2 and no projectile; children 1 to 3 share the
        // spear prefab with cooldowns 1.3 - 0.3i, about 1.0, 0.7 and 0.4, the order
        // SpellCollection relies on.
        for (int i = 0; i < 4; i++)
        {
            var spell = Add<Spell>(i == 0 ? "TeleportSpell" : "LightSpear" + i, spells);
            spell.cooldown = i == 0 ? 2 : 1.3f - 0.3f * i;
            spell.projectile = i == 0 ? null : spear;
        }
        var tp = Add<TeleportSpellHelper>("TeleportSpellHelper");
        tp.flashBefore = Add<SpriteRenderer>("FlashBefore");
        tp.flashAfter = Add<SpriteRenderer>("FlashAfter");
        // (1 << 10) | (1 << 11) is 3072, layers 10 and 11; layer 10 is the one the sequence
        // monsters get.
        tp.dashThroughLayers = (1 << 10) | (1 << 11);
        // GetComponentInChildren returns the first Spell under the collection, TeleportSpell, so
        // this icon shows the teleport cooldown.
        Add<Image>("TeleportCooldown", hud).gameObject.AddComponent<SpellUILinkCooldown>().spellOnIcon = spells.GetComponentInChildren<Spell>();

        var sequences = Add<SequenceManager>("SequenceManager");
        // One reward per level; levels 3 and 4 both unlock firstSpell.
        Unlockable[] rewards = { manager.doubleJump, manager.teleport, manager.firstSpell, manager.firstSpell };
        sequences.RunnerLevelUnlocksSequence = new RunnerSequence[4];
        for (int l = 1; l <= 4; l++)
        {
            // Each level gets an A sequence 20 long and a B sequence 25 long, named like Level1A
            // and Level1B.
            sequences.levels.Add(new SequenceManager.EndlessLevel { sequences = { Sequence("Level" + l + "A", 20), Sequence("Level" + l + "B", 25) } });
            // the closing sequence: its gate gives the reward
            var unlock = sequences.RunnerLevelUnlocksSequence[l - 1] = Host.CreatePrefab("Level" + l + "Unlock").AddComponent<RunnerSequence>();
            unlock.sequenceDistance = 10;
            unlock.unlockedReward = rewards[l - 1];
            // unlock is declared inside the loop, so each zone's lambda keeps its own level's
            // sequence and reads its reward when the player enters.
            Zone(Make.Obj("Unlock" + l, unlock.transform), () => helper.UnlockUnlockable(unlock.unlockedReward));
        }

        var world = Add<WorldCompositor>("WorldCompositor");
        world.firstGeneratedChunkX = 30;
        world.levelLengths = new[] { 60f, 90f, 120f }; // the last level goes on with the last length
        var shape = new SpriteShape { name = "GroundShape" };
        shape.angleRanges.Add(new AngleRange { sprites = { new Sprite(), new Sprite() } });
        var ground = Make.Obj("Ground");
        ground.layer = 9;
        ground.transform.position = new Vector3(0, -5, 0);
        world.groundCollider = ground.AddComponent<PolygonCollider2D>();
        var main = world.mainController = ground.AddComponent<SpriteShapeController>();
        main.spriteShape = shape;
        // With i % 4 == 0 true only for i 0 and 4, the points are (-40, -20), (-40, 0), (30, 0),
        // (100, 0), (100, -20): a flat top from -40 to 100 with both ends dropping to -20,
        // relative to the ground at y -5.
        float[] xs = { -40, -40, 30, 100, 100 };
        for (int i = 0; i < 5; i++)
        {
            main.spline.InsertPointAt(i, new Vector3(xs[i], i % 4 == 0 ? -20 : 0));
        }
        // Baked after all five points are in, so the collider follows the finished spline.
        main.BakeCollider();
        world.parallax = Add<PersParallax>("Parallax");
        var back = Make.Obj("Background", world.parallax.transform);
        back.AddComponent<SpriteShapeController>().spriteShape = shape;
        // The background shares the shape asset and copies the main controller.
        back.AddComponent<CopyOtherSpriteShape>().shapeToCopy = main;
        var backRenderer = back.AddComponent<SpriteRenderer>();
        backRenderer.sharedMaterial = new Material { name = "BackgroundMaterial" };
        world.parallax.backgrounds = new[] { back.transform };
        // A child of the player 30 units ahead along x, so it moves with the player.
        world.spawnerTransform = Make.Obj("Spawner", p.transform).transform;
        world.spawnerTransform.localPosition = new Vector3(30, 0, 0);
        var slider = Make.Obj("LevelSlider", hud);
        world.levelFiller = slider.AddComponent<TransitionSlider>();
        world.levelFiller.slider = slider.AddComponent<Slider>();
        world.levelFiller.imageFill = Add<Image>("LevelFill", slider.transform);
        world.levelText = Make.Text("LevelText", hud);
        world.goalImage = Add<Image>("GoalImage", hud);

        colors.renderers.Add(backRenderer);
        colors.flatGradient.colorKeys = new[] { new GradientColorKey(Color.yellow, 0), new GradientColorKey(Color.magenta, 1) };
        colors.lineGradient.colorKeys = new[] { new GradientColorKey(Color.black, 0), new GradientColorKey(Color.blue, 1) };
        colors.monsterMaterial = new Material { name = "MonsterMaterial" };
        colors.monsterColor = Color.red;
        colors.objectMaterials.Add(new Material { name = "ObjectMaterial" });
        colors.objectColor = Color.green;

        Add<HeartManager>("HeartManager").dailyLifeMenu = Make.Obj("DailyLifeMenu", hud, false);
        Add<CoinBankHelper>("CoinBankHelper");
        var ads = Add<TapdaqManager>("TapdaqManager");
        // Created here so the listener added to it further down has an event to join.
        ads.RewardVideoEndedSuccess = new UnityEvent();
        Make.Button("ConsentYes", hud, () => ads.SetUserConsentStuff(true, true, false));

        var wall = Make.Obj("DeathWall");
        wall.transform.position = new Vector3(-5.5f, 0, 0);
        wall.AddComponent<Rigidbody2D>();
        wall.AddComponent<BoxCollider2D>().isTrigger = true;
        wall.AddComponent<AudioSource>();
        var follower = wall.AddComponent<DeathWallFollower>();
        follower.player = body;
        follower.shaker = shaker;

        var intro = Add<IntroScreen>("Intro", hud);
        intro.deathwall = wall;
        intro.animation = fade;
        intro.gameObject.AddComponent<Button>().onClick.AddListener(intro.OnScreenTapped);

        var death = Make.Obj("DeathMenu", hud, false);
        var menu = death.AddComponent<MenuScreen>();
        menu.meters = Make.Text("Meters", death.transform);
        var step1 = (menu.step1Buttons = Make.Obj("Step1Buttons", death.transform)).transform;
        menu.step2Buttons = Make.Obj("Step2Buttons", death.transform);
        Make.Button("NextButton", step1, menu.GoToStep2);
        menu.doubleCoinsAdButton = Make.Button("DoubleCoinsAd", step1, () => ads.TryShowRewardVideo());
        menu.doubleCoinsForeverButton = Make.Button("DoubleCoinsForever", step1, menu.DoubleCoins);
        menu.bonusCoinsRoot = Make.Obj("BonusCoins", death.transform, false);
        menu.fsm = death.AddComponent<PlayMakerFSM>();
        ads.RewardVideoEndedSuccess.AddListener(menu.ReceiveBonusCoins);
        // The three OnDeath listeners run in the order added: show the death menu, run the ad
        // check, then disable the wall.
        killable.OnDeath.AddListener(() => death.SetActive(true));
        killable.OnDeath.AddListener(ads.OnDeathShowAdIfNeeded);
        killable.OnDeath.AddListener(() => wall.SetActive(false));

        // a zone readies each prompt (and lends its ability); its action then shows its effect
        var first = Prompt("JumpPrompt", null);
        // The chained assignment sets both OnJump and requireFirstTimeStarted to true.
        first.OnJump = first.requireFirstTimeStarted = true;
        // The jump prompt lends nothing; the others pass the helper's temporary unlock for their
        // ability.
        var second = Prompt("DoubleJumpPrompt", helper.TempUnlockDoubleJump);
        second.doubleJump = second.requireFirstTimeStarted = true;
        Prompt("ShootPrompt", helper.TempUnlockShooting).OnShoot1 = true;
        Prompt("TeleportPrompt", helper.TempUnlockTeleport).OnTeleport = true;

        RunnerPickups.Build(p);
    }

    static void Gesture(string name, GestureRecognizerStateUpdatedDelegate handler)
    {
        var gesture = new TapGestureRecognizer { Name = name };
        gesture.StateUpdated += handler;
        // Each recognizer is registered on the shared FingersScript.Instance, the same one the
        // gesture command addresses.
        FingersScript.Instance.AddGesture(gesture);
    }

    static T Add<T>(string name, Transform parent = null) where T : Component => Make.Obj(name, parent).AddComponent<T>();

    static void Zone(GameObject go, UnityAction enter)
    {
        var zone = Make.Zone(go);
        // Every zone built here fires once, and only for objects tagged Player.
        zone.checkforTag = zone.triggerOnce = true;
        zone.tagName = "Player";
        zone.enter.AddListener(enter);
    }

    // obstacles by local position: a spike, a monster, a coin
    static RunnerSequence Sequence(string name, float distance)
    {
        var root = Host.CreatePrefab(name).transform;
        // Local x positions for a sequence 20 long: spike 5, monster 10, coin 17; for one 25 long:
        // spike 5, monster 12.5, coin 22.
        Obstacle("SeqSpike", root, 5, 0.5f).AddComponent<DamageAndKnockbackOnTouch>();
        var monster = Obstacle("SeqMonster", root, distance / 2, 1);
        monster.layer = 10;
        // The monster is its own body, on layer 10, so it falls inside the teleport helper's
        // dashThroughLayers mask.
        monster.AddComponent<MonsterMind>().body = monster;
        monster.AddComponent<Killable>();
        monster.AddComponent<SpriteRenderer>();
        var coin = Obstacle("SeqCoin", root, distance - 3, 2);
        // The coin's collider becomes a trigger, so touching it reports an overlap instead of a
        // physical contact; it is worth 5, shown by its text.
        coin.GetComponent<BoxCollider2D>().isTrigger = true;
        coin.AddComponent<Coins>().sum = 5;
        Make.Text("SeqCoinText", coin.transform, "5");
        var sequence = root.gameObject.AddComponent<RunnerSequence>();
        sequence.sequenceDistance = distance;
        return sequence;
    }

    static GameObject Obstacle(string name, Transform sequence, float x, float y)
    {
        var go = Make.Obj(name, sequence);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    static InvokeOnEventMobile Prompt(string name, UnityAction lend)
    {
        var prompt = Add<InvokeOnEventMobile>(name);
        // The effect starts inactive and is shown when the prompt's EventToTrigger fires.
        var effect = Make.Obj(name + "Effect", prompt.transform, false);
        prompt.EventToTrigger.AddListener(() => effect.SetActive(true));
        // Casting ReadyUp to UnityAction lets + combine the two delegates: ReadyUp runs first,
        // then lend, and with lend null the result is ReadyUp alone.
        Zone(prompt.gameObject, (UnityAction)prompt.ReadyUp + lend);
        return prompt;
    }
}
