/*
 * Wraps the Facebook SDK behind one lazily created instance. CallFBLogin initialises the SDK first
 * when needed and reports success through a callback. FBInvite and FBShare are coroutines for a
 * MonoBehaviour to run. Each waits on LogInFirst, sends its request, then polls a nullable flag,
 * where null means still waiting, until the SDK's callback sets it. The profile and friends
 * queries call their callbacks only when the graph call succeeds.
 */
using System;
using System.Collections;
using Facebook.Unity;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Events;

namespace MeldeLia
{
    /// <summary>
    /// The game's Facebook wrapper: login and logout, the player's id, name and picture, the friends
    /// list, invites and shares.
    /// </summary>
    public class PrivadorFb
    {
        private static PrivadorFb _instance = null;
        private const string inviteTitle = "Play cricket with me";
        private const string inviteMessage = "Let's play this amazing cricket game together.";

        public static PrivadorFb GetInstance()
        {
            if (_instance == null)
            {
                _instance = new PrivadorFb();
            }
            return _instance;
        }

        public bool IsLoggedIn()
        {
            return FB.IsLoggedIn;
        }

        /// <summary>
        /// Initialises the SDK when needed, then asks the player to log in; the callback gets
        /// true once logged in.
        /// </summary>
        public void CallFBLogin(UnityAction<bool> callback)
        {
            if (!FB.IsInitialized)
            {
                // Init's callback re-enters this method, so the login prompt follows once the SDK
                // is ready.
                FB.Init(() => CallFBLogin(callback));
                return;
            }
            FB.LogInWithReadPermissions(new[] { "public_profile", "email", "user_friends" }, (ILoginResult result) =>
            {
                // A result counts as success only with no error, no cancel and the SDK reporting a
                // logged-in user.
                bool success = string.IsNullOrEmpty(result.Error) && !result.Cancelled && FB.IsLoggedIn;
                Debug.Log("Facebook login: " + (success ? "done" : result.Error ?? "cancelled"));
                if (callback != null)
                {
                    callback(success);
                }
            });
        }

        public void LogOut()
        {
            FB.LogOut();
        }

        public string GetFBId()
        {
            // Empty when logged out, in which case GetImageURl builds a picture address with no
            // id.
            return FB.IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : string.Empty;
        }

        public string GetImageURl()
        {
            return GetImageUrlByID(GetFBId());
        }

        public string GetImageUrlByID(string id)
        {
            return "https://graph.facebook.com/" + id + "/picture?type=square";
        }

        /// <summary>Gives the player's display name.</summary>
        public void GetUserDetails(UnityAction<string> callback)
        {
            FB.API("/me?fields=id,name", HttpMethod.GET, (IGraphResult result) =>
            {
                if (string.IsNullOrEmpty(result.Error) && callback != null)
                {
                    // The raw reply is parsed with SimpleJSON, and only the name field is passed
                    // on.
                    callback(JSON.Parse(result.RawResult)["name"].Value);
                }
            });
        }

        /// <summary>Gives the friends who play the game as the graph's JSON: {"data":[{"id","name"}]}.</summary>
        public void GetFBFriendsList(UnityAction<string> callback)
        {
            FB.API("/me/friends", HttpMethod.GET, (IGraphResult result) =>
            {
                if (string.IsNullOrEmpty(result.Error) && callback != null)
                {
                    callback(result.RawResult);
                }
            });
        }

        /// <summary>Logs in when needed, then sends an invite to the friends the player picks.</summary>
        public IEnumerator FBInvite(UnityAction<bool> callback)
        {
            bool? done = null;
            // Yielding an IEnumerator runs LogInFirst as a nested coroutine. Its callback leaves
            // done null on success so the request goes ahead, or sets it to false so the request
            // is skipped.
            yield return LogInFirst((bool success) => done = success ? (bool?)null : false);
            if (done == null)
            {
                FB.AppRequest(inviteMessage, null, null, null, null, string.Empty, inviteTitle, (IAppRequestResult result) => done = Succeeded(result));
            }
            // Polls once per frame until the SDK's request callback has set done.
            while (done == null)
            {
                yield return null;
            }
            if (callback != null)
            {
                callback(done.Value);
            }
        }

        /// <summary>Logs in when needed, then shares the link (the game's store page when none is given).</summary>
        public IEnumerator FBShare(string link, string title, string description, string picture, UnityAction<bool> callback = null)
        {
            bool? done = null;
            yield return LogInFirst((bool success) => done = success ? (bool?)null : false);
            if (done == null)
            {
                // With no link given, the store page for this app's identifier is used. The Uri
                // constructor throws on a malformed link or picture.
                Uri linkUri = new Uri(string.IsNullOrEmpty(link) ? "https://play.google.com/store/apps/details?id=" + Application.identifier : link);
                Uri pictureUri = string.IsNullOrEmpty(picture) ? null : new Uri(picture);
                // A null title or description becomes an empty string.
                FB.ShareLink(linkUri, title ?? string.Empty, description ?? string.Empty, pictureUri, (IShareResult result) => done = Succeeded(result));
            }
            while (done == null)
            {
                yield return null;
            }
            if (callback != null)
            {
                callback(done.Value);
            }
        }

        IEnumerator LogInFirst(UnityAction<bool> callback)
        {
            // If already logged in, this answers true at once without a prompt.
            bool? loggedIn = FB.IsLoggedIn ? (bool?)true : null;
            if (loggedIn == null)
            {
                CallFBLogin((bool success) => loggedIn = success);
            }
            while (loggedIn == null)
            {
                yield return null;
            }
            callback(loggedIn.Value);
        }

        static bool Succeeded(IResult result)
        {
            // A cancellation counts as failure even without an error.
            return string.IsNullOrEmpty(result.Error) && !result.Cancelled;
        }
    }
}
