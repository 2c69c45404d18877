/*
 * Fills three leaderboard lists from the IPLContestManager singleton: each enable requests the
 * current contest's top and nearby ranks and the previous contest's top ranks, and each reply
 * clears and rebuilds its own container from one shared row prefab. Participant count, prize pool
 * and per-rank reward labels are written once in Start from values the singleton already holds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static ChallengeFriendsManager;

public class ContestLeaderboardUI : MonoBehaviour
{
    public GameObject prevLeaderboardContent;
    public GameObject leaderboardContent;
    public GameObject nearByLeaderboardContent;
    public GameObject leaderBoardPlayerItem;
    public GameObject LastWeekButton;
    public List<Text> rewardTexts;
    public Text participantTxt;
    public Text poolAmt;

    void OnEnable()
    {
        // Both requests go out on every enable, so reopening the panel refreshes all three lists.
        SingleTon<IPLContestManager>.Instance.GetCurrentContestLeaderboard(OnleaderboardsReceived);
        SingleTon<IPLContestManager>.Instance.GetPreviousContestLeaderboard(OnPrevleaderboardsReceived);

        if (rewardTexts.Count != SingleTon<IPLContestManager>.Instance.weeklyRewardRanks.Count)
            return;
    }
    void Start()
    {
        if (participantTxt != null)
        {
            participantTxt.text = SingleTon<IPLContestManager>.Instance.participantCount.ToString();
        }

        if (poolAmt != null)
        {
            poolAmt.text = "Rs " + SingleTon<IPLContestManager>.Instance.totalPrizeMoney.ToString();
        }

        // prizeMoney is read by the same index as rewardTexts, so it needs at least as many
        // entries as there are reward labels.
        for (int i = 0; i < rewardTexts.Count; i++)
        {
            rewardTexts[i].text = SingleTon<IPLContestManager>.Instance.prizeMoney[i].ToString();
        }
    }
    void OnleaderboardsReceived(IPLContestManager.UserContestLeaderboardData[] topRanks, IPLContestManager.UserContestLeaderboardData[] nearByRanks)
    {
        // An empty array skips the rebuild instead of clearing, so a reply with no top ranks and
        // three nearby ranks keeps the old top rows and redraws only the three nearby ones.
        if (topRanks.Length > 0)
        {
            UpdateLeaderboardsContet(topRanks);
        }

        if (nearByRanks.Length > 0)
        {
            UpdateNearbyLeaderboardContent(nearByRanks);
        }
    }

    void OnPrevleaderboardsReceived(IPLContestManager.UserContestLeaderboardData[] topRanks, IPLContestManager.UserContestLeaderboardData[] nearByRanks)
    {
        if (topRanks.Length > 0)
        {
            // The last-week button appears only when the previous contest returned at least one
            // ranked entry; that reply's nearby ranks are not used.
            LastWeekButton.SetActive(true);
            UpdatePrevLeaderboardsContet(topRanks);
        }
        else
        {
            LastWeekButton.SetActive(false);
        }
    }

    void UpdatePrevLeaderboardsContet(IPLContestManager.UserContestLeaderboardData[] topRanks)
    {
        ClearPrevLeaderBoards();

        foreach (var item in topRanks)
        {
            GameObject item_go = Instantiate(leaderBoardPlayerItem, prevLeaderboardContent.transform);
            LeaderboardPlayerItem leaderboardItem = item_go.GetComponent<LeaderboardPlayerItem>();
            // Rows in all three lists get false as the second argument.
            leaderboardItem.UpdateData(item, false);
        }
    }

    void UpdateLeaderboardsContet(IPLContestManager.UserContestLeaderboardData[] topRanks)
    {
        ClearLeaderBoards();

        foreach (var item in topRanks)
        {
            GameObject item_go = Instantiate(leaderBoardPlayerItem, leaderboardContent.transform);
            LeaderboardPlayerItem leaderboardItem = item_go.GetComponent<LeaderboardPlayerItem>();
            leaderboardItem.UpdateData(item, false);
        }
    }

    void UpdateNearbyLeaderboardContent(IPLContestManager.UserContestLeaderboardData[] topRanks)
    {
        ClearNearByLeaderBoards();

        foreach (var item in topRanks)
        {
            GameObject item_go = Instantiate(leaderBoardPlayerItem, nearByLeaderboardContent.transform);
            LeaderboardPlayerItem leaderboardItem = item_go.GetComponent<LeaderboardPlayerItem>();
            leaderboardItem.UpdateData(item, false);
        }
    }

    void ClearPrevLeaderBoards()
    {
        foreach (Transform item in prevLeaderboardContent.transform)
        {
            Destroy(item.gameObject);
        }
    }

    void ClearLeaderBoards()
    {
        foreach (Transform item in leaderboardContent.transform)
        {
            Destroy(item.gameObject);
        }
    }

    void ClearNearByLeaderBoards()
    {
        foreach (Transform item in nearByLeaderboardContent.transform)
        {
            Destroy(item.gameObject);
        }
    }
}
