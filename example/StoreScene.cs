// The ability store scene: the coin bank, the hearts and a buy button per ability.
using UnityEngine;
using UnityEngine.UI;

public static class StoreScene
{
    public static void Build()
    {
        var manager = Make.UnlockManager();
        var canvas = Make.Obj("Canvas").transform;
        Make.Obj("CoinBankText", canvas).AddComponent<CoinBankText>();

        // Made inactive, so the notice stays hidden until the helper reports a price that cannot
        // be paid; nothing in this scene hides it again.
        var cantAfford = Make.Obj("CantAfford", canvas, false);
        var helper = Make.Obj("CoinBankHelper").AddComponent<CoinBankHelper>();
        helper.attachEvent = true;
        helper.OnCannotAfford.AddListener(() => cantAfford.SetActive(true));

        // Each ability gets four value labels and, in AbilityButton, three tier feedbacks of each
        // kind.
        AbilityButton("DoubleJump", manager.doubleJump, canvas, "Single jump", "Double jump", "Triple jump", "Quadruple jump");
        AbilityButton("FirstSpell", manager.firstSpell, canvas, "No spell", "Light spear", "Light spear II", "Light spear III");
        AbilityButton("Teleport", manager.teleport, canvas, "No teleport", "Teleport", "Teleport +50%", "Teleport +120%");

        // ClearProgress is given all three abilities the UnlockManager holds.
        Make.Obj("ClearProgress").AddComponent<ClearProgress>().toBeCleared = new[] { manager.doubleJump, manager.firstSpell, manager.teleport };

        var hearts = Make.Obj("HeartManager").AddComponent<HeartManager>();
        // The daily life menu starts inactive.
        hearts.dailyLifeMenu = Make.Obj("DailyLifeMenu", canvas, false);
    }

    static void AbilityButton(string name, Unlockable unlockable, Transform canvas, params string[] values)
    {
        var root = Make.Obj(name + "Store", canvas).transform;
        var button = root.gameObject.AddComponent<StoreAbilityButton>();
        button.unlockable = unlockable;
        // The Buy button calls BuyButtonClicked on this ability's own StoreAbilityButton.
        button.buyButton = Make.Button(name + "Buy", root, button.BuyButtonClicked);
        button.costText = Make.Text(name + "Cost", root);
        button.coinBankText = Make.Text(name + "Coins", root);
        button.unlockedValueText = Make.Text(name + "Value", root);
        // The tier and buyable feedbacks start inactive, named Tier1 to Tier3 and Buyable1 to
        // Buyable3 under the ability's root.
        button.tierUnlockFeedbacks = Make.Objs(name + "Tier", root, 3, false);
        button.tierBuyableFeedbacks = Make.Objs(name + "Buyable", root, 3, false);
        button.maxTierFeedback = Make.Obj(name + "MaxTier", root, false);
        // Made active, so the locked overlay shows from the start.
        button.lockedOverlay = Make.Obj(name + "Locked", root);
        button.unlockableValues = values;
    }
}
