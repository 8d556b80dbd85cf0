/*
 * Steers a MonsterMind from player input by moving a target object around its body. Start creates
 * that target on the Monster layer, tags it Enemy and hands it to the mind. Each frame the
 * horizontal and vertical axes push an offset clamped to distance that places the target; a
 * nonzero vertical input also jumps once the jump cooldown is over, and holding Return attacks
 * once the attack cooldown is over.
 */
using UnityEngine;

public class InputMonsterController : MonoBehaviour
{
    public MonsterMind mind;

    public float distance = 6f;

    Vector3 offset = Vector3.zero;

    public GameObject target;

    // Start is called before the first frame update
    void Start()
    {
        target = new GameObject("target");

        // Start needs a MonsterMind here; Update fetches it again and skips that frame if it is
        // null.
        mind = GetComponent<MonsterMind>();
        mind.target = target;

        target.layer = LayerMask.NameToLayer("Monster");
        target.tag = "Enemy";

        target.transform.position = mind.body.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (mind == null)
        {
            mind = GetComponent<MonsterMind>();
            return;
        }

        Move(Input.GetAxis("Horizontal"));

        Jump(Input.GetAxis("Vertical"));

        Attack(Input.GetKey(KeyCode.Return));
    }

    void Move(float horizontal = 0)
    {
        // Holding the axis at 1 adds 1 each frame, reaching the 6-unit limit in 6 frames; on
        // release the offset eases toward 0 by a Time.deltaTime fraction each frame.
        offset.x += horizontal;
        if(horizontal == 0)
        {
            offset.x = Mathf.Lerp(offset.x, 0, Time.deltaTime);
        }
        // The clamp acts on the whole vector, so x and y share one distance limit.
        offset = Vector3.ClampMagnitude(offset, distance);

        target.transform.position = mind.body.transform.position + offset;
    }

    void Jump(float verticalForce = 0)
    {
        offset.y += verticalForce;
        if (verticalForce == 0)
        {
            offset.y = Mathf.Lerp(offset.y, 0, Time.deltaTime);
        }
        offset = Vector3.ClampMagnitude(offset, distance);


        // Any nonzero vertical input, including downward, is passed to Jump as its force.
        if (mind.jumpCooldown <= 0 && verticalForce != 0)
        {
            mind.Jump(verticalForce);
        }
    }

    void Attack(bool attack)
    {
        if (attack && mind.attackCooldown <= 0)
        {
            mind.PerformAttacks();
        }
    }

}
