/*
 * Exposes the static CoinBank operations as instance methods, so scene objects such as UI events
 * can call them. It also forwards CoinBank's cannot-afford callback to a UnityEvent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class CoinBankHelper : MonoBehaviour
{
    public bool attachEvent;

    public UnityEvent OnCannotAfford = new UnityEvent();

    private void Start()
    {
        // Subscribes only when attachEvent is set; OnDestroy removes the handler either way, which
        // does nothing if it was never added.
        if (attachEvent)
        {
            CoinBank.OnCannotAfford += CannotAfford;
        }
    }

    private void OnDestroy()
    {
        CoinBank.OnCannotAfford -= CannotAfford;
    }

    // adds money over time, one coin per frame
    public void ReceiveCurrency(int amount)
    {
        StartCoroutine(ReciveMoneyOnePerFrame(amount));
    }

    public void PayCurrency(int amount)
    {
        CoinBank.PayCurrency(amount);
    }

    public void Resurrect()
    {
        CoinBank.PayHeart();
    }

    public void RecieveHeart(int amount)
    {
        CoinBank.RecieveHearts(amount);
    }

    public void CannotAfford()
    {
        if (OnCannotAfford != null)
        {
            OnCannotAfford.Invoke();
        }
    }

    /// <summary>
    /// Adds one coin per frame until the total is reached, and each coin raises OnAmountChanged. A
    /// grant of 3 finishes on the third frame, and an amount of 0 or less gives nothing.
    /// Deactivating or destroying this object stops the coroutine before the grant is complete.
    /// </summary>
    IEnumerator ReciveMoneyOnePerFrame(float total)
    {
        float given = 0;
        while (total > given)
        {
            CoinBank.RecieveCurrency(1);
            given += 1;
            yield return null;
        }
    }
}
