// The runner's placed pickups and hazards (J11), set below the runner's path; the host delivers their contacts.
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

public static class RunnerPickups
{
    public static void Build(GameObject player)
    {
        var coin = Put("Coin", 0).AddComponent<Coins>();
        // sum and tmpSum both start at 5, the number the coin's text shows.
        coin.sum = coin.tmpSum = 5;
        Make.Text("CoinText", coin.transform, "5");
        // In 2D physics a trigger contact needs a Rigidbody2D on at least one side, so the coin
        // carries its own.
        coin.gameObject.AddComponent<Rigidbody2D>();
        var onEnter = Make.Zone(coin.gameObject);
        onEnter.checkforTag = true;
        onEnter.tagName = "Player";
        var inventory = player.GetComponent<PlayerInventory>();
        // Only colliders tagged Player raise enter, which gives the coin's money to the player's
        // inventory.
        onEnter.enter.AddListener(() => coin.TakeMoney(inventory));

        var pickup = Put("ShieldPickup", 2);
        pickup.AddComponent<ParticleSystem>();
        pickup.AddComponent<AudioSource>();
        pickup.AddComponent<SpriteRenderer>();
        Trigger<CircleCollider2D>(pickup);
        // The impulse source that KillMonstersOnScreen shakes with sits on the same pickup object.
        pickup.AddComponent<KillMonstersOnScreen>().shaker = pickup.AddComponent<CinemachineImpulseSource>();

        var shield = Put("Shield", 4).AddComponent<ExplodeShieldEffect>();
        Trigger<CircleCollider2D>(shield.gameObject);
        shield.killParticles = Make.Obj("ShieldParticles", shield.transform).AddComponent<ParticleSystem>();
        shield.killSound = shield.gameObject.AddComponent<AudioSource>();

        var bodies = new Collider2D[2];
        for (int i = 0; i < 2; i++)
        {
            // The monsters stand at x = 6 and 8, in the row of pickups that Put lays at y = -40.
            var mind = Put("Monster" + (i + 1), 6 + 2 * i).AddComponent<MonsterMind>();
            mind.body = Make.Obj("MonsterBody" + (i + 1), mind.transform);
            // Layer 10 is registered as Monster in Scenes.Register.
            mind.body.layer = 10;
            mind.body.AddComponent<Killable>();
            mind.body.AddComponent<Rigidbody2D>();
            // The body colliders are kept so the confiner below can lock the first monster in.
            bodies[i] = mind.body.AddComponent<BoxCollider2D>();
        }

        // The spike collider is solid, not a trigger, so touching it is a collision.
        Put("Spike", 10).AddComponent<BoxCollider2D>().gameObject.AddComponent<DamageAndKnockbackOnTouch>();
        Trigger<BoxCollider2D>(Put("HealZone", 12)).gameObject.AddComponent<HealForMoney>();

        var station = Put("ChargingStation", 14);
        Trigger<BoxCollider2D>(station);
        var bar = station.AddComponent<Bar>();
        bar.isPlayer = false;
        bar.startValue = bar.maxValue = 5;
        bar.startRange = 1;
        // The start range is 1 and the end range is 0.
        bar.endRange = 0;
        bar.filling = Make.Obj("StationFill", station.transform).AddComponent<Image>();
        bar.barNumberText = Make.Text("StationText", station.transform);
        station.AddComponent<Animator>();
        station.AddComponent<HpChargingStation>();
        // the station charges the Bar above the collider it meets: a hitbox under the player
        Trigger<BoxCollider2D>(Make.Obj("PlayerHitbox", player.transform)).gameObject.layer = 8;

        var teleporter = Put("Teleporter", 16).AddComponent<TeleportRigidBodyRoot>();
        Trigger<BoxCollider2D>(teleporter.gameObject);
        // The teleporter's end station stands 10 units further along, at x = 26.
        teleporter.TeleportationEndStation = Put("TeleporterEnd", 26);

        var confiner = Put("Confiner", 20).AddComponent<ConfineTriggersInThisTrigger>();
        // The confiner is a 4 by 4 trigger, and only the first monster's body is locked in it.
        Trigger<BoxCollider2D>(confiner.gameObject).size = new Vector2(4, 4);
        confiner.toLockIn.Add(bodies[0]);

        var tooltip = Put("LootTooltip", 22).AddComponent<EquipHelpTooltips>();
        // Made inactive, so the not-pressed object shows first.
        tooltip.lootButtonPressed = Make.Obj("LootPressed", tooltip.transform, false);
        tooltip.lootButtonNotPressed = Make.Obj("LootNotPressed", tooltip.transform);
    }

    static GameObject Put(string name, float x)
    {
        var go = Make.Obj(name);
        go.transform.position = new Vector3(x, -40, 0);
        return go;
    }

    static T Trigger<T>(GameObject go) where T : Collider2D
    {
        // The collider is returned so callers can set its size or reach its GameObject in the same
        // expression.
        var c = go.AddComponent<T>();
        c.isTrigger = true;
        return c;
    }
}
