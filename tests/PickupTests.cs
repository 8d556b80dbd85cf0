// J11: the runner's placed pickups and hazards, played in the runner scene.
using UnityEngine;
using Xunit;

public class PickupTests
{
    /// <summary>
    /// Reads the position through the command layer instead of Host.Find, so it works with any
    /// object name that Get resolves.
    /// </summary>
    static Vector3 At(Play p, string obj) => (Vector3)p.Get(obj, "Transform", "position");

    static float Bar(Play p, string obj) => (float)p.Get(obj, "Bar", "barValue");

    static int Hp(Play p) => (int)p.Get("Player", "Killable", "hp");

    static int Damage(Play p) => (int)p.Get("Spike", "DamageAndKnockbackOnTouch", "damageApplied");

    /// <summary>
    /// Runs the commands and fails the test if any printed text matches the regex "Exception" or
    /// "error:", so problems that only get logged also fail.
    /// </summary>
    static void Do(Play p, params string[] lines) => Assert.DoesNotMatch("Exception|error:", p.Do(lines));

    [Fact]
    public void PickupsAndHazardsActOnThePlayerAndTheMonsters()
    {
        var p = new Play("runner");
        Do(p, "frames 30");
        Vector3 player = At(p, "Player");
        int sum = (int)p.Get("Coin", "Coins", "sum"), hp = Hp(p);
        // Touching the coin pays its whole sum at once. Over the next 15 frames the coin moves to
        // where the player stood, while CoinText is still counting up, somewhere between 1 and sum
        // - 1.
        Do(p, "touch Coin Player", "frames 15");
        Assert.Equal(sum, p.Get("Player", "PlayerInventory", "Money"));
        Assert.Equal(player, At(p, "Coin"));
        Assert.InRange(int.Parse(p.Text("CoinText")), 1, sum - 1);
        Do(p, "frames 10");
        Assert.Null(Host.Find("Coin"));

        // away is the unit vector from the spike to the closest point of the player's bounds. The
        // knockback velocity must be exactly away times knockBackMagnitude.
        Vector2 away = ((Vector2)((Bounds)p.Get("Player", "CapsuleCollider2D", "bounds")).ClosestPoint(At(p, "Spike")) - (Vector2)At(p, "Spike")).normalized;
        Do(p, "touch Spike Player");
        Assert.Equal(hp - Damage(p), Hp(p));
        Assert.True(away * (float)p.Get("Spike", "DamageAndKnockbackOnTouch", "knockBackMagnitude") == (Vector2)p.Get("Player", "Rigidbody2D", "velocity"));
        // The heal zone turns money into hp one for one: hp - damage + sum, and the money drops to
        // 0.
        Do(p, "touch HealZone Player", "frames 30");
        Assert.Equal(hp - Damage(p) + sum, Hp(p));
        Assert.Equal(0, p.Get("Player", "PlayerInventory", "Money"));

        float bar = Bar(p, "Player"), decay = (float)p.Get("Player", "HP", "decayPerSecond");
        // 50 frames at 0.02 s is 1 s, so the bar loses decayPerSecond. One stay at the station
        // adds 1 to the bar and takes 1 from the station.
        Do(p, "frames 50", "stay ChargingStation PlayerHitbox");
        Assert.Equal(bar - decay + 1, Bar(p, "Player"), 3);
        Assert.Equal((float)p.Get("ChargingStation", "Bar", "maxValue") - 1, Bar(p, "ChargingStation"));

        // The teleporter puts the body exactly on TeleporterEnd. Leaving the confiner then pulls
        // it at most 25 units toward the confiner.
        Do(p, "touch Teleporter MonsterBody1");
        Vector3 end = At(p, "TeleporterEnd");
        Assert.Equal(end, At(p, "MonsterBody1"));
        Do(p, "leave Confiner MonsterBody1");
        Assert.Equal((Vector3)Vector2.MoveTowards(end, At(p, "Confiner"), 25), At(p, "MonsterBody1"));
        // The shield destroys the monster body and emits 30 particles. The pickup then clears the
        // body of every MonsterMind.
        Do(p, "touch Shield MonsterBody1", "frames 1");
        Assert.Null(Host.Find("MonsterBody1"));
        Assert.Equal(30, p.Get("ShieldParticles", "ParticleSystem", "particleCount"));
        Do(p, "touch ShieldPickup Player", "frames 1");
        Assert.All(Object.FindObjectsOfType<MonsterMind>(), m => Assert.True(m.body == null));

        // LootPressed shows only on the frame in which E went down and goes back on the next
        // frame.
        Do(p, "key E", "frames 1");
        Assert.True(p.Active("LootPressed") && !p.Active("LootNotPressed"));
        Do(p, "frames 1");
        Assert.True(!p.Active("LootPressed") && p.Active("LootNotPressed"));
    }

