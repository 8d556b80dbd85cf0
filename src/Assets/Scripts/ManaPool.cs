/*
 * Regenerates mana in fixed ticks and shows the amount in a Text; Spend deducts the cost only when
 * the pool covers it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManaPool : MonoBehaviour
{
    public float mana;
    public float manaPerSecond = 10f;
    public float ticksPerSecond = 1f;
    public Text text;
    private float tickTimer;

    // Update is called once per frame
    void FixedUpdate()
    {
        tickTimer -= Time.fixedDeltaTime;

        if (tickTimer <= 0)
        {
            // With 10 mana per second and 2 ticks per second, each tick adds 5; adding to the
            // timer instead of resetting it keeps leftover time.
            float per_tick = 1f / ticksPerSecond;
            tickTimer += per_tick;
            mana += manaPerSecond * per_tick;
            // The label refreshes only on ticks, so a Spend shows at the next tick.
            text.text = "ϟ " + mana.ToString();
        }
    }

    public bool CanAfford(float cost)
    {
        return cost <= mana;
    }

    public bool Spend(float cost)
    {
        if (CanAfford(cost))
        {
            mana -= cost;
            return true;
        }
        else
        {
            return false;
        }
    }
}
