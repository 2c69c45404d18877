/*
 * Wraps Google Play Games for sign-in, profile and friend data, achievements and leaderboards. One
 * component is kept as a static instance that survives scene loads. Callers reach it through
 * GetInstance, which is null until its Awake has run. Activate starts authentication and tracks it
 * in isTryingToLoggingIn and m_isActivated. The Show coroutines call Activate themselves and then
 * wait for a signed-in user, while the posting coroutines send nothing when no one is signed in.
 */
using UnityEngine;
using UnityEngine.Events;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;

using System.Collections;
using System.Collections.Generic;

namespace MeldeLia
{
    public class PrivadorGPGS : MonoBehaviour
    {

        private static PrivadorGPGS _instance = null;
        /// <summary>
        /// Filled only by IsEmailRetrived; GetUserEmail returns it before asking the platform
        /// again.
        /// </summary>
        private string userMailid;
        /// <summary>
        /// In this class it is set only by Activate, and only to true on a successful login;
        /// SignOut leaves it as it is.
        /// </summary>
        public bool m_isActivated = false;
        /// <summary>
        /// True from the start of Activate until the platform's authentication callback runs.
        /// </summary>
        private bool isTryingToLoggingIn = false;

        public enum ActionToPerform
        {
            None,
            ShowLeaderboards,
            ShowAchievements
        };

        public ActionToPerform actionToPerform = ActionToPerform.None;

        // Use this for initialization
        void Awake()
        {
            // The first PrivadorGPGS to wake becomes the shared instance; any later copy destroys
            // its own game object.
            if (_instance == null)
            {
                _instance = this;
            }

            if (_instance != this)
            {
                Destroy(this.gameObject);
            }
            DontDestroyOnLoad(this);
        }

        public static PrivadorGPGS GetInstance()
        {
            // Null until a PrivadorGPGS has woken, so callers such as LeaderboardTracker check the
            // result first.
            return _instance;
        }
        // Use this for initialization
        void Start()
        {
            isTryingToLoggingIn = false;
        }

        public void Activate(UnityAction<bool> callbackFunction = null, bool isSilentAuth = false)
        {
            isTryingToLoggingIn = true;
            // The lambda runs once the platform finishes; isSilentAuth is passed through to
            // Authenticate.
            PlayGamesPlatform.Instance.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log("You've successfully logged in");
                    m_isActivated = true;
                    actionToPerform = ActionToPerform.None;
                    isTryingToLoggingIn = false;

                    if (callbackFunction != null)
                        callbackFunction(true);
                }
                else
                {
                    Debug.Log("Login failed for some reason");
                    isTryingToLoggingIn = false;

                    if (callbackFunction != null)
                        callbackFunction(false);
                }
                // Clearing the captured callback means a repeated invocation of this lambda
                // reports to the caller at most once.
                callbackFunction = null;
            }, isSilentAuth);
        }

        public bool IsTryingToLogging()
        {
            return isTryingToLoggingIn;
        }

        public void SignOut()
        {
            PlayGamesPlatform.Instance.SignOut();
        }

        /// <summary>
        /// Asks the platform directly, so it reflects SignOut, unlike m_isActivated.
        /// </summary>
        public bool isLoggedIn()
        {
            return PlayGamesPlatform.Instance.IsAuthenticated();
        }

        public string GetProfilePicUrl()
        {
            return PlayGamesPlatform.Instance.GetUserImageUrl();
        }

        public string GetUserDisplayName()
        {
            return PlayGamesPlatform.Instance.GetUserDisplayName();
        }

        public List<string> GetFriendsList()
        {
            Debug.Log("Google FriendsList... ");
            var friendList = new List<string>();
            // Only the id of each friend is kept; an empty array yields an empty list.
            var friendsArray = PlayGamesPlatform.Instance.GetFriends();
            for (int i = 0; i <friendsArray.Length; i++)
            {
                friendList.Add(friendsArray[i].id);
                Debug.Log("Google FriendsList Adding : " + friendsArray[i].id);
            }
            return friendList;
        }

        public string GetUserId()
        {
            return PlayGamesPlatform.Instance.GetUserId();
        }

        public IEnumerator ShowAchievements()
        {
            // The loop below yields one frame at a time, so the UI opens only after the platform
            // reports a signed-in user, and a failed login leaves the coroutine waiting.
            if (!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                Activate(null, false);
            }

            while (!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                yield return null;
            }

            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }

        public string GetUserEmail()
        {
            // Returns null while signed out, even if an address was cached earlier.
            if (!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                return null;
            }
            else if (!string.IsNullOrEmpty(userMailid))
            {
                return userMailid;
            }
            else
            {
                return PlayGamesPlatform.Instance.GetUserEmail();
            }
        }

        /// <summary>
        /// The result is stored; once it is an address, every later call returns true without
        /// asking the platform again.
        /// </summary>
        public bool IsEmailRetrived()
        {
            if (!string.IsNullOrEmpty(userMailid))
            {
                return true;
            }
            // The cache is checked before authentication, so a stored address still counts as
            // retrieved after sign-out.
            if (!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                return false;
            }

            userMailid = PlayGamesPlatform.Instance.GetUserEmail();
            Debug.Log("EMAIL : " + userMailid);
            if (!string.IsNullOrEmpty(userMailid))
            {
                return true;
            }
            return false;
        }

        public IEnumerator UnlockAchievement(string achievementsId)
        {
            if (PlayGamesPlatform.Instance.IsAuthenticated())
            {
                // Reporting 100 percent progress unlocks the achievement; when signed out nothing
                // is sent and no error is raised.
                PlayGamesPlatform.Instance.ReportProgress(achievementsId, 100.0f, (bool success) =>
                {
                    if (success)
                    {
                        Debug.Log("posted");
                    }
                    else
                    {
                    }
                });
            }
            // The report finishes in its callback, not before this yield, so the coroutine ends
            // without waiting for the result.
            yield return null;
        }

        public IEnumerator IncrementAchievement(string achievementsId)
        {
            if (PlayGamesPlatform.Instance.IsAuthenticated())
            {
                // Every call adds a fixed 5 steps; for example, an achievement defined with 20
                // steps needs four calls.
                PlayGamesPlatform.Instance.IncrementAchievement(achievementsId, 5, (bool success) =>
                {
                    if (success)
                    {
                        Debug.Log("posted");
                    }
                    else
                    {
                    }
                });
            }
            yield return null;
        }

        public IEnumerator ShowLeaderBoards()
        {
            if (!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                Activate(null, false);
            }

            while (!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                yield return null;
            }

            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }

        public IEnumerator PostToLeaderBoards(string leaderboardId, long Score)
        {
            // The long score is reported as is; when signed out the score is dropped, with no
            // retry.
            if (PlayGamesPlatform.Instance.IsAuthenticated())
            {
                PlayGamesPlatform.Instance.ReportScore(Score, leaderboardId, (bool success) =>
                {
                    if (success)
                    {
                        Debug.Log("posted");
                    }
                    else
                    {
                        Debug.Log("failed");
                    }
                });
            }
            yield return null;
        }
    }
}
