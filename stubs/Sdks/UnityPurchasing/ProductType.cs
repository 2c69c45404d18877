// Stand-in for Unity IAP (UnityEngine.Purchasing): only the product type that the ad settings'
// product list (ProductIAP) names.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }
}
