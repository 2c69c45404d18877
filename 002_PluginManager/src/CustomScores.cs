using System;
using System.Collections;
using System.Collections.Generic;
using MeldeLia;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The score contest, under the menu's screens: whether it runs now, its winners' message, and its
/// daily and all-time top lists from the score server.
/// </summary>
public class CustomScores : MonoBehaviour
{
    private const string rootUrl = "http://gameserver/scores/";

    public enum ContestStatus
    {
        UNINITIALIZED,
        NONE,
        COMINGSOON,
        CLOSED,
        AVAILABLE
    }

    public class User
    {
        public string username;
        public int score;
        public int rank;
    }

    public ContestStatus CurrentStatus { get; private set; }
    public string WinnerMessage = string.Empty;
    public List<User> DailyUsers = new List<User>();
    public List<User> Users = new List<User>();

    Action<bool> onDaily, onAllTime;

    // The player's name on the lists: the signed-in Google name.
    public string Username
    {
        get { return PrivadorGPGS.GetInstance().GetUserDisplayName(); }
    }

    // Asks the server how the contest stands; without an answer it is NONE (offline).
    public void GetContestInfo()
    {
        StartCoroutine(Get("info", (JSONNode node) =>
        {
            ContestStatus status;
            CurrentStatus = node != null && Enum.TryParse(node["status"].Value, out status) ? status : ContestStatus.NONE;
            WinnerMessage = node != null ? node["winnerMessage"].Value : string.Empty;
        }));
    }

    public void GetDailyTimeScore(Action<bool> callback)
    {
        onDaily = callback;
        StartCoroutine(Get("daily", (JSONNode node) =>
        {
            if (node != null)
            {
                DailyUsers = Read(node);
            }
            if (onDaily != null)
            {
                onDaily(node != null);
            }
        }));
    }

    public void GetAllTimeScore(Action<bool> callback)
    {
        onAllTime = callback;
        StartCoroutine(Get("alltime", (JSONNode node) =>
        {
            if (node != null)
            {
                Users = Read(node);
            }
            if (onAllTime != null)
            {
                onAllTime(node != null);
            }
        }));
    }

    // A participant's champion-mode score goes to the contest's lists under the player's name.
    public void SendScore(int score)
    {
        WWWForm form = new WWWForm();
        form.AddField("username", Username);
        form.AddField("score", score);
        StartCoroutine(Post("send", form));
    }

    IEnumerator Post(string route, WWWForm form)
    {
        WWW www = new WWW(rootUrl + route, form);
        yield return www;
    }

    // Replies that arrive later reach no one.
    public void ResetCallbacks()
    {
        onDaily = null;
        onAllTime = null;
    }

    static List<User> Read(JSONNode rows)
    {
        List<User> users = new List<User>();
        for (int i = 0; i < rows.Count; i++)
        {
            users.Add(new User { username = rows[i]["username"].Value, score = rows[i]["score"].AsInt, rank = rows[i]["rank"].AsInt });
        }
        return users;
    }

    IEnumerator Get(string route, Action<JSONNode> callback)
    {
        WWW www = new WWW(rootUrl + route);
        yield return www;
        callback(string.IsNullOrEmpty(www.error) ? JSON.Parse(www.text) : null);
    }
}