    [Fact]
    public void HpDrainsTheBarAndTheFirstOrbGoesOutBelowSeventyPercent()
    {
        var p = new Play("runner");
        // perFrame is the decay over one 0.02 s frame, and n is the frame count for a 30% loss.
        // For example, max 100 and decay 1/s give 0.02 per frame and n = 1500.
        float max = (float)p.Get("Player", "Bar", "maxValue"), perFrame = 0.02f * (float)p.Get("Player", "HP", "decayPerSecond");
        int n = (int)(0.3f * max / perFrame);
        Do(p, "frames " + (n - 1));
        Assert.Equal(max - (n - 1) * perFrame, Bar(p, "Player"), 2);
        Assert.True(p.Active("Orb1"));
        // Two frames past n - 1 the bar is below 70% even though n was rounded down, so Orb1 goes
        // out and Orb2 lights.
        Do(p, "frames 2");
        Assert.True(!p.Active("Orb1") && p.Active("Orb2"));
    }

    [Fact]
    public void SpikeWaitsItsCooldown()
    {
        var p = new Play("runner");
        int hp = Hp(p);
        // Touching Ground is ignored, and a second hit 20 frames after the first is refused. After
        // 6 more frames (26 in all) a hit lands again.
        Do(p, "frames 30", "touch Spike Ground", "touch Spike Player", "frames 20", "touch Spike Player");
        Assert.Equal(hp - Damage(p), Hp(p));
        Do(p, "frames 6", "touch Spike Player");
        Assert.Equal(hp - 2 * Damage(p), Hp(p));
    }

    [Fact]
    public void HealZoneTradesNothingAtFullHealthOrOnceThePlayerLeft()
    {
        var p = new Play("runner");
        // At full health the heal zone takes nothing from the coin's 5.
        Do(p, "frames 30", "touch Coin Player", "touch HealZone Player", "frames 20");
        Assert.Equal(5, p.Get("Player", "PlayerInventory", "Money"));
        int hp = Hp(p);
        // Once the player has left the zone, the spike damage is no longer traded for money.
        Do(p, "touch Spike Player", "leave HealZone Player", "frames 20");
        Assert.Equal(hp - Damage(p), Hp(p));
        Assert.Equal(5, p.Get("Player", "PlayerInventory", "Money"));
    }

    [Fact]
    public void StationFillsThePlayerBarOnlyToItsMaxAndStopsWhenEmpty()
    {
        var p = new Play("runner");
        // One stay leaves the station at 5. After that, seven stays add only those 5 to the
        // player's bar.
        Do(p, "frames 1", "stay ChargingStation PlayerHitbox");
        Assert.Equal(5f, Bar(p, "ChargingStation"));
        Do(p, "frames 150");
        float bar = Bar(p, "Player");
        for (int i = 0; i < 7; i++)
        {
            Do(p, "stay ChargingStation PlayerHitbox");
        }
        Assert.Equal(bar + 5, Bar(p, "Player"), 3);
        // An empty station switches off both its script and its Animator.
        Assert.False((bool)p.Get("ChargingStation", "HpChargingStation", "enabled"));
        Assert.False((bool)p.Get("ChargingStation", "Animator", "enabled"));
    }

    [Fact]
    public void ShieldSparesThePlayerAndTheConfinerPullsOnlyItsListedColliders()
    {
        var p = new Play("runner");
        Vector3 body = At(p, "MonsterBody2");
        // The shield does not kill the player, and MonsterBody2 is not one of the confiner's
        // colliders, so it stays put.
        Do(p, "frames 1", "touch Shield Player", "leave Confiner MonsterBody2");
        Assert.False((bool)p.Get("Player", "Killable", "dead"));
        Assert.Equal(body, At(p, "MonsterBody2"));
    }
}
