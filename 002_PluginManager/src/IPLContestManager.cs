using System;
using MeldeLia;
using Privador.Network;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The player's side of the contest backend. It lives across scenes. Login signs the player in to
/// the backend with the Google or Facebook account they signed in with.
/// </summary>
public class IPLContestManager : SingleTon<IPLContestManager>
{
    private const string rootUrl = "http://gameserver/contest/";

    [Serializable]
    public class UserData
    {
        public int userId;
        public string name;
        public string imageUrl;
        public int coinsEarned;
        public int challengesWon;
    }

    public UserData userData;

    // Set when a contest task starts; the trivia task also sets its question count.
    public bool isPlayingContestTask;
    public int triviaQuestionCount;

    void Awake()
    {
        SingleTon<IPLContestManager>.DoNotDestroyOnLoad = true;
    }

    /// <summary>
    /// Logs in with the signed-in accounts' ids. With updateProfile the backend also takes the
    /// player's current name and picture; else it keeps the ones it holds.
    /// </summary>
    public void Login(Action<bool, UserData> callback, bool updateProfile = true)
    {
        PrivadorGPGS gpgs = PrivadorGPGS.GetInstance();
        bool google = gpgs != null && gpgs.isLoggedIn();
        bool facebook = PrivadorFb.GetInstance().IsLoggedIn();
        WWWForm form = new WWWForm();
        form.AddField("googleId", google ? gpgs.GetUserId() : PlayerPrefs.GetString("googleId"));
        form.AddField("facebookId", facebook ? PrivadorFb.GetInstance().GetFBId() : PlayerPrefs.GetString("facebookId"));
        if (updateProfile && facebook)
        {
            // The Facebook name comes from the graph; the login is sent once it is here.
            form.AddField("imageUrl", PrivadorFb.GetInstance().GetImageURl());
            PrivadorFb.GetInstance().GetUserDetails((string name) =>
            {
                form.AddField("name", name);
                StartCoroutine(PostLogin(form, callback));
            });
            return;
        }
        if (updateProfile && google)
        {
            form.AddField("name", gpgs.GetUserDisplayName());
            form.AddField("imageUrl", gpgs.GetProfilePicUrl());
        }
        StartCoroutine(PostLogin(form, callback));
    }

    System.Collections.IEnumerator PostLogin(WWWForm form, Action<bool, UserData> callback)
    {
        WWW www = new WWW(rootUrl + "login", form);
        yield return www;
        bool success = string.IsNullOrEmpty(www.error);
        if (success)
        {
            JSONNode node = JSON.Parse(www.text);
            userData = new UserData();
            userData.userId = node["userId"].AsInt;
            userData.name = node["name"].Value;
            userData.imageUrl = node["imageUrl"].Value;
            userData.coinsEarned = node["coinsEarned"].AsInt;
            userData.challengesWon = node["challengesWon"].AsInt;
            SingleTon<NetworkManager>.Instance.IsLoggedIn = true;
            SingleTon<NetworkManager>.Instance.isGuest = false;
        }
        else
        {
            Debug.Log("Contest login failed: " + www.error);
        }
        if (callback != null)
        {
            callback(success, success ? userData : null);
        }
    }
}
