using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's analytics: events logged by name, kept for the session. One instance lives across
/// scenes; GetInstance is null until it has woken.
/// </summary>
public class PrivadorAnalytics : MonoBehaviour
{
    private static PrivadorAnalytics _instance = null;
    public List<string> loggedEvents = new List<string>();

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }
    }

    public static PrivadorAnalytics GetInstance()
    {
        return _instance;
    }

    public void LogEvent(string eventName)
    {
        loggedEvents.Add(eventName);
        Debug.Log("Analytics event: " + eventName);
    }
}
