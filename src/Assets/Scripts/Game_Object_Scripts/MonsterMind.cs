/*
 * Drives a monster each frame: it counts its cooldowns down, picks a target, and walks its body
 * along x toward it. The target is the assigned object, or else the nearest object carrying
 * attackTag within aggroRange. Jump and PerformAttacks are called from outside; each one applies
 * its effect and restarts its own cooldown.
 */
using UnityEngine;

public class MonsterMind : MonoBehaviour
{
    public GameObject body;
    [Tooltip("Followed when set, else the nearest object tagged attackTag within aggroRange")]
    public GameObject target;
    public GameObject currentTarget;

    public string attackTag = "Player";
    public float aggroRange = 10f;
    public float attackRange = 2f;
    public int attackDamage = 10;
    public float jumpForce = 10f;
    public float jumpCooldownTime = 1f;
    public float attackCooldownTime = 1f;
    [Tooltip("Walking speed for each unit of limbBendSpeed of the body's Limbs")]
    public float walkSpeed = 5f;

    /// <summary>
    /// Both cooldowns count down every frame with no floor, so they go negative; only Jump and
    /// PerformAttacks reset them, and nothing here checks them.
    /// </summary>
    public float jumpCooldown, attackCooldown;

    void Update()
    {
        jumpCooldown -= Time.deltaTime;
        attackCooldown -= Time.deltaTime;
        // An assigned target always wins over the search.
        currentTarget = target != null ? target : NearestTarget();
        Walk();
    }

    // the body walks along x toward the current target, as fast as its limbs bend
    void Walk()
    {
        Rigidbody2D rb = body != null ? body.GetComponent<Rigidbody2D>() : null;
        if (rb == null || currentTarget == null)
        {
            return;
        }
        float bendSpeed = 0;
        // Includes the body itself if it is a Limb.
        foreach (Limb limb in body.GetComponentsInChildren<Limb>())
        {
            bendSpeed += limb.limbBendSpeed;
        }
        // A body with no limbs, or a zero sum of bend speeds, keeps whatever velocity it has.
        if (bendSpeed > 0)
        {
            float dx = currentTarget.transform.position.x - body.transform.position.x;
            // dx is clamped to ±1. With dx = 0.4, walkSpeed 5 and two limbs of bend speed 1, vx =
            // 0.4 × 5 × 2 = 4; at 3 units away it tops out at 10. The y velocity is kept.
            rb.velocity = new Vector2(Mathf.Clamp(dx, -1f, 1f) * walkSpeed * bendSpeed, rb.velocity.y);
        }
    }

    GameObject NearestTarget()
    {
        if (body == null)
        {
            return null;
        }
        GameObject nearest = null;
        // Starting the best distance at aggroRange limits the search to that range; with <=, a
        // later candidate at an equal distance wins.
        float nearestDistance = aggroRange;
        foreach (GameObject candidate in GameObject.FindGameObjectsWithTag(attackTag))
        {
            float distance = Vector2.Distance(body.transform.position, candidate.transform.position);
            if (distance <= nearestDistance)
            {
                nearest = candidate;
                nearestDistance = distance;
            }
        }
        return nearest;
    }

    public void Jump(float force)
    {
        // The impulse is force × jumpForce straight up, so Jump(1) with the default values pushes
        // by 10.
        body.GetComponent<Rigidbody2D>().AddForce(Vector2.up * force * jumpForce, ForceMode2D.Impulse);
        jumpCooldown = jumpCooldownTime;
    }

    // hits every Killable of the objects tagged attackTag within attackRange, but none of this monster's own parts
    public void PerformAttacks()
    {
        // The cooldown restarts even when nothing is in range.
        attackCooldown = attackCooldownTime;
        foreach (GameObject tagged in GameObject.FindGameObjectsWithTag(attackTag))
        {
            // The range is measured to the tagged object's position, not to each of its Killables.
            if (Vector2.Distance(body.transform.position, tagged.transform.position) <= attackRange)
            {
                foreach (Killable killable in tagged.GetComponentsInChildren<Killable>())
                {
                    // Skips any Killable whose nearest MonsterMind above it is this one, so a
                    // monster never hits its own parts.
                    if (killable.GetComponentInParent<MonsterMind>() != this)
                    {
                        killable.Damage(attackDamage);
                    }
                }
            }
        }
    }
}
