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

    public float jumpCooldown, attackCooldown;

    void Update()
    {
        jumpCooldown -= Time.deltaTime;
        attackCooldown -= Time.deltaTime;
        currentTarget = target != null ? target : NearestTarget();
    }

    GameObject NearestTarget()
    {
        if (body == null)
        {
            return null;
        }
        GameObject nearest = null;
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
        body.GetComponent<Rigidbody2D>().AddForce(Vector2.up * force * jumpForce, ForceMode2D.Impulse);
        jumpCooldown = jumpCooldownTime;
    }

    public void PerformAttacks()
    {
        attackCooldown = attackCooldownTime;
        if (currentTarget != null && Vector2.Distance(body.transform.position, currentTarget.transform.position) <= attackRange)
        {
            Killable killable = currentTarget.GetComponentInParent<Killable>();
            if (killable != null)
            {
                killable.Damage(attackDamage);
            }
        }
    }
}
