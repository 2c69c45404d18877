/*
 * Shows the current challenge's result when enabled: completed or failed and, for a completed one,
 * the coins read from its reward text, added to the store once per challenge. Escape and the Menu
 * button both load the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts.Enums;
using Privador.UI;

/// <summary>
/// The challenge's end (screen ChallengeComplete): completed or failed; a completed challenge's
/// reward ("500 Coins") is paid once, and Menu or Escape goes back to the menu.
/// </summary>
public class ChallengeComplete : UIScreen
{
    public Text status;
    public Text reward;
    Challenge _paid;

    void OnEnable()
    {
        onEscape = () => { SingleTon<GameManager>.Instance.LoadLevel(Scenes.MainMenu); };
        Challenge challenge = SingleTon<ChallengeManager>.Instance.currentChallenge;
        bool completed = challenge != null && challenge.challengeStatus == ChallengeStatus.Completed;
        status.text = completed ? "Challenge Completed" : "Challenge Failed";
        int coins = 0;
        if (completed && !string.IsNullOrEmpty(challenge.rewardItem))
        {
            // "500 Coins" gives 500; a first word that is not a number leaves coins at 0, so no
            // reward is shown and nothing is paid.
            int.TryParse(challenge.rewardItem.Split(' ')[0], out coins);
        }
        reward.text = coins > 0 ? "REWARD : " + challenge.rewardItem : string.Empty;
        // _paid stops a re-enabled screen from paying the same challenge twice.
        if (coins > 0 && _paid != challenge)
        {
            _paid = challenge;
            SingleTon<StoreManager>.Instance.AddCoins(coins);
        }
    }

    void OnDisable()
    {
        onEscape = null;
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        if (button.name.Equals("Menu"))
        {
            SingleTon<GameManager>.Instance.LoadLevel(Scenes.MainMenu);
        }
    }
}
