using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The challenges' saved progress: the IPL challenges completed and the newest one already offered.
/// LoadDominatorMode reads it from the saved preferences.
/// </summary>
public class CustomChallengeSaveSystem
{
    const string IPLDoneKey = "IPLChallengesDone";
    const string IPLLatestKey = "IPLLatestChallengeID";

    static CustomChallengeSaveSystem _instance;
    List<int> iplChallengesDone = new List<int>();

    public static CustomChallengeSaveSystem Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CustomChallengeSaveSystem();
                _instance.LoadDominatorMode();
            }
            return _instance;
        }
    }

    public void LoadDominatorMode()
    {
        iplChallengesDone = new List<int>();
        foreach (string id in PlayerPrefs.GetString(IPLDoneKey, string.Empty).Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            iplChallengesDone.Add(int.Parse(id));
        }
    }

    // The ids of the IPL challenges completed.
    public List<int> GetIPLChallengeIndex()
    {
        return iplChallengesDone;
    }

    public void SetIPLChallengeComplete(int id)
    {
        if (!iplChallengesDone.Contains(id))
        {
            iplChallengesDone.Add(id);
            PlayerPrefs.SetString(IPLDoneKey, string.Join(",", iplChallengesDone));
        }
    }

    // No challenge offered yet gives -1.
    public int GetIPLLatestChallengeID()
    {
        return PlayerPrefs.GetInt(IPLLatestKey, -1);
    }

    public void SetIPLLatestChallengeID(int id)
    {
        PlayerPrefs.SetInt(IPLLatestKey, id);
    }
}
