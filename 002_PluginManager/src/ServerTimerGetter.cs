using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Reads the server's clock at start-up into ServerTimerInfo, asking again until it answers.
/// </summary>
public class ServerTimerGetter : MonoBehaviour
{
    // The time server, set in the scene.
    public string url;

    public float retryTime = 2f;

    private void Start()
    {
        RefreshServerTime();
    }

    public void RefreshServerTime()
    {
        StartCoroutine(GetServerTime());
    }

    IEnumerator GetServerTime()
    {
        while (true)
        {
            WWW www = new WWW(url + "/time");
            yield return www;
            DateTime time;
            if (string.IsNullOrEmpty(www.error) && DateTime.TryParse(SimpleJSON.JSON.Parse(www.text)["time"], CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                ServerTimerInfo.Instance.ServerDateTimeAtLaunch = time;
                ServerTimerInfo.Instance.IsTimeGettingDone = true;
                yield break;
            }
            Debug.Log("ServerTimerGetter : server time not reached, " + www.error);
            yield return new WaitForSeconds(retryTime);
        }
    }
}
