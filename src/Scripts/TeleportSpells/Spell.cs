/*
 * A spell with a cooldown shortened by haste. Cast refuses while the cooldown is running;
 * otherwise it starts the cooldown, then hands spell 0 of SpellCollection to the teleport helper
 * or fires a projectile from the player to the right.
 */
using UnityEngine;

public class Spell : MonoBehaviour
{
    [Tooltip("Seconds between casts")]
    public float cooldown = 1f;
    [Tooltip("Haste in percent: the cooldown lasts cooldown * 100 / (100 + cooldownReduction)")]
    public float cooldownReduction;

    [Header("Light spear (spell 0 is teleport)")]
    public GameObject projectile;
    public float projectileSpeed = 20f;

    private bool hasBeenCast;
    private float castTime;

    // 0 right after a cast, rising linearly to 1 when ready.
    public float inverseLinearTimeCooldown
    {
        get
        {
            // Haste divides the cooldown: cooldown 1 with reduction 25 gives 0.8 seconds, and with
            // 100 gives 0.5.
            float time = cooldown * 100f / (100f + cooldownReduction);
            // A spell never cast, or with no positive cooldown, is always ready.
            if (!hasBeenCast || time <= 0)
            {
                return 1;
            }
            // 0.4 seconds after a cast with a 0.8 second cooldown this gives 0.5.
            return Mathf.Clamp01((Time.time - castTime) / time);
        }
    }

    public bool Cast()
    {
        if (inverseLinearTimeCooldown < 1)
        {
            return false;
        }
        hasBeenCast = true;
        castTime = Time.time;

        // A spell missing from the collection has index -1, so it takes the projectile branch.
        if (SpellCollection.instance.spells.IndexOf(this) == 0)
        {
            TeleportSpellHelper.instance.CastSpell();
        }
        else if (projectile != null)
        {
            PlatformerCharacter2D caster = PlatformerCharacter2D.player;
            GameObject shot = Instantiate(projectile, caster.position, Quaternion.identity);
            // The shot flies right at projectileSpeed; the projectile prefab must have a
            // Rigidbody2D, or this line throws.
            shot.GetComponent<Rigidbody2D>().velocity = caster.facingDirection * projectileSpeed;
        }
        return true;
    }
}
