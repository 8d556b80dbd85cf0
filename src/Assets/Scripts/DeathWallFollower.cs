/*
 * Moves a wall after the player each physics step. Its velocity is the player's maximum speed
 * scaled by the gap between the player and the wall's right edge. The same gap sets the audio
 * pitch and the camera shake. A player touching the trigger takes damage equal to its hp.
 */
using UnityEngine;

public class DeathWallFollower : MonoBehaviour
{
    public float targetDistance = 10;
    public float shakeDistance = 6;


    [Header("Slow down when getting close to player")]
    [Range(0, 1)]

    public float speedRatioAtPlayer = 0.1f;

    [Header("Boost speed when further away")]
    [Tooltip("Speed multiplier per unit behind target. Zero for no boost.")]
    public float boostBehindTarget = 0.5f;

    public Rigidbody2D player;
    private Rigidbody2D wall;
    private AudioSource sound;
    public Cinemachine.CinemachineImpulseSource shaker;

    private float smoothedPlayerSpeed;

    void Start()
    {
        wall = GetComponent<Rigidbody2D>();
        sound = GetComponent<AudioSource>();
    }


    void FixedUpdate()
    {
        float distanceToPlayer = player.position.x - GetComponent<BoxCollider2D>().bounds.max.x;

        // A gap of 20 or more gives 0 and a gap of 0 gives 1, so the pitch goes from -0.5 when far
        // away to -3 when touching.
        float lerp = Mathf.InverseLerp(20, 0, distanceToPlayer);

        sound.pitch = Mathf.Lerp(-.5f, -3, lerp);

        if (distanceToPlayer < shakeDistance)
        {
            // The strength rises from 0 at shakeDistance to 1 at the player; with the default 6, a
            // gap of 3 gives 0.5.
            float normalized = 1 - Mathf.Clamp01(distanceToPlayer / shakeDistance);
            shaker.GenerateImpulse(new Vector3(normalized,normalized,0));
        }


        float playerSpeed = player.GetComponent<PlatformerCharacter2D>().m_MaxSpeed;

        if (distanceToPlayer < targetDistance)
        {
            // Inside targetDistance the wall slows; with the defaults 10 and 0.1, a gap of 5 gives
            // a factor of 0.55, and a negative gap clamps to 0.1.
            playerSpeed *= Mathf.Lerp(speedRatioAtPlayer, 1, distanceToPlayer / targetDistance);
        }
        else if (distanceToPlayer > targetDistance)
        {
            // Beyond targetDistance the speed grows linearly; a gap of 14 with a boost of 0.5
            // gives a factor of 3.
            playerSpeed *= 1 + (distanceToPlayer - targetDistance) * boostBehindTarget;
        }

        wall.velocity = new Vector2(playerSpeed, 0);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            player.GetComponent<Killable>().Damage(player.GetComponent<Killable>().hp);
        }
    }

    public void Death()
    {
    }


}
