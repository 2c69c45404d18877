using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain HTTP for the matchmaking client: GET and form POST through WWW. The callback gets whether
/// the request succeeded and the reply text (the error when it failed).
/// </summary>
public class HttpWebHelper : MonoBehaviour
{
    public void Get(string url, Action<bool, string> callback)
    {
        StartCoroutine(Send(new WWW(url), callback));
    }

    public void Post(string url, Dictionary<string, string> postParams, Action<bool, string> callback)
    {
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> param in postParams)
        {
            form.AddField(param.Key, param.Value);
        }
        StartCoroutine(Send(new WWW(url, form), callback));
    }

    IEnumerator Send(WWW www, Action<bool, string> callback)
    {
        yield return www;
        bool success = string.IsNullOrEmpty(www.error);
        if (callback != null)
        {
            callback(success, success ? www.text : www.error);
        }
    }
}
