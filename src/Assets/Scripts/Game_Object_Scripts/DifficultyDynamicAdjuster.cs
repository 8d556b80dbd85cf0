/*
 * Once, in Awake, finds every Limb whose colliders on layerMask overlap this collider and
 * multiplies its bend speed and max HP by the difficulty factors. A limb is scaled once even if
 * several of its colliders overlap.
 */
using System.Collections.Generic;
using UnityEngine;

public class DifficultyDynamicAdjuster : MonoBehaviour
{
    public float difficultyHPMultiplier = 2f;
    public float difficultySpeedMultiplier = 1.2f;
    public LayerMask layerMask;

    List<Limb> limbs = new List<Limb>();

    private void Awake()
    {
        var col = GetComponent<Collider2D>();
        // Overlaps beyond 500 are not seen; results fill from index 0, so the first null marks the
        // end.
        var results = new Collider2D[500];

        var contactFilter = new ContactFilter2D();
        contactFilter.SetLayerMask(layerMask);
        contactFilter.useLayerMask = true;

        col.OverlapCollider(contactFilter, results);

        foreach(var result in results)
        {
            if (result == null) break;
            var limb = result.gameObject.GetComponentInParent<Limb>();

            if(limb != null && !limbs.Contains(limb))
            {
                limbs.Add(limb);
            }            
        }

        foreach(var limb in limbs)
        {
            limb.limbBendSpeed *= difficultySpeedMultiplier;
            // The int cast truncates: maxHP 25 with a multiplier of 1.5 gives 37.5, stored as 37.
            limb.maxHP = (int)(limb.maxHP * difficultyHPMultiplier);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
