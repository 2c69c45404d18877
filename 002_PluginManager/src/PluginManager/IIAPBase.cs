namespace PluginManager
{
    /// <summary>
    /// One in-app purchase network as IAPManager drives it.
    /// </summary>
    public interface IIAPBase
    {
        event System.Action<IIAPBase> OnProductPurchaseSuccess;
        event System.Action<IIAPBase> OnProductPurchaseFailed;

        void BuyConsumableProduct(string id);
        void BuyNonConsumableProduct(string id);
        void BuySubscriptionProduct(string id);
    }
}
