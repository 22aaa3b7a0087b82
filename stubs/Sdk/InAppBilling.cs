// Stand-in for the store's in-app billing SDK: nothing is charged; a purchase is answered unpaid unless a test set TestPays.
using System;
using UnityEngine;

public static class InAppBilling
{
    // Test hook: only a test sets it, to have purchases answered paid.
    public static bool TestPays;

    public static void Purchase(string productId, Action<string, bool> onResult)
    {
        bool paid = TestPays;
        Debug.Log("Billing " + productId + ": " + (paid ? "paid" : "not paid"));
        onResult(productId, paid);
    }
}
