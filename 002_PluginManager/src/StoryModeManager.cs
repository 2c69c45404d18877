using System.Collections.Generic;
using Privador.GameConsts.Enums;
using UnityEngine;

/// <summary>
/// The story: its challenges (the list Story of the game-data file Challenges) played in order,
/// the player's place in it kept between runs.
/// </summary>
public class StoryModeManager : SingleTon<StoryModeManager>
{
    public List<Challenge> storyModeChallenges = new List<Challenge>();
    public Challenge currentStoryChallenge;

    void Awake()
    {
        DoNotDestroyOnLoad = true;
        storyModeChallenges = Challenge.ReadList(Challenge.ReadGameData("Challenges")?["Story"]);
    }

    public int StoryModeCurrentIndex
    {
        get { return PlayerPrefs.GetInt("StoryModeCurrentIndex", 0); }
        set { PlayerPrefs.SetInt("StoryModeCurrentIndex", value); }
    }

    // Plays the next story challenge; past the last one nothing starts. Every caller passes false.
    public void StartStoryMode(bool flag = false)
    {
        if (StoryModeCurrentIndex < storyModeChallenges.Count)
        {
            Play(storyModeChallenges[StoryModeCurrentIndex]);
        }
    }

    // A contest task plays the story challenge of the given id, out of the story's order.
    public void StartStoryModeAsContestChallenge(int challengeID)
    {
        Challenge challenge = storyModeChallenges.Find(c => c.challengeID == challengeID);
        if (challenge != null)
        {
            Play(challenge);
        }
    }

    void Play(Challenge challenge)
    {
        currentStoryChallenge = challenge;
        challenge.Play(GameMode.Story);
    }
}
