/*
 * Connects the game's store items to Unity IAP. The singleton is created on first use and builds a
 * product configuration from every StoreManager item, then starts the asynchronous initialization;
 * the listener callbacks pass the loaded products to StoreManager and set its loaded flag.
 * PurchaseProduct needs that initialization to have finished, and completed purchases come back
 * through ProcessPurchase, where the receipt is checked locally before StoreManager grants the
 * item. RestorePurchases acts only on Apple platforms.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Privador;

public class UnityIAP : MonoBehaviour, IStoreListener {

    #region Singleton
	private static UnityIAP _instance = null;
    public static UnityIAP Instance {
        get {
            // Init runs only on this path, so store initialization starts the first time Instance
            // is read.
            if (_instance == null)
            {
                _instance = new GameObject("UnityIAP").AddComponent<UnityIAP>();
                _instance.Init();
            }
			return _instance;
        }
    }
    #endregion

    /// <summary>
    /// Both are set only in OnInitialized; IsInitialized needs both before purchases or restores
    /// can run.
    /// </summary>
    private IStoreController controller;//init
    private IExtensionProvider extensions;//init

	private void Init() {
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		foreach (System.Collections.Generic.KeyValuePair<StoreManager.StoreItems, StoreManager.CoinStoreItem> item in SingleTon<StoreManager>.Instance.items)
		{
			// The Android SKU is the product id; IDs give it the Android SKU on Google Play and
			// the iOS SKU on the Apple App Store, and PurchaseProduct looks products up by that
			// store-specific id.
			builder.AddProduct(item.Value.androidSkuName, GetProductType(item.Value.itemConsumeType), new IDs()
			{
				{ item.Value.androidSkuName, GooglePlay.Name },
				{ item.Value.iOSSkuName, AppleAppStore.Name }
			});
		}	

		UnityPurchasing.Initialize(this, builder);
	}

	private bool IsInitialized() {
		return controller != null && extensions != null;
	}

	/// <summary>
	/// An unknown type logs an error and falls back to Consumable.
	/// </summary>
	private ProductType GetProductType(StoreManager.StoreItemConsumeType type) {
		ProductType productType = ProductType.Consumable;

		if(type == StoreManager.StoreItemConsumeType.Consumable) {
			productType = ProductType.Consumable;
		} else if(type == StoreManager.StoreItemConsumeType.NonConsumable) {
			productType = ProductType.NonConsumable;
		} else if(type == StoreManager.StoreItemConsumeType.Subscription) {
			productType = ProductType.Subscription;
		} else {
			Debug.LogError("UnityIAP - ProductType not found for passed StoreItemConsumeType, " + type);
		}		

		return productType;
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		this.controller = controller;
		this.extensions = extensions;

		// StoreManager gets the product list before isItemsInfoLoaded turns true.
		SingleTon<StoreManager>.Instance.OnQueryEventSuccessful(controller.products, extensions);

		Debug.Log("[UnityIAP] - queryInventorySuccess");
		SingleTon<StoreManager>.Instance.isItemsInfoLoaded = true;
	}

	public void OnInitializeFailed(InitializationFailureReason error) {		
		SingleTon<StoreManager>.Instance.isItemsInfoLoaded = false;
		Debug.Log("[UnityIAP] - queryInventoryFailed: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		Debug.Log("[UnityIAP] - Purchased item, storeSpecific_ID : " + args.purchasedProduct.definition.storeSpecificId);
		Debug.Log("[UnityIAP] - Purchased item, UnityIAP_ID : " + args.purchasedProduct.definition.id);
		Debug.Log("[UnityIAP] - Purchased item, HasReceipt : " + args.purchasedProduct.hasReceipt + "\n Receipt : " + args.purchasedProduct.receipt);
		
		// The result is Complete whether or not the receipt passes, so the store finishes the
		// transaction either way, but only a valid receipt reaches StoreManager.
		if (ValidatePurchase(args.purchasedProduct.receipt))
        {
			SingleTon<StoreManager>.Instance.ProcessPurchase(args.purchasedProduct); 
		}
        else
        {
			Debug.Log("[UnityIAP] - Receipt validation result, failed. User may tampered purchase");
		}	

		return PurchaseProcessingResult.Complete;
	}

	//Special case scenario, if somehow/somewhere something goes wrong that called while purchasing item
	public void OnPurchaseFailed(UnityEngine.Purchasing.Product i, PurchaseFailureReason p) {
		Debug.Log(String.Format("[UnityIAP] - OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", i.definition.storeSpecificId, p));
	}

	//Buy item by its store specific id
	public void PurchaseProduct(string productId) {
		if(IsInitialized() == false) {
			Debug.Log("[UnityIAP] - PurchaseProduct " + productId + " FAIL. 'UnityIAP' Not initialized.");
			return;
		}

		// productId must be the id for the current store: the Android SKU on Google Play, the iOS
		// SKU on Apple.
		UnityEngine.Purchasing.Product product = controller.products.WithStoreSpecificID(productId);
	
		

		//If requested product is null
		if(product == null) {
			Debug.LogError("[UnityIAP] - SpecifiedId, " + productId + " product is not found in list");
			return;
		}
 
        if (!product.availableToPurchase)
        {
			Debug.LogError("[UnityIAP] - SpecifiedId, " + productId + " product is NOT availableToPurchase");
			return;
		}

		Debug.Log("[UnityIAP] - Trying to purchase item with ID, " + productId);
		
		// The result arrives later, through ProcessPurchase or OnPurchaseFailed.
		controller.InitiatePurchase(product); 
	}

	//Restore purchased items, Useful for Non-Consumable && Subscription type item
	public void RestorePurchases() {
		if(!IsInitialized()) {
			Debug.Log("[UnityIAP] - RestorePurchases FAIL. Not initialized.");
			return;
		}

		if(Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer) {
			Debug.Log("[UnityIAP] - RestorePurchases started ...");

			IAppleExtensions apple = extensions.GetExtension<IAppleExtensions>();
			// The callback only reports whether the restore ran; restored items arrive through
			// ProcessPurchase.
			apple.RestoreTransactions((bool result) => {
				Debug.Log("[UnityIAP] - RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		} else {
			Debug.Log("[UnityIAP] - RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	public bool ValidatePurchase(string purchaseReceipt) {
		bool validPurchase = true;

		// The validator checks receipts against the store data and this app's identifier, so
		// receipts for another bundle fail.
		CrossPlatformValidator validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
		
		try {
			// On Google Play, result has a single product ID.
			// On Apple stores, receipts contain multiple products.
			IPurchaseReceipt[] receipts = validator.Validate(purchaseReceipt);
			// For informational purposes, we list the receipt(s)
			Debug.Log("[UnityIAP] - Receipt is valid. Contents:");
			foreach (IPurchaseReceipt receipt in receipts) {
				Debug.Log("productID : " + receipt.productID +
						  "\npurchaseDate : " + receipt.purchaseDate +
						  "\ntransactionID : " + receipt.transactionID);
			}
		}
		catch (IAPSecurityException) {
			// Only IAPSecurityException counts as an invalid receipt; any other exception from
			// Validate leaves this method.
			Debug.Log("[UnityIAP] - Invalid receipt, not unlocking content");
			validPurchase = false;
		}

		return validPurchase;
	}
}
