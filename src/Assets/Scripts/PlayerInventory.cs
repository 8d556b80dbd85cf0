/*
 * Keeps the coins of the current run in the static RunnerData, resets them when the player wakes,
 * and collects any Coins the player's trigger touches.
 */
using UnityEngine;

public class PlayerInventory : MonoBehaviour
{
    // The coins of this run, banked by the death screen.
    public int Money
    {
        get { return RunnerData.coinsThisRun; }
        set { RunnerData.coinsThisRun = value; }
    }

    void Awake()
    {
        Money = 0;
    }

    public void AddMoney(int amount)
    {
        Money += amount;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Looks in the parents too, so a collider on a child of the coin still counts.
        Coins coins = collision.GetComponentInParent<Coins>();
        if (coins != null)
        {
            coins.TakeMoney(this);
        }
    }
}
