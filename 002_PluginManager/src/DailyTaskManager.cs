using System.Collections;
using System.Collections.Generic;
using Privador.GameConsts.Enums;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The live challenges and series from the game data: the game-data file LiveChallenges, a list of
/// series each with its name (Series) and its challenges (Challenges). They are read once the
/// start-up download is done, or when asked.
/// </summary>
public class DailyTaskManager : SingleTon<DailyTaskManager>
{
    const string DoneKey = "DailyChallengesDone";

    List<string> seriesList = new List<string>();
    Dictionary<string, List<Challenge>> challengesBySeries = new Dictionary<string, List<Challenge>>();

    public bool IsLoaded { get; private set; }

    void Awake()
    {
        DoNotDestroyOnLoad = true;
    }

    IEnumerator Start()
    {
        while (!BundleVersionInfo.Instance.IsFilesVersionCheckDone)
        {
            yield return null;
        }
        GetLiveChallenges();
    }

    // Reads the live challenges the game-data download delivered.
    public void GetLiveChallenges()
    {
        JSONNode data = Challenge.ReadGameData("LiveChallenges");
        IsLoaded = data != null;
        seriesList = new List<string>();
        challengesBySeries = new Dictionary<string, List<Challenge>>();
        for (int i = 0; IsLoaded && i < data.Count; i++)
        {
            string series = data[i]["Series"];
            seriesList.Add(series);
            challengesBySeries[series] = Challenge.ReadList(data[i]["Challenges"]);
        }
    }

    public List<string> GetSeriesList()
    {
        return seriesList;
    }

    // An unknown series has no challenges.
    public List<Challenge> GetChallengesBySeries(string series)
    {
        return challengesBySeries.ContainsKey(series) ? challengesBySeries[series] : new List<Challenge>();
    }

    // Completed live challenges are kept by id between runs.
    public bool IsChallengeComplete(int challengeID)
    {
        return ("," + PlayerPrefs.GetString(DoneKey, string.Empty) + ",").Contains("," + challengeID + ",");
    }

    public void SetChallengeComplete(int challengeID)
    {
        if (!IsChallengeComplete(challengeID))
        {
            string done = PlayerPrefs.GetString(DoneKey, string.Empty);
            PlayerPrefs.SetString(DoneKey, done.Length > 0 ? done + "," + challengeID : challengeID.ToString());
        }
    }

    public void StartDailyChallenge(Challenge challenge)
    {
        challenge.Play(GameMode.DailyChallenge);
    }
}
