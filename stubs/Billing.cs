// Stand-in for the app store's billing service, which can't be had here: every purchase answers
// unpaid. Only a test's own call may set paid; no start argument, setting or file does.
using UnityEngine;

public static class Billing
{
    public static bool paid;

    /// <summary>Asks the store to buy a product; true only when it was paid.</summary>
    public static bool Purchase(string product)
    {
        Debug.Log("billing: " + product + (paid ? " paid" : " not paid"));
        return paid;
    }
}
