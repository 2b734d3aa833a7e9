// Stand-in for the platform's billing store (namespace Billing): every purchase answers unpaid unless a test sets Approve.
using System;

namespace Billing
{
    public static class Store
    {
        // Set only by a test's own call; then purchases succeed.
        public static bool Approve;

        public static void Purchase(string productId, Action<bool, string> onResult)
        {
            onResult(Approve, productId);
        }
    }
}
