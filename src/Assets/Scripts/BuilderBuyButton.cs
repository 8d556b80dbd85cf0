using UnityEngine;

public class BuilderBuyButton : MonoBehaviour
{
    public static System.Action OnBuyMonster;

    // Called by the buy button of the monster builder.
    public void BuyMonster()
    {
        if (OnBuyMonster != null)
        {
            OnBuyMonster();
        }
    }
}
