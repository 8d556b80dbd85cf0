/*
 * Acts once when the player enters it: every monster body that has a Killable is killed and time
 * slows briefly. Then the particles and sound play, the sprite hides, and the object is destroyed
 * two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KillMonstersOnScreen : MonoBehaviour
{
    public bool activated;
    public Cinemachine.CinemachineImpulseSource shaker;

    private void OnTriggerEnter2D(Collider2D collision)
    {
		// activated stops a second entry during the two seconds before destruction from repeating
		// the effect.
		if (collision.tag=="Player" && !activated)
        {
            activated = true;
            MonsterMind[] minds = FindObjectsOfType<MonsterMind>();
            foreach (MonsterMind m in minds)
            {
                if (m != null && m.body != null)
                {
                    if (m.body.GetComponent<Killable>())
                    {
                        m.body.GetComponent<Killable>().Kill();
                    }
                }
            }

            StartCoroutine(SlowMotion(.11f));

            GetComponent<ParticleSystem>().Play();
            GetComponent<AudioSource>().Play();
            GetComponent<SpriteRenderer>().enabled = false;

            shaker.GenerateImpulse(new Vector3(11,12,0));

            Destroy(gameObject,2);
        }
    }

	/// <summary>
	/// WaitForSeconds counts scaled time, so at a time scale of 0.2 the 0.11 second wait lasts
	/// about 0.55 seconds of real time.
	/// </summary>
	static IEnumerator SlowMotion(float timeToWait)
	{
		Time.timeScale = .2f;
		yield return new WaitForSeconds (timeToWait);
		Time.timeScale = 1.0f;
	}
}
