/*
 * At start, reads the tiers of the double jump, first spell and teleport abilities from
 * UnlockManager. It tells the required UnlockHelper to enable each ability whose tier is above
 * zero and passes it the tier.
 */
using UnityEngine;

[RequireComponent(typeof(UnlockHelper))]
public class EnableRunnerAbilities : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        UnlockHelper unlockHelper = GetComponent<UnlockHelper>();
        if (unlockHelper)
        {
            int t;
            t = UnlockManager.instance.GetAbilityTier(UnlockManager.instance.doubleJump);
            // A tier of 0 or less leaves that ability off.
            if (t > 0)
            {
                unlockHelper.EnableDoubleJump(t);
            }

            t = UnlockManager.instance.GetAbilityTier(UnlockManager.instance.firstSpell);
            if (t > 0)
            {
                unlockHelper.EnableShooting(t);
            }

            t = UnlockManager.instance.GetAbilityTier(UnlockManager.instance.teleport);
            if (t > 0)
            {
                unlockHelper.EnableTeleport(t);
            }
        }

    }
}
