/*
 * Menu shown after a run. On enable it shows the distance run, banks the run's coins, logs the
 * grant and resets the bonus and double-coin buttons. If the doublecoins product has a receipt,
 * both buttons are hidden and the FSM is told. ReceiveBonusCoins pays the run's coins a second
 * time, at most once per run. GoToStep2 slides the first button set away and the second set into
 * place.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

public class MenuScreen : MonoBehaviour
{
    public Text meters;
    public Vector3 buttonsOffscreenOffset=new Vector3(0,-800,0);
    public GameObject step1Buttons;
    public GameObject step2Buttons;
    public Button doubleCoinsAdButton;
    public Button doubleCoinsForeverButton;
    public GameObject bonusCoinsRoot;

    public PlayMakerFSM fsm;

    private void Awake()
    {
        // The second button set starts shifted off screen, and GoToStep2 moves it back by the
        // opposite offset.
        step2Buttons.transform.position += buttonsOffscreenOffset;
        // The bonus guard is reset here rather than on enable, so it stays set across re-enables
        // of this menu until the next load.
        RunnerData.bonusCoinsReceivedThisRun = false;
    }

    private void Update()
    {

    }

    void OnEnable()
    {
        meters.text = PlatformerCharacter2D.player.distanceFromStart.ToString("0");

        // The run's coins are banked every time the menu is enabled.
        CoinBank.RecieveCurrency(RunnerData.coinsThisRun);
        AnalyticsEvent.ItemAcquired(AcquisitionType.Soft, "death_screen", RunnerData.coinsThisRun, "coins", "coins");

        if (bonusCoinsRoot)
        {
            bonusCoinsRoot.SetActive(false);
        }
        if (doubleCoinsAdButton)
        {
            doubleCoinsAdButton.gameObject.SetActive(true);
        }
        if (doubleCoinsForeverButton)
        {
            doubleCoinsForeverButton.gameObject.SetActive(true);
        }
        // A stored receipt for doublecoins overrides the button visibility set above.
        if (CodelessIAPStoreListener.Instance.StoreController.products.WithID("doublecoins").hasReceipt)
        {
            doubleCoinsForeverButton.gameObject.SetActive(false);
            doubleCoinsAdButton.gameObject.SetActive(false);
            fsm.SendEvent("hasboughtdoublecoins");
        }
    }

	public void DoubleCoins()
	{
	}

    public void GoToStep2()
    {
        iTween.MoveBy(step1Buttons, buttonsOffscreenOffset, 0.7f);
        iTween.MoveBy(step2Buttons, -buttonsOffscreenOffset, 1f);
    }

    public void ReceiveBonusCoins()
    {
        // The flag limits the bonus to once per run; with 40 coins this run, the player banks 40
        // on enable and 40 more here.
        if (RunnerData.bonusCoinsReceivedThisRun)
        {
            return;
        }
        if (bonusCoinsRoot)
        {
            bonusCoinsRoot.SetActive(true);
        }
        if (doubleCoinsAdButton)
        {
            doubleCoinsAdButton.gameObject.SetActive(false);
        }
        if (doubleCoinsForeverButton)
        {
            doubleCoinsForeverButton.gameObject.SetActive(false);
        }

        RunnerData.bonusCoinsReceivedThisRun = true;
        CoinBank.RecieveCurrency(RunnerData.coinsThisRun);

        AnalyticsEvent.ItemAcquired(AcquisitionType.Soft, "death_screen", RunnerData.coinsThisRun, "bonus_coins", "coins");
    }
}
