using System;

/// <summary>
/// The server's date and time as read at launch; the splash waits for it.
/// </summary>
public class ServerTimerInfo
{
    static ServerTimerInfo _instance;

    public static ServerTimerInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ServerTimerInfo();
            }
            return _instance;
        }
    }

    public DateTime? ServerDateTimeAtLaunch { get; set; }

    public bool IsTimeGettingDone { get; set; }
}
