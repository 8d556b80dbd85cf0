/*
 * Turns gesture callbacks into jumps and spell casts, and raises the character's top speed
 * steadily during the run.
 */
using UnityEngine;

[RequireComponent(typeof(PlatformerControls))]
public class MobileRunnerControls:MonoBehaviour
{
    public float speedIncrementPerSecond = 0.1f;
    private PlatformerControls controls;
    private PlatformerCharacter2D character;

    public bool canShoot=true;
    public bool canTeleport=true;

	[Header("TMP: Tier 1/2/3 use index 1/2/3 in SpellCollection. Spell 0 is teleport.")]
	public int shootWithSpellIndex=1;

    private float timeElapsed;
    private float startSpeed;

    void Awake()
    {
        controls = GetComponent<PlatformerControls>();
        character = GetComponent<PlatformerCharacter2D>();
        // The starting speed is stored once, so the gain is linear in elapsed time and does not
        // compound; at 0.1 per second, a start of 10 becomes 13 after 30 seconds.
        startSpeed = character.m_MaxSpeed;
    }

    void FixedUpdate()
    {
        timeElapsed += Time.fixedDeltaTime;
        // This overwrites m_MaxSpeed every physics step while the component is enabled;
        // IntroScreen disables the component when it sets the speed to 0, so the zero holds.
        character.m_MaxSpeed = startSpeed + timeElapsed * speedIncrementPerSecond;

    }

    void Update()
    {
        
    }

    public void OnJumpGesture(DigitalRubyShared.GestureRecognizer gesture)
    {
        if (gesture.State == DigitalRubyShared.GestureRecognizerState.Ended)
        {
            controls.Jump();
        }
    }

    public void OnShootGesture(DigitalRubyShared.GestureRecognizer gesture)
    {
        // Both spell gestures act only when the gesture has ended and are gated by their flag; the
        // jump gesture has no such flag.
        if (gesture.State == DigitalRubyShared.GestureRecognizerState.Ended && canShoot)
        {
            controls.CastSpell(shootWithSpellIndex);
        }
    }

    public void OnTeleportGesture(DigitalRubyShared.GestureRecognizer gesture)
    {
        if (gesture.State == DigitalRubyShared.GestureRecognizerState.Ended && canTeleport)
        {
            controls.CastSpell(0);
        }
    }
}
