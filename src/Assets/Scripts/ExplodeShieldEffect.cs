/*
 * Kills any living Killable that is not tagged Player when its collider enters this trigger. The
 * kill emits a particle burst at the hit point and plays an optional camera impulse and sound.
 */
using UnityEngine;

public class ExplodeShieldEffect : MonoBehaviour
{
    public ParticleSystem killParticles;
    public int killParticlesBurst=30;
	public AudioSource killSound;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Killable k = null;
        MonsterMind mind = collision.GetComponentInParent<MonsterMind>();

        // A monster hit on any part is killed through the Killable on its mind's body; other
        // colliders use the nearest Killable on or above them.
        if (mind != null && mind.body != null && mind.body.GetComponent<Killable>() != null)
        {
            k = mind.body.GetComponent<Killable>();
        }
        else
        {
            k = collision.GetComponentInParent<Killable>();
        }

        // Skipping dead targets stops repeated trigger entries from replaying the burst and the
        // sound.
        if (k != null && k.tag != "Player" && k.dead == false)
        {
            killParticles.transform.position = collision.transform.position;
            killParticles.Emit(killParticlesBurst);
            k.Kill();

            if (GetComponent<Cinemachine.CinemachineImpulseSource>())
            {
                GetComponent<Cinemachine.CinemachineImpulseSource>().GenerateImpulse();
            }

			if (killSound != null)
			{
				killSound.Play ();
			}
        }
    }
}
