/*
 * Runs the player at a constant speed to the right and handles jumps limited by charges. Awake
 * publishes the last woken instance as player and records the start x, which distanceFromStart
 * measures against. A landing contact refills the charges.
 */
using UnityEngine;

public class PlatformerCharacter2D : MonoBehaviour
{
    public static PlatformerCharacter2D player;

    public float m_MaxSpeed = 10f;
    public float m_JumpSpeed = 15f;
    [Tooltip("Jumps allowed before landing again")]
    public int numberOfJumpCharges = 1;

    private Rigidbody2D m_Rigidbody2D;
    private float startX;
    private int jumpsUsed;

    public Vector3 position
    {
        get { return transform.position; }
    }

    public Vector2 facingDirection
    {
        // Always right; the runner never turns.
        get { return Vector2.right; }
    }

    public float distanceFromStart
    {
        get { return transform.position.x - startX; }
    }

    void Awake()
    {
        player = this;
        m_Rigidbody2D = GetComponent<Rigidbody2D>();
        startX = transform.position.x;
    }

    void FixedUpdate()
    {
        // Each physics step forces x to m_MaxSpeed and keeps y, so the pace stays constant
        // whatever the runner collides with.
        m_Rigidbody2D.velocity = new Vector2(m_MaxSpeed, m_Rigidbody2D.velocity.y);
    }

    public bool Jump()
    {
        // With one charge, a second press before landing fails and returns false.
        if (jumpsUsed >= numberOfJumpCharges)
        {
            return false;
        }
        jumpsUsed++;
        // The jump sets the y velocity instead of adding to it, so every jump has the same height
        // whatever the fall speed.
        m_Rigidbody2D.velocity = new Vector2(m_Rigidbody2D.velocity.x, m_JumpSpeed);
        return true;
    }

    // Landing on ground below restores the jump charges.
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.isTrigger)
        {
            return;
        }
        foreach (ContactPoint2D contact in collision.contacts)
        {
            // A normal with y > 0.5 means a surface below that is less than 60 degrees from flat,
            // so walls and ceilings do not refill the charges.
            if (contact.normal.y > 0.5f)
            {
                jumpsUsed = 0;
            }
        }
    }
}
