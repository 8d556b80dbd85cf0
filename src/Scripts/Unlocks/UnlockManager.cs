/*
 * Stores each Unlockable's ability tier in SaveData as a string keyed by its uniqueID, where -1
 * (also the default when nothing is saved) means unavailable and 0 or above means available.
 */
using UnityEngine;

public class UnlockManager : MonoBehaviour {
    // a class that manages unlocking all different stuff in the game
    
    public Unlockable doubleJump;
    public Unlockable firstSpell;
    public Unlockable teleport;

    public static UnlockManager instance;
    
    void Awake() {
        instance = this;
    }
	    
    public void SetAbilityAvailable(Unlockable unlockable, bool available) {
        bool lastAvailability = IsAbilityAvailable(unlockable);
        // Writes only on a change, so making an ability available again keeps a tier above 0
        // instead of resetting it.
        if (available != lastAvailability) {
            int tierToSave = available ? 0 : -1;
            SetAbilityTier(unlockable, tierToSave);
        }
    }
    
    public bool IsAbilityAvailable(Unlockable unlockable) {
        return GetAbilityTier(unlockable) >= 0;
    }
    
    public void SetAbilityTier(Unlockable unlockable, int tier) {
        SaveData.SetString(SaveData.Key.AbilityTier, "" + tier, unlockable.uniqueID);
    }

    public int GetAbilityTier(Unlockable unlockable) {
        return int.Parse(SaveData.GetString(SaveData.Key.AbilityTier, "-1", unlockable.uniqueID));
    }
}
