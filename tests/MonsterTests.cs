// Monster Mash jobs (J14-J18, J19's followers) played on the "monsters" scene and its quest "WorldPuzzle 1".
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MonsterTests
{
    /// <summary>
    /// Each scene transition prints this line; tests count it in the output of a step to see how
    /// many transitions that step ran.
    /// </summary>
    const string Transition = "TransitionFSM: TransitionDone";

    /// <summary>
    /// Returns a play already past the PlayButton click, with one frame before the click and one
    /// after it, which is where the quest tests start.
    /// </summary>
    static Play Quest()
    {
        var play = new Play("monsters");
        play.Do("frames 1", "click PlayButton", "frames 1");
        return play;
    }

    /// <summary>
    /// Counts matching lines, not matches, so two hits on one line count once: "a X X\nb\nX" with
    /// part "X" gives 2.
    /// </summary>
    static int Count(string text, string part) => text.Split('\n').Count(l => l.Contains(part));

    static Vector3 Position(string name) => Host.Find(name).transform.position;

    [Fact]
    public void J14_QuestFlow()
    {
        // Builds the play by hand instead of using Quest, so it can check that the click alone
        // prints no transition.
        var play = new Play("monsters");
        string shown = play.Do("frames 1", "click PlayButton");
        Assert.Equal(0, Count(shown, Transition));
        // The Fight event is what runs the single transition into WorldPuzzle 1, and it sets
        // Monster Mash as the active quest.
        shown = play.Do("frames 1", "call MM_ManagerHelper SetEvent Fight");
        Assert.Equal(1, Count(shown, Transition));
        Assert.Contains("RootFSM: Fight", shown);
        Assert.Equal("WorldPuzzle 1", SceneManager.GetActiveScene().name);
        Assert.Equal("Monster Mash", play.Get("MM_Manager", "MM_Manager", "activeQuest.QuestName"));

        // The Mage touches BonusZone while the quest is not done, and the money stays at the 7
        // given, so nothing is paid before completion.
        play.Do("call MM_ManagerHelper GiveMeMoney 7", "touch BonusZone Mage", "call QuestHelper SetQuestDone false");
        Assert.Equal("$7", play.Text("MoneyText"));
        play.Do("call QuestHelper SetQuestDone true");
        // On completion the total is 7 + 120 + 50 = 177, shown as "$177". J15 shows $120 for the
        // quest alone, so 50 comes from the bonus zone.
        Assert.Equal("$" + (7 + 120 + 50), play.Text("MoneyText"));

        // SetNextScene has to come before LoadAndRemove. Together they run one transition, remove
        // the Mage and make the store scene active.
        shown = play.Do("call MM_ManagerHelper SetNextScene store", "call MM_Manager LoadAndRemove", "frames 1");
        Assert.Equal(1, Count(shown, Transition));
        Assert.Null(Host.Find("Mage"));
        Assert.Equal("store", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J15_QuestMonsterAndConditions()
    {
        var play = Quest();
        Assert.False(play.Active("TutorialBuildMonster"));
        // The built monster is placed at QuestSetup, and the tutorial stays hidden.
        Assert.True(Position("QuestSetup") == Position("MonsterBody"));
        Assert.Equal("Enemy", play.Get("Monster(Clone)", "MonsterMind", "attackTag"));
        Assert.Equal(LayerMask.NameToLayer("Player"), play.Get("MonsterEye", "GameObject", "layer"));

        play.Do("frames 49");
        // Expects 50 frames of 0.02 s since the timer started: the frame after the click in Quest
        // plus these 49. That gives 5 - 1.0 = 4.0, shown as "4.0 s".
        Assert.Equal((5 - 50 * 0.02f).ToString("0.0") + " s", play.Text("QuestTimeText"));
        // All three enemies and the monster must die for DeathCondition to qualify. The test below
        // leaves Enemy3Body alive and gets the opposite result.
        play.Do("call Enemy1Body Kill", "call Enemy2Body Kill", "call Enemy3Body Kill", "call MonsterBody Kill", "frames 1");
        Assert.True((bool)play.Get("DeathCondition", "DeathCondition", "Qualified"));
        // The EnemiesDefeated state is entered exactly once within the 300 frames, and the quest
        // reward of $120 is paid.
        Assert.Equal(1, Count(play.Do("frames 300"), "RootFSM: EnemiesDefeated"));
        Assert.Equal("$120", play.Text("MoneyText"));
    }

    [Fact]
    public void QuestFailsWhileAListedThingLives()
    {
        var play = Quest();
        // Enemy3Body is left alive, so the condition never qualifies.
        play.Do("call Enemy1Body Kill", "call Enemy2Body Kill", "call MonsterBody Kill", "frames 1");
        Assert.False((bool)play.Get("DeathCondition", "DeathCondition", "Qualified"));
        // 300 frames at 0.02 s is 6 s, past the 5 s timer, so the timer finishes and no money is
        // paid.
        play.Do("frames 300");
        Assert.True((bool)play.Get("QuestTimer", "TimerCondition", "done"));
        Assert.Equal("$0", play.Text("MoneyText"));
    }

    [Fact]
    public void J16_PartsAndCurrency()
    {
        var play = new Play("monsters");
        // UnlockPart 2 is called before any money is held, and PayCurrency 500 asks for more than
        // the 120 held. The balance stays at $120.
        play.Do("frames 1", "call UserContainer UnlockPart 2", "call MM_ManagerHelper GiveMeMoney 120", "call UserContainer PayCurrency 500");
        Assert.Equal("$120", play.Text("MoneyText"));
        // Across these four unlock calls the balance falls from 120 to 70. The check after the
        // reload shows part 3 still locked.
        play.Do("call UserContainer UnlockPart 2", "call UserContainer UnlockPart 2", "call UserContainer UnlockPart 3", "call UserContainer UnlockPart 1");
        Assert.Equal("$70", play.Text("MoneyText"));

        // The new play reuses the same PlayerPrefs file, so money and unlocked parts carry over.
        // Unlocking part 2 again then costs nothing.
        var again = new Play("monsters", play.Prefs);
        again.Do("frames 1", "call UserContainer UnlockPart 2");
        Assert.Equal("$70", again.Text("MoneyText"));
        var user = Host.Find("UserContainer").GetComponent<UserContainer>();
        Assert.True(user.IsPartUnlocked(1) && user.IsPartUnlocked(2) && !user.IsPartUnlocked(3));
    }

    [Fact]
    public void J17_MonstersAndBoss()
    {
        var play = Quest();
        int Hp(string limb) => (int)play.Get(limb, "Limb", "hp");
        // An attack at the start, before moving, is out of reach and leaves every enemy at full
        // hp: 200, 200 and 100.
        play.Do("key Return", "frames 1");
        Assert.Equal(new[] { 200, 200, 100 }, new[] { Hp("Enemy1Body"), Hp("Enemy2Body"), Hp("Enemy3Body") });

        Vector3 body = Position("MonsterBody");
        // Holding right for 30 frames moves the body more than 0.5 units and sets the iris 0.3
        // units to the right of the eyeball.
        play.Do("axis Horizontal 1", "frames 30");
        Assert.True(Position("MonsterBody").x > body.x + 0.5f);
        Assert.True(Position("MonsterIris") == Position("MonsterEyeball") + new Vector3(0.3f, 0, 0));
        // After 80 more frames the body is within attackRange of Enemy1. The axis is then released
        // so the body stops.
        play.Do("frames 80", "axis Horizontal 0");
        var mind = Host.Find("Monster(Clone)").GetComponent<MonsterMind>();
        Assert.InRange(Vector2.Distance(Position("MonsterBody"), Position("Enemy1")), 0, mind.attackRange);
        // The two attacks come one frame apart but take only one attackDamage off. The second
        // falls inside the cooldown, which after one frame reads 1 - 0.02 = 0.98.
        play.Do("key Return", "frames 1", "key Return", "frames 1");
        Assert.Equal(200 - mind.attackDamage, Hp("Enemy1Body"));
        Assert.Equal(1 - 0.02f, mind.attackCooldown, 4);

        play.Do("axis Vertical 1", "frames 10");
        Assert.Equal(10f, Host.Find("MonsterBody").GetComponent<Rigidbody2D>().velocity.y);
        // The same 100 damage takes Enemy2Body from 200 to 100 and Enemy3Body from 100 to 0, which
        // removes Enemy3Body.
        play.Do("call Enemy2Body Damage 100", "call Enemy3Body Damage 100", "frames 1");
        Assert.Equal(100, Hp("Enemy2Body"));
        Assert.Null(Host.Find("Enemy3Body"));

        // After 60 frames, two hits on the egg spawn exactly one MinionBody and spin EggMonster at
        // -1000. The boss and the egg ignore collisions with each other.
        play.Do("frames 60", "call BossEgg Hit", "call BossEgg Hit", "frames 1");
        Assert.Single(Object.FindObjectsOfType<Limb>(), l => l.name == "MinionBody");
        Assert.Equal(-1000f, play.Get("EggMonster", "Rigidbody2D", "angularVelocity"));
        Assert.True(Physics2D.GetIgnoreCollision(Host.Find("Boss").GetComponent<Collider2D>(), Host.Find("BossEgg").GetComponent<Collider2D>()));
    }

    [Fact]
    public void J18_MenusAndUI()
    {
        var play = new Play("monsters");
        // DownArrow selects index 1, the build button. Within 20 frames it scales to 0.3 and shows
        // its tip.
        play.Do("frames 1", "key DownArrow", "frames 20");
        Assert.Equal(0.3f, Host.Find("BuildButton").transform.localScale.x, 4);
        Assert.True(play.Active("BuildButtonTip"));
        Assert.Equal(1, play.Get("Menu", "SelectionSystem", "buttonIndex"));
        // Two UpArrow presses from index 1 end at 0, so the index stops at the first button
        // instead of wrapping.
        play.Do("key UpArrow", "frames 1", "key UpArrow", "frames 1");
        Assert.Equal(0, play.Get("Menu", "SelectionSystem", "buttonIndex"));
        Assert.False(play.Active("BuildButtonTip"));
        // Hovering the mouse selects the same index that the arrow keys use.
        play.Do("hover BuildButton", "frames 20");
        Assert.Equal(1, play.Get("Menu", "SelectionSystem", "buttonIndex"));
        // UpgradeB stays locked until UpgradeA is built.
        Assert.False((bool)play.Get("UpgradeBBuy", "Button", "interactable"));
        Assert.Contains("RootFSM: Build", play.Do("click BuildButton"));

        // The 25 spend is more than the pool holds and changes nothing; the 3 spend is taken,
        // leaving 10 - 3 = 7.
        play.Do("key LeftShift F2", "frames 1", "click UpgradeABuy", "frames 1", "call ManaPool Spend 25", "call ManaPool Spend 3");
        Assert.True(play.Active("UpgradeABuilt") && (bool)play.Get("UpgradeBBuy", "Button", "interactable"));
        Assert.Equal(10f - 3, play.Get("ManaPool", "ManaPool", "mana"));
        Assert.Equal("ϟ 10", play.Text("ManaText"));

        // The reload reuses the prefs file, so whatever this play saved shows up there.
        var again = new Play("monsters", play.Prefs);
        again.Do("frames 1");
        Assert.True((bool)again.Get("PlaystationSprite", "SpriteRenderer", "enabled"));
        again.Do("click QuitButton");
        Assert.True(Host.QuitRequested);

        // In a fresh play, Space starts the fight directly: one transition within two frames, and
        // the Mage ends up in WorldPuzzle 1.
        var space = new Play("monsters");
        Assert.Equal(1, Count(space.Do("frames 1", "key Space", "frames 2"), Transition));
        Assert.Equal("WorldPuzzle 1", Host.Find("Mage").scene.name);
    }

    [Fact]
    public void QuestTriggersHonourTheirFilters()
    {
        var play = Quest();
        // Enemy1Body touching the zone is ignored, and the Mage touching it twice counts once: 120
        // + 50 = 170.
        play.Do("touch BonusZone Enemy1Body", "touch BonusZone Mage", "touch BonusZone Mage", "call QuestHelper SetQuestDone true");
        Assert.Equal("$" + (120 + 50), play.Text("MoneyText"));
        // Only the Mage passes MageZone's filter, so MageAtBoss is printed on exactly one line.
        Assert.Equal(1, Count(play.Do("touch MageZone Enemy1Body", "touch MageZone Mage"), "MageAtBoss"));

        // The portal ignores Enemy1Body. The Mage removes the portal, but the active scene stays
        // monsters.
        play.Do("touch Portal Enemy1Body");
        Assert.NotNull(Host.Find("Portal"));
        play.Do("touch Portal Mage");
        Assert.Null(Host.Find("Portal"));
        Assert.Equal("monsters", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J19_FollowersFollowTheDraggedTarget()
    {
        var play = new Play("monsters");
        // The drag is given in screen pixels; unit turns pixels into world units. For example,
        // orthographicSize 5 on a 1000 px screen gives 0.01 per pixel.
        play.Do("frames 1", "drag VirtualCamera 192 -384", "frames 1");
        float unit = 2 * Camera.main.orthographicSize / Screen.height;
        // s is the drag in world units with both signs flipped. c is the control point that makes
        // the quadratic Bezier from s to e pass through m at t = 0.5, since 0.25s + 0.5c + 0.25e =
        // m.
        Vector3 s = new Vector3(-192 * unit, 384 * unit, 0), m = Position("PathMiddle"), e = Position("PathEnd"), c = 2 * m - 0.5f * (s + e);
        Assert.True(Position("CameraTarget") == s);
        Assert.True(Position("Follower") == s + new Vector3(0, 2, 0));
        // The loading icon sits at t = 0.25 on that curve, computed with de Casteljau's two nested
        // lerps.
        Assert.True(Position("LoadingIcon") == Vector3.Lerp(Vector3.Lerp(s, c, 0.25f), Vector3.Lerp(c, e, 0.25f), 0.25f));
        // The joint's target is compared in 2D only, because TargetJoint2D.target is a Vector2.
        Assert.True((Vector2)s == (Vector2)play.Get("Tracker", "TargetJoint2D", "target"));
    }
}
