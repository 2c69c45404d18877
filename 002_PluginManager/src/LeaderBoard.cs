/*
 * Serializable pair of a leaderboard ID and a long score.
 */
using UnityEngine;

[System.Serializable]
public class LeaderBoard {

    public string leaderboardID;
    public long score;

    public LeaderBoard(string _leaderboardID, long _score) {
        leaderboardID = _leaderboardID;
        score = _score;
    }
}
