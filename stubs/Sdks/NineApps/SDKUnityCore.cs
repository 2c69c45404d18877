// Stand-in for the 9Apps payment SDK (its Unity side, SDKUnityCore, and the native SDK behind it).
// It is billing: init is answered, the product list is the game's 9Apps products (their names,
// one a line, in Products.txt beside this file; a product's id is its line), and every payment
// comes back unpaid. Answers go, as the native SDK sends them, to the onSuccessful message of the scene's
// SDKUnityCallbackListener objects. The SDK's Unity side works with the game's Product class, so
// this folder is compiled into the game's assembly.
using System.Collections.Generic;
using UnityEngine;

public static class SDKUnityCore
{
    static bool initialised;

    public static void init(string json)
    {
        initialised = true;
        Answer(new Dictionary<string, object> { { Response.TYPE, Response.LISTENER_TYPE_INIT } });
    }

    public static void pay(string json)
    {
        Dictionary<string, object> request = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
        object product;
        request.TryGetValue(SDKUnityProtocolKeys.PRODUCT_ID, out product);
        Product listed = getProductList().Find(p => product != null && p.id == product.ToString());
        Dictionary<string, object> order = new Dictionary<string, object>
        {
            { PayResponse.PRO_NAME, listed != null ? listed.name : product == null ? "" : product.ToString() },
            { PayResponse.PAY_TYPE, "" },
            { PayResponse.ORDER_STATUS, OrderStatus.Failure }
        };
        Answer(new Dictionary<string, object> { { Response.TYPE, Response.LISTENER_TYPE_PAY }, { Response.DATA, MiniJSON.Json.Serialize(order) } });
    }

    public static void exitSDK()
    {
        initialised = false;
    }

    /// <summary>
    /// The app's products once the SDK is initialised; none before.
    /// </summary>
    public static List<Product> getProductList()
    {
        List<Product> products = new List<Product>();
        if (!initialised)
        {
            return products;
        }
        using (System.IO.StreamReader reader = new System.IO.StreamReader(typeof(SDKUnityCore).Assembly.GetManifestResourceStream("NineAppsProducts.txt")))
        {
            string name;
            while ((name = reader.ReadLine()) != null)
            {
                if (name.Length > 0)
                {
                    products.Add(new Product { id = (products.Count + 1).ToString(), name = name });
                }
            }
        }
        return products;
    }

    static void Answer(Dictionary<string, object> message)
    {
        string json = MiniJSON.Json.Serialize(message);
        foreach (SDKUnityCallbackListener listener in Object.FindObjectsOfType<SDKUnityCallbackListener>())
        {
            listener.gameObject.SendMessage("onSuccessful", json);
        }
    }
}

/// <summary>
/// The keys of a payment's order data.
/// </summary>
public static class PayResponse
{
    public static string PRO_NAME = "pro_name";
    public static string PAY_TYPE = "pay_type";
    public static string ORDER_STATUS = "order_status";
}
