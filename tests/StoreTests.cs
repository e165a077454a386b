/*
 * Checks that a coin pack pays only when Billing.paid is set and updates the coins text, and that
 * Back, with storeScene 2, returns to VehicleSelection.
 */
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
    [Fact]
    public void ACoinPackAddsItsCoinsOnlyWhenPaid()
    {
        PlayerPrefs.SetInt("CurrentCash", 500);
        GameConstantLocal.storeScene = 2;
        Load("Store");
        Do("click onClick60000");
        Assert.Equal(500, PlayerPrefs.GetInt("CurrentCash"));

        Billing.paid = true;
        Do("click onClick60000");
        Assert.Equal(60500, PlayerPrefs.GetInt("CurrentCash"));
        Assert.Equal("x 60500", Text("Coins"));
        Do("click onClickBack");
        Assert.Equal("VehicleSelection", Scene());
    }
}
