// The Monster Mash scenes: the workshop ("monsters": manager, builder, menu, upgrades, camera) and its quest ("WorldPuzzle 1").
using Cinemachine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class MonstersScene
{
    /// <summary>
    /// Builds the workshop: a manager wired to its two FSM children, money text and part catalogue,
    /// then the builder, menu, gamepad prompt, upgrades, mana pool and a camera rig built around
    /// one CameraTarget.
    /// </summary>
    public static void Build()
    {
        var ui = Make.Obj("MonstersUI").transform;
        var manager = Make.Obj("MM_Manager").AddComponent<MM_Manager>();
        manager.clearSaveOnStart = false;
        manager.rootPlaymaker = Make.Obj("RootFSM", manager.transform).AddComponent<PlayMakerFSM>();
        manager.transitionPlaymaker = Make.Obj("TransitionFSM", manager.transform).AddComponent<PlayMakerFSM>();
        manager.userContainer = Make.Obj("UserContainer").AddComponent<UserContainer>();
        manager.userContainer.txt = Make.Text("MoneyText", ui);
        manager.partCatalogue = Make.Obj("PartCatalogue").AddComponent<PartCatalogue>();
        // Three catalogue cases: id 1 with only its id set, id 2 costing 50, and id 3 costing 10
        // but disabled.
        manager.partCatalogue.entries.Add(new PartCatalogueEntry { id = 1 });
        manager.partCatalogue.entries.Add(new PartCatalogueEntry { id = 2, unlockCost = 50 });
        manager.partCatalogue.entries.Add(new PartCatalogueEntry { id = 3, unlockCost = 10, disabled = true });
        var helper = Make.Obj("MM_ManagerHelper").AddComponent<MM_ManagerHelper>();
        // A template quest; the PlayButton copies it into manager.activeQuest when clicked rather
        // than handing over this object.
        var quest = Make.Obj("Quest").AddComponent<MM_Quest>();
        quest.QuestName = "Monster Mash";
        quest.reward = 120;

        // One monster slot, holding the prefab built by Monster.
        Make.Obj("BuilderManager").AddComponent<BuilderManager>().monsterSlots.Add(Monster());
        var buy = Make.Obj("BuyMonster", ui).AddComponent<BuilderBuyButton>();
        // The click calls BuyMonster, which only invokes the static BuilderBuyButton.OnBuyMonster
        // action, so a click does nothing until something subscribes to it.
        buy.gameObject.AddComponent<Button>().onClick.AddListener(buy.BuyMonster);
        Make.Obj("TutorialBuildMonster", ui).AddComponent<TutorialBuildMonster>();

        var menu = Make.Obj("Menu").AddComponent<SelectionSystem>().transform;
        // The quest is copied first, the next scene is then taken from the template's scene field,
        // and the manager loads only after both; the lambda acts on these same manager, quest and
        // helper instances.
        MenuButton("PlayButton", menu).onClickEvent.AddListener(() =>
        {
            manager.activeQuest.CopyQuest(quest);
            helper.SetNextScene(quest.scene);
            manager.LoadAndRemove();
        });
        MenuButton("BuildButton", menu).onClickEvent.AddListener(() => helper.SetEvent("Build"));
        var quit = MenuButton("QuitButton", menu);
        // The ExitButton is added to the quit button's own object, and its Exit becomes the click
        // listener.
        quit.onClickEvent.AddListener(quit.gameObject.AddComponent<ExitButton>().Exit);

        var prompt = Make.Obj("GamepadPrompt", ui).AddComponent<InputButtonSprite>();
        prompt.xboxSprite = Make.Obj("XboxSprite", prompt.transform).AddComponent<SpriteRenderer>();
        prompt.playstationSprite = Make.Obj("PlaystationSprite", prompt.transform).AddComponent<SpriteRenderer>();
        // Each renderer gets a fresh Sprite, so neither prompt renderer is left with a null
        // sprite.
        prompt.xboxSprite.sprite = new Sprite();
        prompt.playstationSprite.sprite = new Sprite();

        // The inner call runs first, so UpgradeA is built with no requirement and UpgradeB is then
        // built requiring it.
        Upgrade("UpgradeB", ui, Upgrade("UpgradeA", ui, null));
        Make.Obj("ManaPool").AddComponent<ManaPool>().text = Make.Text("ManaText", ui);

        var target = Make.Obj("CameraTarget").transform;
        var camera = Make.Obj("MainCamera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        var cam = camera.AddComponent<Camera>();
        cam.orthographic = true;
        var vcam = Make.Obj("VirtualCamera").AddComponent<CinemachineVirtualCamera>();
        // The virtual camera's lens takes whatever orthographic size the new Camera has at this
        // point.
        vcam.m_Lens.OrthographicSize = cam.orthographicSize;
        vcam.Follow = target;
        var tap = vcam.gameObject.AddComponent<TapToPlace>();
        tap.lookAtTarget = target.gameObject;
        tap.ccamera = vcam;

        var follower = Make.Obj("Follower").AddComponent<FollowParent>();
        follower.parentTransform = target;
        follower.offset_initial = new Vector3(0, 2, 0);
        var icon = Make.Obj("LoadingIcon").AddComponent<InterpolatePosition>();
        icon.factor = 0.25f;
        icon.start = target;
        icon.middle = Make.Obj("PathMiddle").transform;
        icon.middle.position = new Vector3(2, 3, 0);
        icon.end = Make.Obj("PathEnd").transform;
        icon.end.position = new Vector3(4, 0, 0);
        var tracker = Make.Obj("Tracker");
        tracker.AddComponent<Rigidbody2D>().isKinematic = true;
        tracker.AddComponent<TargetJoint2D>();
        tracker.AddComponent<track2DTargetJointOnTarget>().objectToTrack = target.gameObject;
    }

    /// <summary>
    /// Builds the quest level: the mage, three enemies whose deaths feed a five-second timer, a
    /// boss with a minion prefab and an egg, two trigger zones and a portal.
    /// </summary>
    public static void BuildQuest()
    {
        var helper = Make.Obj("QuestHelper").AddComponent<MM_ManagerHelper>();
        var setup = Make.Obj("QuestSetup").AddComponent<MonsterQuestSetup>();
        setup.transform.position = new Vector3(0, 2, 0);
        var mage = Make.Obj("Mage");
        mage.tag = "Player";
        // Layer 8 and the tag Player set here are the tag the bonus zone further down checks for.
        mage.layer = 8;
        mage.transform.position = new Vector3(5, 0, 0);
        mage.AddComponent<BoxCollider2D>();

        var area = Make.Obj("DifficultyArea");
        area.transform.position = new Vector3(15, 0, 0);
        // A 10 by 10 box centred at x 15 spans x 10 to 20, so Enemy1 at 12 and Enemy2 at 18 start
        // inside it and Enemy3 at 40 does not; the mask 1 << 11 is 2048, layer 11, which Creature
        // gives every enemy.
        area.AddComponent<BoxCollider2D>().size = new Vector2(10, 10);
        area.AddComponent<DifficultyDynamicAdjuster>().layerMask = 1 << 11;
        var death = Make.Obj("DeathCondition").AddComponent<DeathCondition>();
        death.setup = setup;
        foreach (float x in new[] { 12f, 18f, 40f })
        {
            // The count is read before each Add, so the names run Enemy1, Enemy2, Enemy3.
            var enemy = Creature("Enemy" + (death.ThingsToDestroy.Count + 1), null);
            enemy.transform.position = new Vector3(x, 0, 0);
            // The Limb sits on the enemy's child body, not on the root.
            death.ThingsToDestroy.Add(enemy.GetComponentInChildren<Limb>());
        }
        death.OnDone.AddListener(() => helper.SetEvent("EnemiesDefeated"));
        var timer = Make.Obj("QuestTimer").AddComponent<TimerCondition>();
        timer.timeToComplete = 5;
        timer.TimeText = Make.Text("QuestTimeText", timer.transform);
        // The death condition belongs to the timer, whose OnDone and OnFail set the quest done as
        // true or false respectively.
        timer.conditions.Add(death);
        timer.OnDone.AddListener(() => helper.SetQuestDone(true));
        timer.OnFail.AddListener(() => helper.SetQuestDone(false));

        var boss = Make.Obj("Boss");
        boss.transform.position = new Vector3(30, 5, 0);
        boss.AddComponent<BoxCollider2D>().size = new Vector2(4, 4);
        var mouth = boss.AddComponent<BossMouth>();
        // The minion is a prefab from the host, turned into an enemy by Creature rather than built
        // as a new scene object.
        mouth.monsterPrefab = Creature("Minion", Host.CreatePrefab("Minion"));
        mouth.timeToFirstSpawn = 1;
        mouth.hatchPushForce = 5;
        var nest = Make.Obj("BossNest");
        nest.transform.position = new Vector3(30, 2, 0);
        boss.AddComponent<DontCollideWith>().other = nest.transform;
        var egg = Make.Obj("BossEgg", nest.transform).AddComponent<BossEggs>();
        egg.gameObject.AddComponent<CircleCollider2D>();
        // The egg's monster starts as an inactive child of the egg, then gets the enemy tag,
        // layer, body and limb.
        egg.hatchMonster = Creature("EggMonster", Make.Obj("EggMonster", egg.transform, false));

        // Fires once, for objects tagged Player, and adds 50 to the quest reward money.
        var bonus = Zone("BonusZone", new Vector3(8, 0, 0));
        bonus.checkforTag = true;
        bonus.tagName = "Player";
        bonus.triggerOnce = true;
        bonus.enter.AddListener(() => helper.AddQuestRewardMoney(50));
        var mageZone = Zone("MageZone", new Vector3(25, 0, 0));
        mageZone.checkforname = true;
        mageZone.nameOf = "Mage";
        mageZone.enter.AddListener(() => helper.SetEvent("MageAtBoss"));
        var portal = Make.Obj("Portal");
        portal.transform.position = new Vector3(-5, 0, 0);
        portal.AddComponent<BoxCollider2D>().isTrigger = true;
        portal.AddComponent<GetScene>().sceneNumberHax = 3;
    }

    // the built monster: a mind steered by input, a body limb and an eye
    static GameObject Monster()
    {
        var monster = Host.CreatePrefab("Monster");
        var mind = monster.AddComponent<MonsterMind>();
        mind.attackRange = 3;
        monster.AddComponent<InputMonsterController>();
        // The body is a child one unit above the root; it carries the collider, the Limb and the
        // Rigidbody2D the Limb points to.
        mind.body = Make.Obj("MonsterBody", monster.transform);
        mind.body.transform.localPosition = new Vector3(0, 1, 0);
        mind.body.AddComponent<BoxCollider2D>();
        mind.body.AddComponent<Limb>().root = mind.body.AddComponent<Rigidbody2D>();
        var eye = Make.Obj("MonsterEye", mind.body.transform).AddComponent<EyeMovement>();
        eye.eyeball = Make.Obj("MonsterEyeball", eye.transform);
        eye.iris = Make.Obj("MonsterIris", eye.eyeball.transform);
        eye.iris.transform.localScale = new Vector3(0.4f, 0.4f, 1);
        // Idle glances use intervals of 0.5 to 2 and radii of 0.1 to 0.3; focused ones use
        // intervals of 0.2 to 0.5 at a fixed radius of 0.3, since its min and max match, and leave
        // lerpDuration at its default.
        eye.idlePattern = new EyeMovement.EyeMovementPattern { intervalMin = 0.5f, intervalMax = 2, radiusMin = 0.1f, radiusMax = 0.3f, lerpDuration = 0.04f };
        eye.focusedPattern = new EyeMovement.EyeMovementPattern { intervalMin = 0.2f, intervalMax = 0.5f, radiusMin = 0.3f, radiusMax = 0.3f };
        eye.focusedIrisScaleMultiplier = 1.3f;
        return monster;
    }

    // an enemy creature (root body, a limb collider, tag Enemy) on root, or a new object
    static GameObject Creature(string name, GameObject root)
    {
        // Root and limb both go on layer 11, the layer the difficulty area's mask selects; the
        // root holds the Rigidbody2D and the child limb holds the collider.
        root = root ?? Make.Obj(name);
        root.tag = "Enemy";
        root.layer = 11;
        var limb = Make.Obj(name + "Body", root.transform);
        limb.layer = 11;
        limb.AddComponent<BoxCollider2D>();
        limb.AddComponent<Limb>().root = root.AddComponent<Rigidbody2D>();
        return root;
    }

    static ButtonScript MenuButton(string name, Transform menu)
    {
        // Each button gets fresh UnityEvents, so the tip listeners added here are the only ones
        // and onClickEvent starts empty for the caller to fill; the tip starts inactive, is shown
        // on enter and hidden on exit.
        var button = Make.Obj(name, menu).AddComponent<ButtonScript>();
        button.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
        button.gameObject.AddComponent<BoxCollider2D>();
        var tip = Make.Obj(name + "Tip", button.transform, false);
        button.onEnterEvent = new UnityEvent();
        button.onEnterEvent.AddListener(() => tip.SetActive(true));
        button.onExitEvent = new UnityEvent();
        button.onExitEvent.AddListener(() => tip.SetActive(false));
        button.onClickEvent = new UnityEvent();
        return button;
    }

    static UpgradeBuildingPart Upgrade(string name, Transform ui, UpgradeBuildingPart requirement)
    {
        var part = Make.Obj(name, ui).AddComponent<UpgradeBuildingPart>();
        part.requirement = requirement;
        part.buyButton = Make.Obj(name + "Buy", part.transform).AddComponent<Button>();
        part.showIfBought = new[] { Make.Obj(name + "Built", part.transform) };
        part.showIfNotBought = new[] { Make.Obj(name + "Plan", part.transform) };
        return part;
    }

    static InvokeEventOnEnter Zone(string name, Vector3 position)
    {
        var zone = Make.Obj(name);
        zone.transform.position = position;
        // Make.Zone returns the zone component for the object placed here; callers set its checks
        // and listeners.
        return Make.Zone(zone);
    }
}
