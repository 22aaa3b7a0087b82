/*
 * Starts an in-app purchase and runs billingSucceed once, only when the purchase was paid.
 */
using System;

namespace BeldeVia
{
    public static class CmBillingManager
    {
        public static Action billingSucceed;

        public static void Billing(string sdkId, bool repeated = true)
        {
            InAppBilling.Purchase(sdkId, OnBillingResult);
        }

        private static void OnBillingResult(string sdkId, bool paid)
        {
            // Cleared on every result before it runs, so each purchase must set the callback
            // again.
            Action succeed = billingSucceed;
            billingSucceed = null;
            if (paid && succeed != null)
            {
                succeed();
            }
        }
    }
}
