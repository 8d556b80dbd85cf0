/*
 * A shop button for one Unlockable. It shows the coin balance, the cost of the next tier and the
 * tier indicators, and it handles buying. The display refreshes on enable, and while enabled it
 * also refreshes on each CoinBank.OnAmountChanged. Buying pays CoinBank, upgrades the unlockable,
 * refreshes and sends two analytics events.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreAbilityButton : MonoBehaviour 
{
    public Unlockable unlockable;

    public Button buyButton;
    public Text costText;
    public Text coinBankText;
    public Text unlockedValueText;

    [Header("Gameobjects to enable per unlocked tier, such as a colored border or a green overlay.")]
	public GameObject[] tierUnlockFeedbacks;
	[Header("Gameobjects to enable for the next tier that can be bought.")]
	public GameObject[] tierBuyableFeedbacks;

    public GameObject maxTierFeedback;
    public GameObject lockedOverlay;

    public string[] unlockableValues;

    Color originalCostTextColor;

    void Awake () 
    {
        // Kept so the cost text can go back from the red "too expensive" color.
        originalCostTextColor = costText.color;
    }

	void OnEnable()
	{
        updateCostGUI();
        updateTierGUI();

		CoinBank.OnAmountChanged += updateCostGUI;
	}

	void OnDisable()
	{
		CoinBank.OnAmountChanged -= updateCostGUI;
	}

    public void UpdateGUI() 
    {
        updateCostGUI();
        updateTierGUI();
    }

    void updateCostGUI() 
    {
        if (coinBankText) 
        {
            coinBankText.text = CoinBank.amountOfCurrency.ToString();
        }

        // An unavailable unlockable still shows the first tier's cost, because CostForNextTier
        // maps tier -1 to index 0.
        if (unlockable.IsAvailable()) 
        {
			if (unlockable.GetTier () < unlockable.maxTier) 
			{
				buyButton.interactable = true;
				costText.text = unlockable.CostForNextTier ().ToString ();
			}
			else 
			{
				buyButton.interactable = false;
				costText.text = "";
			}
        }
        else 
        {
            buyButton.interactable = true;
            costText.text = unlockable.CostForNextTier().ToString();
        }

        // At max tier CostForNextTier returns 0, so the cost text keeps its normal color.
        bool buyable = unlockable.CostForNextTier() <= CoinBank.amountOfCurrency;

        costText.color = buyable ? originalCostTextColor : new Color(0.87f, 0.1337f, 0.1f);
    }

    void updateTierGUI() 
    {
        int unlockTier = unlockable.GetTier();

		// Tier 2 lights indicators 0 and 1; tier -1 or 0 lights none.
		for (int i = 0; i < tierUnlockFeedbacks.Length; i++) 
        {
			bool active = (i < unlockTier);
            tierUnlockFeedbacks[i].SetActive(active);
        }

		// Lights only the indicator at the current tier's index, which is the next tier to buy.
		for (int i = 0; i < tierBuyableFeedbacks.Length; i++) 
		{
			bool active = (i == unlockTier);
			tierBuyableFeedbacks[i].SetActive(active);
		}

        bool isAvailable = unlockable.IsAvailable();

        if (lockedOverlay) 
        {
            lockedOverlay.SetActive(!isAvailable);
        }

        bool isMaxTier = unlockTier >= unlockable.maxTier;

        if (maxTierFeedback) 
        {
            maxTierFeedback.SetActive(isMaxTier);
        }

        if (buyButton) 
        {
            buyButton.gameObject.SetActive(!isMaxTier);
        }

        if (unlockedValueText) 
        {
            if (unlockableValues.Length > 0) 
            {
                // The clamp makes a tier past the array's end show the last value, and a negative
                // tier show the first.
                unlockedValueText.text = unlockableValues[Mathf.Clamp(unlockTier, 0, unlockableValues.Length - 1)];
            }
            else 
            {
                unlockedValueText.text = "";
            }
        }
    }

    public void BuyButtonClicked() 
    {
        // Read before upgrading, because afterwards CostForNextTier returns the next tier's price;
        // this is the amount actually spent.
        int costBeforePurchase = unlockable.CostForNextTier();

        if (CoinBank.PayCurrency(costBeforePurchase)) 
        {
            unlockable.UpgradeToNextTier();

            updateCostGUI ();
            updateTierGUI();


            // Built after the upgrade, so it names the tier just reached, as unlockable.name +
            // "_tier_" + the new tier.
            string itemId = unlockable.name + "_tier_" + unlockable.GetTier();
            string itemClass = unlockable.name; // the class of items being purchased
            UnityEngine.Analytics.AnalyticsEvent.StoreItemClick(
                UnityEngine.Analytics.StoreType.Soft,
                itemId,
                itemClass
            );
            UnityEngine.Analytics.AnalyticsEvent.ItemSpent(
                UnityEngine.Analytics.AcquisitionType.Soft,
                "ability_store",
                costBeforePurchase,
                itemId,
                itemClass
            );
        }
    }
}
