/*
 * Gives the game one lazily created IAPManager for purchases. Init must run first because it
 * creates the IAPNetworksHolder, and until then the Buy methods dereference a null holder. Each
 * Buy call fetches the current network from the holder and either forwards the product ID or logs
 * a warning when no network is set.
 */
namespace PluginManager {
    using UnityEngine;
    using UnityEngine.Purchasing;

    public class IAPManager{

        static IAPManager instance;
        IAPNetworksHolder iapHolder;

        private IAPManager() {

        }

        public static IAPManager Instance {
            get {
                if(instance == null) {
                    instance = new IAPManager();
                }
                return instance;
            }
        }

        public void Init() {
            iapHolder = new IAPNetworksHolder();
            iapHolder.InitIAPNetwork();
        }

        public void BuyConsumableProductWithID(string ID) {
            // Fetched on every call, so a network set later in the holder is picked up.
            IIAPBase iapNetwork = iapHolder.GetIAPNetwork();

            if (iapNetwork != null) {
                iapNetwork.BuyConsumableProduct(ID);
            }else {
                Debug.LogWarning("Please Initialize IAP Network");
            }
        }

        public void BuyNonConsumableProductWithID(string ID) {
            IIAPBase iapNetwork = iapHolder.GetIAPNetwork();

            if (iapNetwork != null) {
                iapNetwork.BuyNonConsumableProduct(ID);
            } else {
                Debug.LogWarning("Please Initialize IAP Network");
            }
        }

        public void BuySubscritionProductWithID(string ID) {
            IIAPBase iapNetwork = iapHolder.GetIAPNetwork();

            if (iapNetwork != null) {
                iapNetwork.BuySubscriptionProduct(ID);
            } else {
                Debug.LogWarning("Please Initialize IAP Network");
            }
        }

        /// <summary>
        /// Both handlers only log the outcome; the IIAPBase argument is not read.
        /// </summary>
        public void HandleProductPurchaseSuccess(IIAPBase iapBase)
        {
            Debug.Log("IAPMANAGER --> PURCHASE SUCCESSFULLY");
        }

        public void HandleProductPurchaseFailed(IIAPBase iapBase)
        {
            Debug.Log("IAPMANAGER --> PURCHASE FAILED");
        }
    }
}
