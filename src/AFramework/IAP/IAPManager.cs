using System;

namespace AFramework.IAP
{
    /// <summary>
    /// Buys store products; onResult gets whether the purchase went through and the product id.
    /// </summary>
    public class IAPManager : ManualSingletonMono<IAPManager>
    {
        public void PurchaseItem(string productId, Action<bool, string> onResult)
        {
            Billing.Store.Purchase(productId, onResult);
        }
    }
}
