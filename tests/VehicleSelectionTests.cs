/*
 * Exercises the bus selection screen. The saved BusSelected picks which bus and buttons show, Next
 * and Previous browse and save the choice, Buy spends CurrentCash, and the shown bus turns until
 * dragged.
 */
using UnityEngine;
using Xunit;

public class VehicleSelectionTests : GameTest
{
    [Fact]
    public void OpenShowsTheSavedBusWithItsCoinsStatsAndLock()
    {
        PlayerPrefs.SetInt("CurrentCash", 1234);
        Load("VehicleSelection");
        Assert.True(Obj("Bus0").activeSelf);
        Assert.Equal("x 1234", Text("Coins"));
        // Bus 0 is owned from the start, so Select shows instead of Buy and Lock, and its speed
        // bar reads 0.25.
        Assert.Equal(0.25f, Fill(Obj("Speed").transform.GetChild(0).gameObject));
        Assert.True(Obj("Select").activeSelf);
        Assert.False(Obj("Buy").activeSelf || Obj("Lock").activeSelf || Obj("Previous").activeSelf);

        // Bus 5 is the last one: Next is hidden and its price is 1000000.
        PlayerPrefs.SetInt("BusSelected", 5);
        Load("VehicleSelection");
        Assert.True(Obj("Bus5").activeSelf);
        Assert.Equal("1000000", Text("Price"));
        Assert.True(Obj("Buy").activeSelf && Obj("Lock").activeSelf && Obj("Previous").activeSelf);
        Assert.False(Obj("Select").activeSelf || Obj("Next").activeSelf);
    }

    [Fact]
    public void NextAndPreviousBrowseAndSaveTheBus()
    {
        Load("VehicleSelection");
        Do("click OnClickNext");
        Assert.Equal(1, PlayerPrefs.GetInt("BusSelected"));
        Assert.True(Obj("Bus1").activeSelf && Obj("Lock").activeSelf && Obj("Previous").activeSelf);
        Assert.False(Obj("Bus0").activeSelf);
        Assert.Equal("50000", Text("Price"));
        Assert.Equal(0.6f, Fill(Obj("Braking").transform.GetChild(0).gameObject));

        Do("click OnClickPrevious");
        Assert.Equal(0, PlayerPrefs.GetInt("BusSelected"));
        Assert.True(Obj("Bus0").activeSelf && Obj("Select").activeSelf);
    }

    [Fact]
    public void BuyTakesThePriceOrShowsInsufficientCash()
    {
        PlayerPrefs.SetInt("CurrentCash", 60000);
        Load("VehicleSelection");
        // Bus 1 costs 50000, so buying it from 60000 leaves 10000, which is too little for bus 2;
        // the failed buy leaves Bus2 at 0.
        Do("click OnClickNext", "click OnClickBuy");
        Assert.True(Obj("Confirmation").activeSelf);
        Do("click OnClickBuyYes");
        Assert.Equal(1, PlayerPrefs.GetInt("Bus1"));
        Assert.Equal("x 10000", Text("Coins"));
        Assert.True(Obj("Select").activeSelf && Obj("Buses").activeSelf);

        Do("click OnClickNext", "click OnClickBuy", "click OnClickBuyYes");
        Assert.True(Obj("InsufficientCash").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Bus2"));
        // Dismissing the warning and answering No closes both panels without touching the cash.
        Do("click OnClickInsufficientOK", "click OnClickBuy", "click OnClickBuyNo");
        Assert.False(Obj("InsufficientCash").activeSelf || Obj("Confirmation").activeSelf);
        Assert.Equal(10000, PlayerPrefs.GetInt("CurrentCash"));
    }

    [Fact]
    public void TheBusTurnsByItselfUntilATouchDragsIt()
    {
        Load("VehicleSelection");
        Transform bus = Obj("Bus0").transform;
        Do("wait 1");
        // One second of turning on its own gives -22.5; after a touch of 10 and one more second,
        // the angle is lower by 15.45 in all.
        Assert.Equal(-22.5f, bus.eulerAngles.y, 2);
        Do("touch 10", "wait 1");
        Assert.Equal(-22.5f - 0.45f - 15f, bus.eulerAngles.y, 2);
    }

    [Fact]
    public void SelectShowsAnInterstitialAndDrivesTheSelectedBus()
    {
        PlayerPrefs.SetInt("Bus1", 1);
        Load("VehicleSelection");
        Do("click OnClickNext");
        // OnClickSelect is called directly: the Loading panel shows at once, while the scene
        // change and its interstitial happen on the next Engine.Frame.
        Object.FindObjectOfType<VehicleSelection>().OnClickSelect();
        Assert.True(Obj("Loading").activeSelf);
        Engine.Frame();
        Assert.Contains("ads: show static interstitial", output.ToString());
        Assert.Equal("GamePlay", Scene());
        Assert.True(Obj("Bus1").activeSelf);
    }

    [Fact]
    public void StoreAndBackLeaveTheScreen()
    {
        Load("VehicleSelection");
        Do("click OnClickStore");
        Assert.Equal("Store", Scene());
        Do("click onClickBack");
        Assert.Equal("VehicleSelection", Scene());
        // On the screen itself, Back goes to LevelSelection, while the store's back button returns
        // here.
        Do("click OnClickBack");
        Assert.Equal("LevelSelection", Scene());
    }
}
