/*
 * A challenge rewards screen that sends the player to the ChallengeComplete screen when
 * ClaimReward is clicked, or on enable if the current challenge failed in challenge mode.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Privador;
using Privador.GameConsts.Enums;
using Privador.UI;
using static Privador.UI.UIEnums;

public class ChallengesRewards : UIScreen
{
    public ChallengesRewards(): base ()
    {

    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        // Buttons are matched by GameObject name, so renaming ClaimReward in the scene disables
        // this branch.
        switch (button.name)
        {
            case "ClaimReward":
                UIScreenManager.Instance.GoToScreen(UIScreenID.ChallengeComplete, true);
                break;

        }
    }

    void OnEnable()
    {
        if (SingleTon<ChallengeManager>.Instance)
        {
            Challenge challenge = SingleTon<ChallengeManager>.Instance.currentChallenge;

            // With no current challenge there is nothing to check, so the screen stays shown.
            if (challenge == null)
                return;

            //Level Failed
            if (challenge.challengeStatus == ChallengeStatus.Failed && SingleTon<GameManager>.Instance.GameMode == GameMode.Challenge)
            {
                UIScreenManager.Instance.GoToScreen(UIScreenID.ChallengeComplete, true);
            }
        }
    }

}
