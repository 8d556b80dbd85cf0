/*
 * While the player is within aggroRange, counts down physics time and starts a spawn coroutine,
 * first after timeToFirstSpawn and then every spawnIntervalMin to spawnIntervalMax seconds.
 * Leaving range pauses the countdown rather than resetting it. Each spawn plays a sound, swells
 * the mouth, instantiates the monster, pushes its root limb down, swells further, then shrinks
 * back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossMouth : MonoBehaviour
{
    public GameObject monsterPrefab;
    public float timeToFirstSpawn = 15f;
    public float spawnIntervalMin = 3f;
    public float spawnIntervalMax = 5f;
    public float hatchPushForce = 200f;
    public float aggroRange = 30f;
    public float stretchFactor = 1.8f;
    GameObject player;
    float spawnTimer = 0f;
    // Start is called before the first frame update
    void Start()
    {
        // Requires a Player-tagged object at Start; FixedUpdate reads its position every step.
        player = GameObject.FindGameObjectWithTag("Player");
        spawnTimer = timeToFirstSpawn;
    }

    void FixedUpdate()
    {
        if (Vector3.Distance(player.transform.position, transform.position) < aggroRange)
        {
            spawnTimer -= Time.fixedDeltaTime;
            if (spawnTimer <= 0f)
            {
                StartCoroutine(Spawn());
                spawnTimer = Random.Range(spawnIntervalMin, spawnIntervalMax);
            }
        }
    }

    public IEnumerator Spawn()
    {
        if (!monsterPrefab) yield break;

        var sfx = GetComponent<AudioSource>();
        if (sfx) sfx.Play();

        float originalScaleX = transform.localScale.x;
        // With stretchFactor 1.8 this is 1.4: from scale 1, growing 4% per step passes 1.4 after 9
        // steps (1.04^9 ≈ 1.42), and only then is the monster spawned.
        float halfStretchFactor = (1f + stretchFactor) * 0.5f;
        while (transform.localScale.x < originalScaleX*halfStretchFactor)
        {
            transform.localScale *= 1.04f;
            yield return new WaitForFixedUpdate();
        }

        // The prefab needs a Limb among its children, whose root receives the downward push.
        var master = Instantiate(monsterPrefab, transform.position, monsterPrefab.transform.rotation).GetComponentInChildren<Limb>().root;
        master.AddForce(Vector3.down*hatchPushForce,ForceMode2D.Impulse);

        // The mouth then grows 2% per step until it reaches the full stretchFactor.
        while (transform.localScale.x < originalScaleX * stretchFactor)
        {
            transform.localScale *= 1.02f;
            yield return new WaitForFixedUpdate();
        }

        // Shrinking 1.4% per step ends at or just under the original width, not exactly on it.
        while (transform.localScale.x > originalScaleX)
        {
            transform.localScale *= 0.986f;
            yield return new WaitForFixedUpdate();
        }
    }
}
