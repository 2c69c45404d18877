/*
 * Draws a test screen that initializes the SDK through Helper_9Apps and lists store products as
 * buttons. Init registers RecieveCallBack as the payment handler. Product buttons map the clicked
 * display name to a ProductName value and call PaymentRequest. The product list is read from
 * SDKUnityCore on every GUI pass, so the store section appears only once the bridge returns a
 * non-empty list. Payment results are reported only through log output.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class TestingWrapper : MonoBehaviour
{
    public Vector2 scrollPosition = Vector2.zero;
    /// <summary>
    /// Static, so the text shown under "Purchased" is shared by every instance.
    /// </summary>
    public static string purchased = String.Empty;
    static Dictionary<string, int> vx;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    // Recieve paymentCompletionCallback and productPurchased data
    void RecieveCallBack(bool isSuccess, PayType paymentType, string productName, Dictionary<string, object> orderData)
    {
        // The error path sends false with null data, so orderData is read only on success.
        if (isSuccess)
        {
            Debug.Log("Payment Successfull, Yeppi !!");
            Debug.Log(string.Empty + paymentType + " : " + productName + " : " + orderData.ToString());
        }
        else
        {
            Debug.Log("Payment Failed, hip-hip");
        }
    }

    void OnGUI()
    {
        // This changes the shared skin, so it affects all later GUI drawing that uses it.
        GUI.skin.label.fontSize = 20;
        GUI.skin.button.fontSize = 20;

        GUILayout.BeginVertical();

        GUILayout.Space(10);


        GUILayout.BeginHorizontal();

        GUILayout.Space(10);

        if (GUILayout.Button("Init", GUILayout.Width(200), GUILayout.Height(50)))
        {
            Helper_9Apps.Instance.InitSDK(RecieveCallBack);
        }

        GUILayout.Space(10);

        if (GUILayout.Button("Inters RewardVideoAd", GUILayout.Width(300), GUILayout.Height(50)))
        {
            PrivadorIntertitial.GetInstance().Show_InterstitialRewardVideoAd(null);
        }

        GUILayout.EndHorizontal();
        GUILayout.Space(10);

        GUILayout.BeginHorizontal();
        GUILayout.Space(50);
        GUILayout.BeginVertical();
        GUILayout.Space(10);

        // Each column takes half the screen less a margin; for example, a width of 1080 gives 480,
        // and the product buttons are 50 narrower, at 430.
        int _Width = Screen.width / 2 - 60;

        GUILayout.Label("Purchased：", GUILayout.Width(_Width));
        GUILayout.Space(10);
        GUILayout.Label(purchased, GUILayout.Width(_Width));

        GUILayout.EndVertical();

        // This is called on every OnGUI pass, which can be several times per frame, rather than
        // using the list cached by Helper_9Apps.
        List<Product> ProductList = SDKUnityCore.getProductList();
        GUILayout.Space(10);
        if (ProductList != null && ProductList.Count > 0)
        {

            GUILayout.BeginVertical();
            GUILayout.Label("Products Store");
            GUILayout.Space(10);
            // The scroll height is two thirds of the screen; for example, 1920 gives 1280 after
            // integer division.
            scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(_Width), GUILayout.Height(Screen.height * 2 / 3));
            foreach (var item in ProductList)
            {
                if (GUILayout.Button(item.name, GUILayout.Width(_Width - 50), GUILayout.Height(50)))
                {
                    ButtonClick(item.name);
                }
            }
            GUILayout.EndScrollView();
            GUILayout.EndVertical();
        }
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }
    /// <summary>
    /// Matching is exact and case-sensitive against the store display names, so any name not listed
    /// here does nothing.
    /// </summary>
    void ButtonClick(string name)
    {
        switch (name)
        {
            case "Alpha Pack":
                Helper_9Apps.Instance.PaymentRequest(ProductName.AlphaPack);
                break;
            case "Colossal Pack":
                Helper_9Apps.Instance.PaymentRequest(ProductName.ColossalPack);
                break;
            case "Jumbo Pack":
                Helper_9Apps.Instance.PaymentRequest(ProductName.JumboPack);
                break;
            case "LEGEND REVIVE PACK":
                Helper_9Apps.Instance.PaymentRequest(ProductName.LegendRevivePack);
                break;
            case "Mammoth Pack":
                Helper_9Apps.Instance.PaymentRequest(ProductName.MammothPack);
                break;
            case "MASTER REVIVE PACK":
                Helper_9Apps.Instance.PaymentRequest(ProductName.MasterRevivePack);
                break;
            case "NOVICE REVIVIE PACK":
                Helper_9Apps.Instance.PaymentRequest(ProductName.NoviceRevivePack);
                break;
            case "Umpteen Pack":
                Helper_9Apps.Instance.PaymentRequest(ProductName.UmpteenPack);
                break;

            default:
                break;
        }
    }
}
