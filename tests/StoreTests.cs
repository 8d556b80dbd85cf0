// J1 to J3: the coin bank, the hearts and the ability store, played in the store scene.
using UnityEngine;
using Xunit;

public class StoreTests
{
    [Fact]
    public void CoinBankTakesACoinAFramePaysOnlyWhatItHoldsAndKeepsItForTheNextRun()
    {
        var play = new Play("store");
        // One frame after receiving 3, the bank text shows 1, so coins come in one per frame.
        play.Do("frames 1", "call CoinBankHelper ReceiveCurrency 3");
        Assert.Equal("1", play.Text("CoinBankText"));
        // After 5 more frames all 3 have arrived; paying 2 leaves 1 and does not show CantAfford.
        play.Do("frames 5", "call CoinBankHelper PayCurrency 2");
        Assert.Equal("1", play.Text("CoinBankText"));
        Assert.False(play.Active("CantAfford"));
        // Paying 5 with 1 held is refused: the balance stays and CantAfford shows.
        play.Do("call CoinBankHelper PayCurrency 5");
        Assert.Equal("1", play.Text("CoinBankText"));
        Assert.True(play.Active("CantAfford"));

        // A new play on the same prefs file reads the saved balance.
        Assert.Equal("1", new Play("store", play.Prefs).Text("CoinBankText"));
    }

    [Fact]
    public void HeartsAreGrantedOnceTheDailyMenuOpensOnceADayAndResurrectNeedsAHeart()
    {
        var play = new Play("store");
        // Granting 2 hearts and resurrecting once leaves 6, and the daily menu opens.
        play.Do("frames 1", "call CoinBankHelper RecieveHeart 2", "call CoinBankHelper Resurrect");
        Assert.Equal(6, CoinBank.amountOfHearts);
        Assert.True(play.Active("DailyLifeMenu"));

        // The second load on the same prefs grants nothing more and keeps the menu closed.
        var next = new Play("store", play.Prefs);
        next.Do("frames 1");
        Assert.Equal(6, CoinBank.amountOfHearts);
        Assert.False(next.Active("DailyLifeMenu"));
        // Seven resurrections from 6 hearts end at 0, so the count does not go below zero.
        for (int i = 0; i < 7; i++)
        {
            next.Do("call CoinBankHelper Resurrect");
        }
        Assert.Equal(0, CoinBank.amountOfHearts);
    }

    [Fact]
    public void BuyingPaysEachTierUpToTheMaxAndClearProgressLocksAgain()
    {
        var play = new Play("store");
        play.Do("frames 1", "click TeleportBuy");
        Assert.True(play.Active("CantAfford"));
        Assert.True(play.Active("TeleportLocked"));
        // A cost that cannot be paid is drawn with a low green channel, while an affordable one
        // has a green channel of 1.
        Assert.True(((Color)play.Get("TeleportCost", "Text", "color")).g < 0.2f);

        // 400 frames let all 400 coins arrive. The two clicks spend 400 - 300 = 100 and unlock
        // tier 1, whose next cost shows as 200.
        play.Do("call CoinBankHelper ReceiveCurrency 400", "frames 400", "click TeleportBuy", "click TeleportBuy");
        Assert.Equal("300", play.Text("CoinBankText"));
        Assert.False(play.Active("TeleportLocked"));
        Assert.True(play.Active("TeleportTier1"));
        Assert.Equal("Teleport", play.Text("TeleportValue"));
        Assert.Equal("200", play.Text("TeleportCost"));
        Assert.Equal(1f, ((Color)play.Get("TeleportCost", "Text", "color")).g);

        // After another 1000 coins the clicks end at 100 held, so 300 + 1000 - 100 = 1200 is spent
        // to reach the max tier, which hides the buy button.
        play.Do("click TeleportBuy", "call CoinBankHelper ReceiveCurrency 1000", "frames 1000", "click TeleportBuy");
        Assert.Equal("100", play.Text("CoinBankText"));
        Assert.Equal("Teleport +120%", play.Text("TeleportValue"));
        Assert.True(play.Active("TeleportMaxTier"));
        Assert.False(play.Active("TeleportBuy"));

        // Clearing progress does not refresh the GUI by itself, so UpdateGUI is called before
        // checking the locked state.
        play.Do("call ClearProgress ClearProgressNow", "call TeleportStore UpdateGUI");
        Assert.True(play.Active("TeleportLocked"));
        Assert.Equal("No teleport", play.Text("TeleportValue"));
    }
}
