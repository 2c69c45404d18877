using System.Collections.Generic;
using Privador.GameConsts.Enums;
using UnityEngine;

public class SeriesModeConfig
{
    public enum SeriesName
    {
        IndVsAus,
        IndVsNZ,
        IndVsEng,
        IPLChallenge,
        ContestTask,
        ChallengeFriend
    }
}

/// <summary>
/// The series: each is a list of challenges played in order, read from the game-data file
/// Challenges (a list under each series' name), and the chosen series' progress (the index of its
/// next challenge) is kept between runs.
/// </summary>
public class SeriesModeManager : SingleTon<SeriesModeManager>
{
    readonly Dictionary<SeriesModeConfig.SeriesName, List<Challenge>> series = new Dictionary<SeriesModeConfig.SeriesName, List<Challenge>>();
    SeriesModeConfig.SeriesName currentSeries;

    // The challenge being played.
    public Challenge currentSeriesChallenges;

    void Awake()
    {
        DoNotDestroyOnLoad = true;
    }

    public int SeriesModeCurrentIndex
    {
        get { return PlayerPrefs.GetInt("SeriesModeIndex_" + currentSeries, 0); }
        set { PlayerPrefs.SetInt("SeriesModeIndex_" + currentSeries, value); }
    }

    // The chosen series.
    public SeriesModeConfig.SeriesName CurrentSeries
    {
        get { return currentSeries; }
    }

    public void SetSeriesMode(SeriesModeConfig.SeriesName name)
    {
        currentSeries = name;
    }

    // Adds a challenge at the end of a series, as the series' next one.
    public void AddChallenge(SeriesModeConfig.SeriesName name, Challenge challenge)
    {
        List<Challenge> challenges = Challenges(name);
        challenges.Add(challenge);
        PlayerPrefs.SetInt("SeriesModeIndex_" + name, challenges.Count - 1);
    }

    /// <summary>
    /// Plays the chosen series' next challenge; a series with no challenge left starts nothing.
    /// Every caller passes false or nothing for the flag.
    /// </summary>
    public void StartSeriesMode(bool flag = false)
    {
        List<Challenge> challenges = Challenges(currentSeries);
        int index = SeriesModeCurrentIndex;
        if (index >= challenges.Count)
        {
            Debug.Log("Series " + currentSeries + " has no challenge at " + index);
            return;
        }
        currentSeriesChallenges = challenges[index];
        currentSeriesChallenges.Play(GameMode.Series);
    }

    public List<Challenge> GetSeriesChallengeList(SeriesModeConfig.SeriesName name)
    {
        return Challenges(name);
    }

    List<Challenge> Challenges(SeriesModeConfig.SeriesName name)
    {
        if (!series.ContainsKey(name))
        {
            series[name] = Challenge.ReadList(Challenge.ReadGameData("Challenges")?[name.ToString()]);
        }
        return series[name];
    }
}
