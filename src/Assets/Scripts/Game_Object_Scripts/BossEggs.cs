/*
 * Boss egg that can be hit once. A static counter shared by all eggs rises on enable and falls on
 * disable or on the hit; a hit plays the sound, releases and activates a hidden monster and kicks
 * its root body, after which the egg shrinks by 6% each physics step until its x-scale is 0.18 or
 * less.
 */
using UnityEngine;

public class BossEggs : MonoBehaviour
{
    public GameObject hatchMonster;

    /// <summary>
    /// Static, so it counts eggs across every instance.
    /// </summary>
    static int numberAlive = 0;

    bool dead = false;

    void Start()
    {
        
    }

    void OnEnable()
    {
        if (!dead)
        {
            numberAlive++;
        }
    }

    void OnDisable()
    {
        // A dead egg was already subtracted in Hit, so disabling it must not subtract again.
        if (!dead)
        {
            numberAlive--;
        }
    }

    private void FixedUpdate()
    {
        if (dead && transform.localScale.x > 0.18f)
        {
            transform.localScale *= 0.94f;
        }
    }

    public void Hit()
    {
        if (dead) return;
        dead = true;
        numberAlive--;
        var sfx = GetComponent<AudioSource>();
        if (sfx) sfx.Play();

        if (hatchMonster)
        {
            // Detaching keeps the monster from inheriting the egg's shrinking scale.
            hatchMonster.transform.parent = null;
            hatchMonster.SetActive(true);
            // Requires a Limb among the monster's children.
            var master = hatchMonster.GetComponentInChildren<Limb>().root;
            if (master)
            {
                master.AddTorque(-1000, ForceMode2D.Impulse);
                master.AddForce(transform.up*100, ForceMode2D.Impulse);
            }
        }
    }
}
