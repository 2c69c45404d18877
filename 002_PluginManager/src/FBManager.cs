using Facebook.Unity;
using UnityEngine;

/// <summary>
/// The Facebook app requests that carry a friend's challenge: sent to the friends the player picks
/// (or to the one given), and deleted once answered.
/// </summary>
public class FBManager : SingleTon<FBManager>
{
    public void AppRequest(string title, string message, string data, string to)
    {
        FB.AppRequest(message, string.IsNullOrEmpty(to) ? null : new[] { to }, null, null, null, data, title, (IAppRequestResult result) =>
        {
            Debug.Log("FBManager : app request " + (string.IsNullOrEmpty(result.Error) ? result.RawResult : result.Error));
        });
    }

    public void DeleteRequest(string requestAndUserID)
    {
        FB.API("/" + requestAndUserID, HttpMethod.DELETE, (IGraphResult result) =>
        {
            Debug.Log("FBManager : request " + requestAndUserID + " deleted " + string.IsNullOrEmpty(result.Error));
        });
    }
}
