using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using MeldeLia;

public class LeaderboardTracker : SingleTon<LeaderboardTracker>
{

    public Dictionary<string, string> leaderboards = new Dictionary<string, string>();

    void Awake()
    {
        //Don't Destory on load
        SingleTon<LeaderboardTracker>.DoNotDestroyOnLoad = true;
        InitializeData();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void InitializeData()
    {
        // Loads Resources/JSONData/LeaderboardIds. If the file is missing or empty, the dictionary
        // stays empty and every track call returns early.
        TextAsset leaderboardsData = Resources.Load("JSONData/LeaderboardIds") as TextAsset;
        if (leaderboardsData && !string.IsNullOrEmpty(leaderboardsData.text))
        {
            JSONNode json = JSON.Parse(leaderboardsData.text);

            if (json.Count > 0)
                for (int i = 0; i < json.Count; i++)
                    leaderboards.Add(json[i][1], json[i][2]);
        }
    }

    public void TrackLeaderBoard(string leaderboardName, int Score)
    {
        // Matched against the names (the keys); the id found for the name is sent to GPGS.
        if (!leaderboards.ContainsKey(leaderboardName))
        {
            return;
        }

        // Skipped silently when no GPGS object exists or it has been destroyed.
        if (PrivadorGPGS.GetInstance())
        {
            // The int score widens to the long parameter.
            StartCoroutine(PrivadorGPGS.GetInstance().PostToLeaderBoards(leaderboards[leaderboardName],Score));
        }

    }
}
