/*
 * On collision with a non-kinematic body that has a Killable parent, sets that body's velocity
 * away from the contact and deals damageApplied, at most once per cooldown seconds.
 */
using UnityEngine;

public class DamageAndKnockbackOnTouch : MonoBehaviour
{
    public float knockBackMagnitude = 5f;
    public int damageApplied = 20;
    public float extraDamagePerSpeed;
    public int maxExtraDamage = 10;
    public float cooldown = 0.5f;
    /// <summary>
    /// A single timestamp covers all targets, so hitting one blocks damage to any other during the
    /// cooldown.
    /// </summary>
    float timestamp = 0;
    public void Start()
    {

    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (enabled == false) return;

        if (collision.gameObject.GetComponentInParent<Rigidbody2D>() == null || collision.gameObject.GetComponentInParent<Rigidbody2D>().isKinematic) { return; }
        if (collision.gameObject.GetComponentInParent<Killable>() && cooldown + timestamp < Time.time)
        {
            timestamp = Time.time;
            // The first contact's normal is negated and scaled, replacing the velocity instead of
            // adding to it; a unit normal with magnitude 5 gives a speed of 5.
            collision.gameObject.GetComponentInParent<Rigidbody2D>().velocity = collision.contacts[0].normal * knockBackMagnitude * -1;
            collision.gameObject.GetComponentInParent<Killable>().Damage(damageApplied);
        }
    }
}
