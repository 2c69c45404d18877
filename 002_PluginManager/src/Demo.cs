/*
 * Draws four immediate-mode buttons that call the SDKUnityCore bridge directly, without going
 * through Helper_9Apps. Each button does nothing beyond logging unless the game is running on
 * Android. When it does act, it builds a string-to-string map, serializes it with MiniJSON and
 * passes the JSON text to init or pay. The other two buttons read the product list and end the SDK
 * session.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class Demo : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        if (GUILayout.Button("InitSDK", GUILayout.Width(200), GUILayout.Height(50)))
        {
            Debug.Log("Start InitSDK!");
            // Returning here leaves OnGUI entirely, so the buttons below this one are not laid out
            // in this GUI pass.
            if (Application.platform != RuntimePlatform.Android)
            {
                return;
            }
            string m_appId = "000000001";
            Dictionary<string, string> m_InitMap = new Dictionary<string, string>();
            m_InitMap.Add(SDKUnityProtocolKeys.APP_ID, m_appId);
            // The native side receives only this JSON text, here an object with one key, APP_ID.
            string _json2 = Json.Serialize(m_InitMap);
            SDKUnityCore.init(_json2);
        }

        if (GUILayout.Button("Start Pay", GUILayout.Width(200), GUILayout.Height(50)))
        {
            Debug.Log("Start Pay!");
            if (Application.platform != RuntimePlatform.Android)
            {
                return;
            }
            string m_appName = "unity demo";

            Dictionary<string, string> m_PayMap = new Dictionary<string, string>();
            m_PayMap.Add(SDKUnityProtocolKeys.APP_NAME, m_appName);
            string _json = Json.Serialize(m_PayMap);
            // The pay request carries only APP_NAME, with no PRODUCT_ID, unlike
            // Helper_9Apps.PaymentRequest.
            SDKUnityCore.pay(_json);
        }

        if (GUILayout.Button("Get ProductList", GUILayout.Width(200), GUILayout.Height(50)))
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return;
            }
            // The list is fetched fresh on each click and only logged; nothing is kept.
            List<Product> productList = SDKUnityCore.getProductList();
            foreach (var item in productList)
            {
                Debug.Log("Get ProductName:" + item.name);
            }
        }
        /**
        * exitSDK：Destroy SDK initialization information
        */
        if (GUILayout.Button("Exit", GUILayout.Width(200), GUILayout.Height(50)))
        {
            Debug.Log("Exit!");
            if (Application.platform != RuntimePlatform.Android)
            {
                return;
            }
            SDKUnityCore.exitSDK();
        }
    }
}
