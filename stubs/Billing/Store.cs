// Stand-in for the platform's billing store (namespace Billing): every purchase answers unpaid unless a test sets Approve; each answer is logged.
using System;
using UnityEngine;

namespace Billing
{
    public static class Store
    {
        // Set only by a test's own call; then purchases succeed.
        public static bool Approve;

        public static void Purchase(string productId, Action<bool, string> onResult)
        {
            Debug.Log("[Billing] " + productId + (Approve ? " paid" : " unpaid"));
            onResult(Approve, productId);
        }
    }
}
