/*
 * Singleton that holds the challenge being played or sent and the chosen opponent id. The
 * challenge screens, inbox rows and game-over screen all share it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeFriendsManager : SingleTon<ChallengeFriendsManager>
{
    public enum InboxType
    {
        None,
        Sent,
        Received,
        Friends
    }

    public enum ChallengeStatus
    {
        None,
        Lost,
        Pending,
        Rejected,
        Won,
        Sending,
    }

    public ChallengeInboxManager.ChallengeData currentChallenge;
    public int opponentId;
    
    void Awake()
    {
        // Starts with an empty challenge so that readers never find it null.
        currentChallenge = new ChallengeInboxManager.ChallengeData();
        DoNotDestroyOnLoad = true;
    }
}
