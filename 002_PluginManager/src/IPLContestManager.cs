using System;
using System.Collections;
using System.Collections.Generic;
using MeldeLia;
using Privador.Network;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The player's side of the contest backend. It lives across scenes. Login signs the player in to
/// the backend with the Google or Facebook account they signed in with, then reads the contest's
/// week and loads the week's tasks. Points, rank and the boards are the backend's.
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

    [Serializable]
    public class GiftData
    {
        public int senderId;
        public int receiverId;
        public int itemId;
        public int itemQuantity;
        // The other player's name and picture: the sender's to the receiver, the receiver's to the sender.
        public string friendName;
        public string imageUrl;

        public GiftData(int senderId, int receiverId, int itemId, int itemQuantity, string friendName, string imageUrl)
        {
            this.senderId = senderId;
            this.receiverId = receiverId;
            this.itemId = itemId;
            this.itemQuantity = itemQuantity;
            this.friendName = friendName;
            this.imageUrl = imageUrl;
        }
    }

    public enum ContestTaskType
    {
        Gameplay,
        FBShare,
        FBInvite,
        VideoShare,
        ChampionMode,
        DonimatorMode,
        SuperSixesMode,
        StoryMode,
        TestMatch,
        ODI,
        Trivia,
        ChallengeFriend,
        Multiplayer,
        SendGift
    }

    // A value: the task loader fills one and adds a copy for each task.
    public struct ContestTaskData
    {
        public int taskId;
        public ContestTaskType type;
        public int reward;
        public Challenge challenge;

        // The data names the type; a name that is no type gives Gameplay, the first.
        public void SetContestTaskType(string name)
        {
            Enum.TryParse(name, out type);
        }
    }

    public class UserContestLeaderboardData
    {
        public int userId;
        public string name;
        public string imageUrl;
        // Below 0 when the player has no points yet.
        public int rank;
        public int pointsEarned;
        public int rewardMoney;
    }

    public UserData userData;

    // The task being played, and what its end reads.
    public bool isPlayingContestTask;
    public ContestTaskData currentTask;
    public int triviaQuestionCount;
    public int championModeTargetScore;
    public bool contestGiftSent;
    public bool hasEmail;

    // The contest's day (1 to 7) and weeks; prevContestWeek is 0 in the first week.
    public int currentDay;
    public int currentContestWeek;
    public int prevContestWeek;

    // The week's tasks, those the player has not done, those done, and the points they earned.
    public List<ContestTaskData> totalTasks = new List<ContestTaskData>();
    public List<int> pendingTasksList = new List<int>();
    public List<int> completedTasks = new List<int>();
    public int totalContestPointsEarned;

    // The rewards, from the ContestReward data.
    public int dailyRewardValue;
    public int dailyRewardPoints;
    public List<string> weeklyRewardRanks = new List<string>();
    public List<string> weeklyRewardImageUrlList = new List<string>();
    public List<string> previousWeekRewardImageUrlList = new List<string>();
    public List<Sprite> previousWeekRewardImages = new List<Sprite>();
    public bool loadedPreviousWeekRewardImages;

    // The prize pool: one amount a winners' tier.
    public int participantCount;
    public int totalPrizeMoney;
    public int[] prizeMoney = new int[0];

    // While the contest runs, the seconds left in its week and day; else the seconds until the next
    // one starts, or -1 when none is set.
    public bool isContestRunning;
    public long secondsLeft = -1;
    public float secondsLeftLocal;
    public float currentDaySecondsLeftLocal;

    void Awake()
    {
        SingleTon<IPLContestManager>.DoNotDestroyOnLoad = true;
    }

    void Update()
    {
        secondsLeftLocal = Mathf.Max(0f, secondsLeftLocal - Time.deltaTime);
        currentDaySecondsLeftLocal = Mathf.Max(0f, currentDaySecondsLeftLocal - Time.deltaTime);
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
            yield return GetContestWeek();
            LoadContestTasks();
            MainMenu menu = FindObjectOfType<MainMenu>();
            if (menu != null)
            {
                menu.OnMenuSceneEntered();
            }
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

    IEnumerator GetContestWeek()
    {
        WWW www = new WWW(rootUrl + "week", UserForm());
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            yield break;
        }
        JSONNode node = JSON.Parse(www.text);
        hasEmail = node["hasEmail"].AsBool;
        currentDay = node["currentDay"].AsInt;
        currentContestWeek = node["week"].AsInt;
        prevContestWeek = node["prevWeek"].AsInt;
        isContestRunning = node["isContestRunning"].AsBool;
        secondsLeft = long.Parse(node["secondsLeft"].Value);
        secondsLeftLocal = secondsLeft;
        currentDaySecondsLeftLocal = node["daySecondsLeft"].AsInt;
        participantCount = node["participantCount"].AsInt;
        totalPrizeMoney = node["totalPrizeMoney"].AsInt;
        JSONArray prizes = node["prizeMoney"].AsArray;
        prizeMoney = new int[prizes.Count];
        for (int i = 0; i < prizes.Count; i++)
        {
            prizeMoney[i] = prizes[i].AsInt;
        }
    }

    WWWForm UserForm()
    {
        WWWForm form = new WWWForm();
        form.AddField("userId", userData != null ? userData.userId : 0);
        return form;
    }

    public void UpdateUserEmail(string email)
    {
        WWWForm form = UserForm();
        form.AddField("email", email);
        StartCoroutine(Post("email", form, (JSONNode node) => hasEmail = node != null && node["success"].AsBool));
    }

    /// <summary>
    /// Gives the ids of the tasks done this week, the points of each, and the rank (-1 without
    /// points); on an error, empty lists and -1.
    /// </summary>
    public void GetPlayerContestInfo(Action<List<int>, List<int>, int> callback)
    {
        StartCoroutine(Post("info", UserForm(), (JSONNode node) =>
        {
            List<int> done = new List<int>();
            List<int> points = new List<int>();
            int rank = -1;
            totalContestPointsEarned = 0;
            if (node != null)
            {
                for (int i = 0; i < node["tasksCompleted"].Count; i++)
                {
                    done.Add(node["tasksCompleted"][i].AsInt);
                }
                for (int i = 0; i < node["pointsEarned"].Count; i++)
                {
                    points.Add(node["pointsEarned"][i].AsInt);
                    totalContestPointsEarned += points[i];
                }
                rank = node["rank"].AsInt;
                SingleTon<LeaderboardTracker>.Instance.TrackLeaderBoard("Contest Points", totalContestPointsEarned);
            }
            callback(done, points, rank);
        }));
    }

    /// <summary>
    /// Reads the week's tasks and rewards from the game data anew: every task is pending until the
    /// backend's list of done ones is applied; then the previous week's reward images load.
    /// </summary>
    public void LoadContestTasks()
    {
        pendingTasksList = new List<int>();
        totalTasks = SingleTon<IPLContestTaskLoader>.Instance.UpdateContestTasksFromJSON(pendingTasksList) ?? new List<ContestTaskData>();
        weeklyRewardRanks.Clear();
        weeklyRewardImageUrlList.Clear();
        previousWeekRewardImageUrlList.Clear();
        SingleTon<IPLContestTaskLoader>.Instance.LoadContestRewards();
        UpdatePendingTasks();
        StartCoroutine(LoadPreviousWeekRewardImages());
    }

    public void UpdatePendingTasks()
    {
        pendingTasksList = new List<int>();
        foreach (ContestTaskData task in totalTasks)
        {
            if (!completedTasks.Contains(task.taskId))
            {
                pendingTasksList.Add(task.taskId);
            }
        }
    }

    IEnumerator LoadPreviousWeekRewardImages()
    {
        loadedPreviousWeekRewardImages = false;
        previousWeekRewardImages.Clear();
        foreach (string url in previousWeekRewardImageUrlList)
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.texture != null)
            {
                previousWeekRewardImages.Add(Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0)));
            }
        }
        loadedPreviousWeekRewardImages = true;
    }

    // The task's end: a won task earns its reward.
    public void OnTaskComplete(bool success)
    {
        if (success)
        {
            AddCompletedTask(currentTask.taskId, currentTask.reward);
        }
    }

    /// <summary>
    /// Records points with the backend: a task's id counts once a week, and -1 records a bonus
    /// (such as a share). The total comes back from the backend.
    /// </summary>
    public void AddCompletedTask(int taskId, int points)
    {
        if (taskId >= 0 && !completedTasks.Contains(taskId))
        {
            completedTasks.Add(taskId);
            pendingTasksList.Remove(taskId);
        }
        WWWForm form = UserForm();
        form.AddField("taskId", taskId);
        form.AddField("points", points);
        StartCoroutine(Post("complete", form, (JSONNode node) =>
        {
            if (node != null)
            {
                totalContestPointsEarned = node["total"].AsInt;
                SingleTon<LeaderboardTracker>.Instance.TrackLeaderBoard("Contest Points", totalContestPointsEarned);
            }
        }));
    }

    public void GetCurrentContestLeaderboard(Action<UserContestLeaderboardData[], UserContestLeaderboardData[]> callback)
    {
        GetLeaderboard(currentContestWeek, callback);
    }

    public void GetPreviousContestLeaderboard(Action<UserContestLeaderboardData[], UserContestLeaderboardData[]> callback)
    {
        GetLeaderboard(prevContestWeek, callback);
    }

    // The week's top rows and the rows around the player's; empty on an error.
    void GetLeaderboard(int week, Action<UserContestLeaderboardData[], UserContestLeaderboardData[]> callback)
    {
        WWWForm form = UserForm();
        form.AddField("week", week);
        StartCoroutine(Post("leaderboard", form, (JSONNode node) =>
        {
            callback(node != null ? Rows(node["top"]) : new UserContestLeaderboardData[0], node != null ? Rows(node["nearby"]) : new UserContestLeaderboardData[0]);
        }));
    }

    static UserContestLeaderboardData[] Rows(JSONNode rows)
    {
        UserContestLeaderboardData[] data = new UserContestLeaderboardData[rows.Count];
        for (int i = 0; i < rows.Count; i++)
        {
            data[i] = new UserContestLeaderboardData();
            data[i].userId = rows[i]["userId"].AsInt;
            data[i].name = rows[i]["name"].Value;
            data[i].imageUrl = rows[i]["imageUrl"].Value;
            data[i].rank = rows[i]["rank"].AsInt;
            data[i].pointsEarned = rows[i]["pointsEarned"].AsInt;
            data[i].rewardMoney = rows[i]["rewardMoney"].AsInt;
        }
        return data;
    }

    // The social part of the backend: friends and friend requests, challenges and gifts between players.
    public void GetFriendList(Action<UserData[]> callback)
    {
        StartCoroutine(Post("friends", UserForm(), (JSONNode node) => callback(Users(node, "friends"))));
    }

    // Other players who are not yet friends, in random order.
    public void GetRandomPlayerList(Action<UserData[]> callback)
    {
        StartCoroutine(Post("players", UserForm(), (JSONNode node) => callback(Users(node, "players"))));
    }

    public void GetPendingFriends(Action<UserData[], UserData[]> callback)
    {
        StartCoroutine(Post("friendrequests", UserForm(), (JSONNode node) => callback(Users(node, "sent"), Users(node, "received"))));
    }

    // To a player by id, or to the player who gave that e-mail.
    public void SendFriendRequest(int? userId, string email, Action<bool> callback)
    {
        WWWForm form = UserForm();
        form.AddField("friendId", userId ?? 0);
        form.AddField("email", email ?? "");
        StartCoroutine(Post("friendrequest", form, (JSONNode node) =>
        {
            if (callback != null)
            {
                callback(node != null && node["success"].AsBool);
            }
        }));
    }

    public void RespondToFriendRequest(int userId, bool accept)
    {
        WWWForm form = UserForm();
        form.AddField("friendId", userId);
        form.AddField("accept", accept ? 1 : 0);
        StartCoroutine(Post("friendrespond", form, (JSONNode node) => { }));
    }

    public void GetChallengeList(Action<List<ChallengeInboxManager.ChallengeData>, List<ChallengeInboxManager.ChallengeData>> callback)
    {
        StartCoroutine(Post("challenges", UserForm(), (JSONNode node) => callback(Challenges(node, "sent", true), Challenges(node, "received", false))));
    }

    public void SendChallenge(int opponentId, ChallengeInboxManager.ChallengeData data)
    {
        WWWForm form = UserForm();
        form.AddField("opponentId", opponentId);
        form.AddField("betValue", data.betValue);
        form.AddField("targetScore", data.targetScore);
        form.AddField("targetOvers", data.targetOvers);
        form.AddField("teamA", data.teamA.ToString());
        form.AddField("teamB", data.teamB.ToString());
        StartCoroutine(Post("challenge/send", form, (JSONNode node) => { }));
    }

    public void RejectChallenge(int challengeId)
    {
        ChallengeAction("reject", challengeId, false);
    }

    public void ClaimChallengeReward(int challengeId)
    {
        ChallengeAction("claim", challengeId, false);
    }

    // The challenged player's result.
    public void SetChallengeWinner(int challengeId, bool won)
    {
        ChallengeAction("winner", challengeId, won);
    }

    void ChallengeAction(string action, int challengeId, bool won)
    {
        WWWForm form = UserForm();
        form.AddField("challengeId", challengeId);
        form.AddField("won", won ? 1 : 0);
        StartCoroutine(Post("challenge/" + action, form, (JSONNode node) => { }));
    }

    // Gifts not yet accepted, sent and received.
    public void GetPendingGifts(Action<GiftData[], GiftData[]> callback)
    {
        StartCoroutine(Post("gifts", UserForm(), (JSONNode node) => callback(Gifts(node, "sent"), Gifts(node, "received"))));
    }

    // Friends who hold no gift of the player's yet to accept.
    public void GetGiftableFriends(Action<List<UserData>> callback)
    {
        StartCoroutine(Post("giftable", UserForm(), (JSONNode node) => callback(new List<UserData>(Users(node, "friends")))));
    }

    public void SendGift(GiftData gift, Action<bool> callback)
    {
        WWWForm form = UserForm();
        form.AddField("receiverId", gift.receiverId);
        form.AddField("itemId", gift.itemId);
        form.AddField("itemQuantity", gift.itemQuantity);
        StartCoroutine(Post("gift/send", form, (JSONNode node) => callback(node != null && node["success"].AsBool)));
    }

    // Accepts the gifts that player sent.
    public void AcceptGift(int senderId, Action<bool> callback)
    {
        WWWForm form = UserForm();
        form.AddField("senderId", senderId);
        StartCoroutine(Post("gift/accept", form, (JSONNode node) => callback(node != null && node["success"].AsBool)));
    }

    static UserData[] Users(JSONNode node, string key)
    {
        JSONNode rows = node != null ? node[key] : null;
        UserData[] users = new UserData[rows != null ? rows.Count : 0];
        for (int i = 0; i < users.Length; i++)
        {
            users[i] = new UserData();
            users[i].userId = rows[i]["userId"].AsInt;
            users[i].name = rows[i]["name"].Value;
            users[i].imageUrl = rows[i]["imageUrl"].Value;
            users[i].coinsEarned = rows[i]["coinsEarned"].AsInt;
            users[i].challengesWon = rows[i]["challengesWon"].AsInt;
        }
        return users;
    }

    static List<ChallengeInboxManager.ChallengeData> Challenges(JSONNode node, string key, bool sent)
    {
        List<ChallengeInboxManager.ChallengeData> list = new List<ChallengeInboxManager.ChallengeData>();
        JSONNode rows = node != null ? node[key] : null;
        for (int i = 0; rows != null && i < rows.Count; i++)
        {
            JSONNode r = rows[i];
            list.Add(new ChallengeInboxManager.ChallengeData(r["challengeId"].AsInt, r["opponentId"].AsInt, r["opponentName"].Value, r["betValue"].AsInt,
                r["targetScore"].AsInt, r["targetOvers"].AsInt, (ChallengeFriendsManager.ChallengeStatus)Enum.Parse(typeof(ChallengeFriendsManager.ChallengeStatus), r["status"].Value),
                (Privador.GameConsts.Enums.Nation)Enum.Parse(typeof(Privador.GameConsts.Enums.Nation), r["teamA"].Value),
                (Privador.GameConsts.Enums.Nation)Enum.Parse(typeof(Privador.GameConsts.Enums.Nation), r["teamB"].Value), sent));
        }
        return list;
    }

    static GiftData[] Gifts(JSONNode node, string key)
    {
        JSONNode rows = node != null ? node[key] : null;
        GiftData[] gifts = new GiftData[rows != null ? rows.Count : 0];
        for (int i = 0; i < gifts.Length; i++)
        {
            JSONNode r = rows[i];
            gifts[i] = new GiftData(r["senderId"].AsInt, r["receiverId"].AsInt, r["itemId"].AsInt, r["itemQuantity"].AsInt, r["friendName"].Value, r["imageUrl"].Value);
        }
        return gifts;
    }

    // Posts to the backend and hands on its answer, or null on an error.
    IEnumerator Post(string route, WWWForm form, Action<JSONNode> callback)
    {
        WWW www = new WWW(rootUrl + route, form);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Contest " + route + " failed: " + www.error);
        }
        callback(string.IsNullOrEmpty(www.error) ? JSON.Parse(www.text) : null);
    }
}
