/*
 * Keeps the coin and heart counts as text in SaveData, so every read parses the stored string and
 * every write stores the new number back. Both setters are private, so other code changes the
 * counts only through RecieveCurrency, PayCurrency, RecieveHearts and PayHeart. Coins and hearts
 * raise the same OnAmountChanged callback. A write raises it only when a listener exists and the
 * new value differs from the stored one.
 */
using UnityEngine;

public class CoinBank : MonoBehaviour
{

    public static int amountOfCurrency
    {
        get { return int.Parse(SaveData.GetString(SaveData.Key.Coins)); }
        private set
        {
            var shouldTriggerChange = false;
            // The old value is read before the store, so the comparison sees the previous count;
            // writing 5 over 5 saves but raises nothing.
            if (OnAmountChanged != null && value != amountOfCurrency)
            {
                shouldTriggerChange = true;
            }
            SaveData.SetString(SaveData.Key.Coins, value.ToString());
            if (shouldTriggerChange)
            {
                OnAmountChanged();
            }
        }
    }

    public static System.Action OnAmountChanged;

    public static System.Action OnCannotAfford;

    public static void RecieveCurrency(int amount)
    {
        amountOfCurrency += amount;
    }

    public static bool PayCurrency(int amount)
    {
        if (amountOfCurrency >= amount)
        {
            amountOfCurrency -= amount;
            return true;
        }

        // A failed payment leaves the coins untouched, notifies any OnCannotAfford listener, then
        // returns false.
        if (OnCannotAfford != null)
        {
            OnCannotAfford();
        }
        return false;
    }

    public static bool CanBuy(int amount)
    {
        if (amountOfCurrency >= amount)
        {
            return true;
        }
        return false;
    }

    public static int amountOfHearts
    {
        get { return int.Parse(SaveData.GetString(SaveData.Key.life)); }
        private set
        {
            var shouldTriggerChange = false;
            if (OnAmountChanged != null && value != amountOfHearts)
            {
                shouldTriggerChange = true;
            }
            SaveData.SetString(SaveData.Key.life, value.ToString());
            if (shouldTriggerChange)
            {
                OnAmountChanged();
            }
        }
    }

    public static void RecieveHearts(int amount)
    {
        amountOfHearts += amount;
    }

    public static bool PayHeart()
    {
        // A heart payment needs at least one heart, and failing raises no cannot-afford callback.
        if (amountOfHearts >= 1)
        {
            amountOfHearts--;
            return true;
        }
        return false;
    }

    public static bool CanResurect()
    {
        if (amountOfHearts >= 1)
        {
            return true;
        }
        return false;
    }
}
