/*
 * Shows the result screen after a friend-challenge match and settles it. On enable it reads the
 * shared challenge in ChallengeFriendsManager. A challenge still marked Sending is this player's
 * own attempt, so it is moved to Pending, sent to the opponent through IPLContestManager and
 * reported as sent. Otherwise the series outcome picks a won or lost layout, a win is paid out,
 * and the winner is reported with the challenge id.
 */
using UnityEngine;
using Privador;
using Privador.UI;
using UnityEngine.UI;
using Privador.GameConsts;

public class ChallengeFriendGameOver : UIScreen
{
    public GameObject Coins;
    public Text status;
    public Text bet;

    private void OnEnable()
    {
        int value = SingleTon<ChallengeFriendsManager>.Instance.currentChallenge.betValue;
        // A win is read from the series challenge status rather than from the friend challenge
        // itself, so the series run must have finished before this screen is enabled.
        bool playerWon = SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.challengeStatus == Privador.GameConsts.Enums.ChallengeStatus.Completed;
        if(SingleTon<ChallengeFriendsManager>.Instance.currentChallenge.status == ChallengeFriendsManager.ChallengeStatus.Sending)
        {
            // The status is set to Pending before the send call, so the challenge goes out already
            // marked as awaiting the opponent.
            SingleTon<ChallengeFriendsManager>.Instance.currentChallenge.status = ChallengeFriendsManager.ChallengeStatus.Pending;
            SingleTon<IPLContestManager>.Instance.SendChallenge(SingleTon<ChallengeFriendsManager>.Instance.opponentId, SingleTon<ChallengeFriendsManager>.Instance.currentChallenge);
            SetChallengeSentLayout();
        }
        else
        {
            if (playerWon)
            {
                SetChallengeWonLayout();
                Debug.Log("Coins before" + SingleTon<StoreManager>.Instance.GetCoins());
                // The bet was taken when the challenge was accepted in ChallengeInboxItem, so
                // paying twice the bet leaves the winner one bet ahead. With a bet of 50, coins
                // drop by 50 on accept and rise by 100 here. A loss pays nothing.
                SingleTon<StoreManager>.Instance.AddCoins(2 * value);
                Debug.Log("Coins " + SingleTon<StoreManager>.Instance.GetCoins());
            }
            else
            {
                SetChallengeLostLayout();
                Debug.Log("Coins " + SingleTon<StoreManager>.Instance.GetCoins());
            }
            SingleTon<IPLContestManager>.Instance.SetChallengeWinner(SingleTon<ChallengeFriendsManager>.Instance.currentChallenge.challengeId, playerWon);
        }
    }

    public override void Awake()
    {
        base.Awake();
        Coins.SetActive(true);
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        if (button.name.Contains("Menu"))
        {
            SingleTon<GameManager>.Instance.LoadLevel(Privador.GameConsts.Enums.Scenes.MainMenu);
        }
    }

    public void SetChallengeWonLayout()
    {
        status.text = "You Won the Challenge";
        bet.text = "Bet Won " + SingleTon<ChallengeFriendsManager>.Instance.currentChallenge.betValue;
    }

    public void SetChallengeLostLayout()
    {
        status.text = "You Lost the Challenge";
        bet.text = "Bet Lost " + SingleTon<ChallengeFriendsManager>.Instance.currentChallenge.betValue;
    }
    public void SetChallengeSentLayout()
    {
        status.text = "Challenge Successfully sent";
        bet.text = string.Empty;
    }
    
}
