/*
 * Wraps SDKUnityCore in a lazily created singleton that owns SDK state and payment callbacks.
 * InitSDK sends the init JSON and records the caller's callback. SDKUnityCallbackListener later
 * sets IsSDKInitilized to true, and that setter fetches the product list into products.
 * PaymentRequest and the price getters resolve a ProductName enum to a store name through
 * NineAppsConstants.ProductNames, then search products by that name. Payment results reach callers
 * through PaymentCompletionEvent, which the listener invokes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
/// <summary>
/// Description : A Helper class .
/// </summary>

public class Helper_9Apps
{
    /// <summary>
    /// Starts false, and only the IsSDKInitilized setter changes it; nothing here resets it on
    /// exit.
    /// </summary>
    bool _isSDKInitialised = false;
    /// <summary>
    /// Stays null until the SDK reports initialization, because only GetAvailableProductsList
    /// assigns it.
    /// </summary>
    private List<Product> products;
    /// <summary>
    /// Multicast: every added handler runs on each result, so a handler added twice runs twice.
    /// </summary>
    public UnityAction<bool, PayType, string, Dictionary<string, object>> PaymentCompletionEvent;
    static Helper_9Apps _instance = null;
    public static Helper_9Apps Instance
    {
        get
        {
            // Creation and the sceneLoaded subscription happen together, so the subscription is
            // made exactly once for the single instance.
            if (_instance == null)
            {
                _instance = new Helper_9Apps();
                SceneManager.sceneLoaded += _instance.OnLevelLoaded;
                _instance.CheckCallbackListner();
            }

            return _instance;
        }
    }

    private void OnLevelLoaded(Scene scene, LoadSceneMode mode)
    {
        Debug.Log("Level Loaded");
        CheckCallbackListner();
    }

    private void CheckCallbackListner()
    {
    }

    /// <summary>
    /// If the SDK is already initialized the whole call is skipped, including registering the
    /// callback.
    /// </summary>
    public void InitSDK(UnityAction<bool, PayType, string, Dictionary<string, object>> callBackMethod)
    {
        if (!IsSDKInitilized)
        {
            Dictionary<string, string> m_InitMap = new Dictionary<string, string>();
            m_InitMap.Add(SDKUnityProtocolKeys.APP_ID, "YOUR_APP_ID");
            m_InitMap.Add(SDKUnityProtocolKeys.PRI_KEY, "YOUR_PRIVATE_KEY");
            m_InitMap.Add(SDKUnityProtocolKeys.PUB_KEY, "YOUR_PUBLIC_KEY");
            string _json2 = MiniJSON.Json.Serialize(m_InitMap);
            SDKUnityCore.init(_json2);

            // The callback is added only when no handler is registered yet, so a second InitSDK
            // call before initialization completes does not add another.
            if (PaymentCompletionEvent == null)
            {
                AddCallbackEvent(callBackMethod);
            }
        }
    }

    public void ExitSDK()
    {
        SDKUnityCore.exitSDK();
    }

    public bool IsSDKInitilized
    {
        get
        {
            return _isSDKInitialised;
        }
        set
        {
            _isSDKInitialised = value;
            // Setting the property to true triggers a synchronous product-list fetch, which makes
            // the first payment and price lookups possible.
            if (_isSDKInitialised)
            {
                Debug.Log("9Apps IAP SDK initialised");
                GetAvailableProductsList();
            }
        }
    }

    void AddCallbackEvent(UnityAction<bool, PayType, string, Dictionary<string, object>> callbackMethod)
    {
        PaymentCompletionEvent += callbackMethod;
    }

    public void RemoveCallbackEvent(UnityAction<bool, PayType, string, Dictionary<string, object>> callbackMethod)
    {
        PaymentCompletionEvent -= callbackMethod;
    }

    public void ResetCallbackEvent()
    {
        PaymentCompletionEvent = null;
    }

    /// <summary>
    /// The callback is optional; when given, it is added to the existing handlers, not in place of
    /// them.
    /// </summary>
    public void PaymentRequest(ProductName productName, UnityAction<bool, PayType, string, Dictionary<string, object>> callBackMethod = null)
    {
        if (!IsSDKInitilized)
        {
            Debug.LogError("9Apps IAP SDK is not initilized !! \n Call InitSDK first");
            return;
        }

        if (callBackMethod != null)
        {
            AddCallbackEvent(callBackMethod);
        }

        //--------------------PAYMENT--------------------
        string _productName = GetProductStoreName(productName);
        // Both lookups return null and log an error when the name is unknown.
        string productId = GetProductId(_productName);
        Dictionary<string, string> _dic = new Dictionary<string, string>();
        _dic.Add(SDKUnityProtocolKeys.APP_NAME, "M.S Dhoni");
        _dic.Add(SDKUnityProtocolKeys.PRODUCT_ID, productId);
        string _json = MiniJSON.Json.Serialize(_dic);
        SDKUnityCore.pay(_json);
    }

    /// <summary>
    /// Replaces the cached list with whatever the bridge returns at this moment.
    /// </summary>
    void GetAvailableProductsList()
    {
        products = SDKUnityCore.getProductList();
    }

    /// <summary>
    /// Maps the enum to the store-side display name, for example an entry for ProductName.AlphaPack
    /// in NineAppsConstants.ProductNames.
    /// </summary>
    string GetProductStoreName(ProductName pName)
    {
        if (NineAppsConstants.ProductNames.ContainsKey(pName))
        {
            return NineAppsConstants.ProductNames[pName];
        }
        Debug.LogError("Product Store Name not defined !!");
        return null;
    }

    /// <summary>
    /// Linear, exact, case-sensitive match on name; the first matching product wins if names
    /// repeat.
    /// </summary>
    string GetProductId(string productName)
    {
        for (int i = 0; i < products.Count; i++)
        {
            if (products[i].name == productName)
            {
                return products[i].id;
            }
        }
        Debug.LogError("Product not found in StoreProducts - productId!!");
        return null;
    }

    /// <summary>
    /// Same lookup as GetProductId, but returns the price string as the store supplied it.
    /// </summary>
    public string GetProductPrice(ProductName pName)
    {
        string _productName = GetProductStoreName(pName);
        for (int i = 0; i < products.Count; i++)
        {
            if (products[i].name == _productName)
            {
                return products[i].price;
            }
        }
        Debug.LogError("Product not found in StoreProducts - price!!");
        return null;
    }

    /// <summary>
    /// Returns currencyId, not a price value.
    /// </summary>
    public string GetProductPriceID(ProductName pName)
    {
        string _productName = GetProductStoreName(pName);
        for (int i = 0; i < products.Count; i++)
        {
            if (products[i].name == _productName)
            {
                return products[i].currencyId;
            }
        }
        Debug.LogError("Product PriceID not found in StoreProducts - priceID!!");
        return null;
    }

}
