/*
 * Keeps the coin balance as a string in SaveData under Key.Coins, with cloud flags set, and shows
 * it in txt with a "$" prefix. Each read parses the stored value. Each write saves and then
 * refreshes the text. Part unlocks are stored per part number as "1".
 */
using UnityEngine;
using UnityEngine.UI;

public class UserContainer : MonoBehaviour
{
	// Use this for initialization
	private void Start () {
        updateCurrencyText();
	}
    public int startMoney = 0;
    public int amountOfCurrency
    {
        get 
        {
            // Falls back to startMoney when nothing has been saved.
            return int.Parse(SaveData.GetString(SaveData.Key.Coins, startMoney.ToString(), "", cloudData: true, overwriteCloud : true));
        }
        private set
        {
	        SaveData.SetString(SaveData.Key.Coins, value.ToString(), "", cloudData: true, overwriteCloud : true);
	        updateCurrencyText();
        }
    }

    public Text txt;

    private void updateCurrencyText()
    {
        txt.text = "$" + amountOfCurrency.ToString();
    }

    void Awake ()
    {

    }

    void Update () 
    {
        
    }

    public void RecieveCurrency(int amount)
    {
        // A read, an add and a write through the property, which saves and updates the text.
        amountOfCurrency += amount;
    }

    public bool PayCurrency(int amount)
    {
        // Deducts nothing unless the full amount is there.
        if (amountOfCurrency >= amount)
        {
            amountOfCurrency -= amount;
            return true;
        }
        return false;
    }

    public bool CanBuy(int amount)
    {
        return amountOfCurrency >= amount;
    }

    public bool UnlockPart(ushort partNumber)
    {
        // Already unlocked parts return true without charging.
        if (IsPartUnlocked(partNumber))
        {
            return true;
        }

        PartCatalogueEntry partData = MM_Manager.instance.partCatalogue.getEntry(partNumber);

        // Disabled parts cannot be bought and cost nothing.
        if(partData.disabled)
            return false;
        
        bool hasEnoughMoney = PayCurrency(partData.unlockCost);

        if(hasEnoughMoney)
            SaveData.SetString(SaveData.Key.PartUnlock, "1", partNumber.ToString(), cloudData: true, overwriteCloud : true);
        
        return hasEnoughMoney;
    }

    public bool IsPartUnlocked(ushort partNumber)
    {
        //easy hack to make it no lock if the unlock cost is 0
        if (MM_Manager.instance.partCatalogue.getEntry(partNumber).unlockCost == 0)
        {
            return true;
        }
        // A part with no saved entry reads the default "0" and counts as locked.
        return "1" == SaveData.GetString(SaveData.Key.PartUnlock, "0", partNumber.ToString(), true, true);
    }
}
