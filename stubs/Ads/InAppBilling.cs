// Stands in for the app store's in-app billing service that AdsManager sells its products through.
// No store is reached: every purchase answers unpaid, at once, through the callback. A test may set
// another answer with SetAnswer; it holds only until the world is reset (Host.Reset), so the next
// test starts unpaid again.
using System;
using UnityEngine;

public static class InAppBilling
{
    static bool paid;

    static InAppBilling()
    {
        Host.Resetting += () => paid = false;
    }

    /// <summary>Test hook: whether purchases answer paid from now on (until the world is reset).</summary>
    public static void SetAnswer(bool isPaid)
    {
        paid = isPaid;
    }

    /// <summary>Buys the product; onResult gets (paid, sku).</summary>
    public static void Purchase(string sku, Action<bool, string> onResult)
    {
        Debug.Log("InAppBilling: purchase " + sku + (paid ? " paid" : " unpaid"));
        onResult(paid, sku);
    }

    /// <summary>The store's price text for the product; empty, as no store catalogue is loaded.</summary>
    public static string GetLocalizedPrice(string sku)
    {
        return string.Empty;
    }
}
