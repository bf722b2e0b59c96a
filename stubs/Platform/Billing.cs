// Stands in for the platform billing SDK: answers unpaid unless a test's own call sets it to paid.
using System.Reflection;
using UnityEngine;

public static class Billing
{
    private static bool answerPaid;
    private static int lastBillingId;

    // Only a test calls this.
    public static void SetAnswerPaidForTest(bool paid)
    {
        answerPaid = paid;
    }

    // Asks for sku; when paid, calls the buyer's OnPaymentSuccess(billingId, data). Returns whether it was paid.
    public static bool Pay(string sku, GameObject buyer)
    {
        if (!answerPaid)
        {
            Debug.Log("Billing: " + sku + " not paid");
            return false;
        }
        lastBillingId++;
        foreach (var behaviour in buyer.GetComponents<MonoBehaviour>())
        {
            var method = behaviour.GetType().GetMethod("OnPaymentSuccess", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(behaviour, new object[] { lastBillingId, sku });
            }
        }
        return true;
    }
}
