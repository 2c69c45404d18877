/*
 * Collects the key strings used in the JSON maps sent to SDKUnityCore's init and pay calls.
 */
using UnityEngine;

//协议Keys常量
public class SDKUnityProtocolKeys
{
    public static string NOTIFY_URL = "notify_url";
    public static string BACK_URL = "back_url";
    public static string APP_NAME = "app_name";
    public static string ATTACH_INFO = "attach_info";
    public static string PRODUCT_ID = "product_id";
    public static string CP_ORDER_ID = "cp_order_id";
    /// <summary>
    /// Key name only; the value itself is supplied by Helper_9Apps.InitSDK.
    /// </summary>
    public static string PRI_KEY = "private_key";//CP的专用密钥
    public static string PUB_KEY = "public_key";//公钥
    public static string CHANNEL_ID = "channel_id";
    public static string APP_ID = "app_id";
}
