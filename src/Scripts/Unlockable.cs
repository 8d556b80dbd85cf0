/*
 * A ScriptableObject that holds one ability's tier prices and maximum tier. Its availability and
 * tier are stored in the UnlockManager singleton, keyed by this asset; the methods here read and
 * write through it. A tier below zero is treated as not yet available.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Unlockable", menuName = "CarryCastle/Unlockable")]
public class Unlockable : ScriptableObject
{
    public int[] costPerTier = new int[] { 50, 200, 1000 };
    public int maxTier = 3;
    public string uniqueID;

    public bool IsAvailable()
    {
        return UnlockManager.instance.IsAbilityAvailable(this);
    }

    public int GetTier()
    {
        return UnlockManager.instance.GetAbilityTier(this);
    }

    //tier starts at 0
    public void SetTier(int tier)
    {
        if (tier > maxTier) 
        {
            tier = maxTier;
        }
		UnlockManager.instance.SetAbilityTier (this, tier);
    }

    public void SetAvailable(bool available)
    {
		UnlockManager.instance.SetAbilityAvailable (this, available);
    }

    public void UpgradeToNextTier(bool alsoMakeAvailable = true)
    {
        int currentTier = GetTier();

        // Example: tier -1 with alsoMakeAvailable marks the asset available, then SetTier(0)
        // follows.
        if (currentTier < 0)
        {
            if (alsoMakeAvailable)
            {
                SetAvailable(true);
            }
            else
            {
                return;
            }
        }

		if (currentTier < maxTier) 
		{
			SetTier (currentTier + 1);
		}
    }

    public int CostForNextTier()
    {
        int currentTier = GetTier();
        // Tiers -1 and 0 both cost costPerTier[0]. With the defaults, tier 3 is past the array and
        // costs 0.
        if (currentTier == -1) 
        {
            currentTier = 0;
        }
        if (currentTier >= costPerTier.Length) 
        {
            return 0;
        }
        return costPerTier[currentTier];
    }
}
