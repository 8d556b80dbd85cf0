/*
 * Shows the current coin count in the attached Text and refreshes it on every CoinBank change
 * while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class CoinBankText : MonoBehaviour
{
    private void OnEnable()
    {
        // Refreshes on enable, because changes made while disabled were not heard.
        UpdateText();
        CoinBank.OnAmountChanged += UpdateText;
    }
    private void OnDisable()
    {
        CoinBank.OnAmountChanged -= UpdateText;
    }

    public void UpdateText()
    {
        GetComponent<Text>().text = CoinBank.amountOfCurrency.ToString();
    }
}
