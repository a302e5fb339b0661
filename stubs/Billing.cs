// Stand-in for the app store's billing: every purchase answers unpaid. Only a test's own call to
// PayForTest makes the purchases after it pay.
using UnityEngine;

public static class Billing
{
    static bool paid;

    public static void PayForTest(bool value)
    {
        paid = value;
    }

    /// <summary>
    /// Asks the store for the product; true only when it is paid.
    /// </summary>
    public static bool Buy(string product)
    {
        Debug.Log("billing stand-in: " + product + (paid ? " paid" : " not paid"));
        return paid;
    }
}
