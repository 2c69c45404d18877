/*
 * Holds the IIAPBase network that IAPManager creates once in Init and asks for on every purchase;
 * GetIAPNetwork returns whatever InitIAPNetwork left in the field.
 */
namespace PluginManager
{
    public class IAPNetworksHolder
    {
        IIAPBase iapNetwork;

        public IAPNetworksHolder() { }

        public void InitIAPNetwork()
        {
            iapNetwork = null;
            if (iapNetwork != null)
            {
                iapNetwork.OnProductPurchaseSuccess += IAPManager.Instance.HandleProductPurchaseSuccess;
                iapNetwork.OnProductPurchaseFailed += IAPManager.Instance.HandleProductPurchaseFailed;
            }
        }

        public IIAPBase GetIAPNetwork()
        {
            return iapNetwork;
        }
    }
}
