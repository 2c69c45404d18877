using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

/// <summary>
/// Receives JSON result strings by method name, parses them with MiniJSON and routes them into
/// Helper_9Apps. An init result marks the helper as initialized, which in turn loads products. A
/// pay result's nested data is parsed a second time and reduced to a success flag and a pay type.
/// Both are then passed to PaymentCompletionEvent, while error strings always reach it as a
/// failure. It also shows an Android Toast on the UI thread.
/// </summary>
public class SDKUnityCallbackListener : MonoBehaviour
{
    private static SDKUnityCallbackListener _instance;

    public SDKUnityCallbackListener()
    {
    }

    public static SDKUnityCallbackListener Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SDKUnityCallbackListener();
            }

            return _instance;
        }
    }

    void onSuccessful(String jsonString)
    {
        Debug.Log("Calling from android onSuccessful callback result:" + jsonString);
        // The cast yields null if the text is not a JSON object.
        Dictionary<string, object> m_dic = Json.Deserialize(jsonString) as Dictionary<string, object>;
        if (m_dic.ContainsKey(Response.TYPE))
        {
            // The cast expects the parsed number as a long, which is why the listener-type
            // constants are declared long.
            long m_type = (long)m_dic[Response.TYPE];
            if (m_type == Response.LISTENER_TYPE_INIT)
            {
                Helper_9Apps.Instance.IsSDKInitilized = true;
            }
            if (m_type == Response.LISTENER_TYPE_PAY)
            {
                Dictionary<string, object> orderData = new Dictionary<string, object>();
                if (m_dic.ContainsKey(Response.DATA))
                {
                    // DATA holds a JSON string, not an object, so it must be deserialized again
                    // before any order field can be read.
                    string m_data = (string)m_dic[Response.DATA];
                    orderData = Json.Deserialize(m_data) as Dictionary<string, object>;

                    string m_productname = (string)orderData[PayResponse.PRO_NAME];

                    bool isSuccess = false;

                    PayType paymentType = PayType.Real;

                    // Only the exact string "401" switches to Test; any other value leaves the
                    // type as Real.
                    if ((string)orderData[PayResponse.PAY_TYPE] == "401")
                    {
                        Debug.Log("Test Payment SuccessFull");
                        paymentType = PayType.Test;
                    }

                    // Success requires the exact string "00"; every other status is reported as a
                    // failure.
                    if ((string)orderData[PayResponse.ORDER_STATUS] == "00")
                    {
                        isSuccess = true;
                    }

                    if (Helper_9Apps.Instance.PaymentCompletionEvent != null)
                    {
                        Helper_9Apps.Instance.PaymentCompletionEvent(isSuccess, paymentType, (string)orderData[PayResponse.PRO_NAME], orderData);
                    }
                    else
                    {
                        Debug.Log("Payment callback event Is Empty !!");
                    }
                }
            }

        }
    }

    void onErrorResponse(String jsonString)
    {
        Debug.LogError("Calling from android onErrorResponse callback result:" + jsonString);
        if (Helper_9Apps.Instance.PaymentCompletionEvent != null)
        {
            // Error results carry no product name or order data, so handlers receive nulls with
            // false.
            Helper_9Apps.Instance.PaymentCompletionEvent(false, PayType.None, null, null);
        }
    }

    //显示Toast
    public void showToast(string msg)
    {
        // Reads the current activity from UnityPlayer; the class handle can be disposed at once
        // because only the activity object is used afterwards.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject mContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jc.Dispose();
        mContext.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            using (AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast"))
            {
                // The duration argument 1 selects Android's long toast duration.
                AndroidJavaObject toast = Toast.CallStatic<AndroidJavaObject>("makeText", mContext, msg, 1);
                toast.Call("show");
                toast.Dispose();
            }
            // The activity reference is disposed inside the runnable because the lambda still
            // needs it until the toast has been shown.
            mContext.Dispose();
        }));
    }
}
