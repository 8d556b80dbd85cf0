/*
 * Turns on abilities of the static PlatformerCharacter2D.player for a given tier. The Temp methods
 * grant tier 1 only when the ability is not already on.
 */
using UnityEngine;

public class UnlockHelper : MonoBehaviour
{
    public void TempUnlockDoubleJump()
    {
        if(PlatformerCharacter2D.player.numberOfJumpCharges < 2)
            EnableDoubleJump(1);
    }

    public void TempUnlockTeleport()
    {
        if(!PlatformerCharacter2D.player.GetComponent<MobileRunnerControls>().canTeleport)
            EnableTeleport(1);
    }

    public void TempUnlockShooting()
    {
        if(!PlatformerCharacter2D.player.GetComponent<MobileRunnerControls>().canShoot)
            EnableShooting(1);
    }

    public void EnableDoubleJump(int tier)
    {
        // Tier 1 gives 2 jump charges, tier 2 gives 3.
        PlatformerCharacter2D.player.numberOfJumpCharges = 1 + tier;
    }

    public void EnableTeleport(int tier)
    {
        PlatformerCharacter2D.player.GetComponent<MobileRunnerControls>().canTeleport = true;

        Spell spell = SpellCollection.instance.GetSpell(0);

        // Tiers outside 1..3 enable teleport but leave spell 0's cooldownReduction unchanged.
        if (tier == 1)
        {
            spell.cooldownReduction = 0f;
        }
        else if (tier == 2)
        {
            spell.cooldownReduction = 50f;
        }
        else if (tier == 3)
        {
            spell.cooldownReduction = 120f;
        }
    }

    public void EnableShooting(int tier)
    {
        MobileRunnerControls controls = PlatformerCharacter2D.player.GetComponent<MobileRunnerControls>();
        controls.canShoot = true;
        // The spell index equals the tier; other tiers keep the previous index.
        if (tier == 1)
        {
            controls.shootWithSpellIndex = 1;
        }
        else if (tier == 2)
        {
            controls.shootWithSpellIndex = 2;
        }
        else if (tier == 3)
        {
            controls.shootWithSpellIndex = 3;
        }
    }

    public void UnlockUnlockable(Unlockable unlockable)
    {
        if (!unlockable.IsAvailable())
        {
            unlockable.SetTier(1);
            UnityEngine.Analytics.AnalyticsEvent.TutorialComplete(unlockable.uniqueID);
        }
        // Sent on every call, even when the unlockable was already available.
        UnityEngine.Analytics.AnalyticsEvent.LevelComplete(WorldCompositor.instance.currentLevel);
    }
}
