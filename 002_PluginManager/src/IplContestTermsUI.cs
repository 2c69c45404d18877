/*
 * A screen that shows either a terms panel or an info panel, chosen on each enable by the static
 * showTerms flag, which can be set before the screen opens. Any button whose name contains "Close"
 * returns to the previous screen.
 */
using UnityEngine;
using System;
using Privador.UI;
using Privador.GameConsts.Enums;
using UnityEngine.UI;
using Privador.Network;

public class IplContestTermsUI : UIScreen
{
    public GameObject termsPanel;
    public GameObject infoPanel;

    /// <summary>
    /// Static, so the choice is shared by every instance and holds between openings until it is
    /// changed.
    /// </summary>
    public static bool showTerms = true;

    private void OnEnable()
    {
        // If either panel is unassigned, neither panel is toggled.
        if (termsPanel == null || infoPanel == null)
        {
            return;
        }
        if (showTerms)
        {
            termsPanel.SetActive(true);
            infoPanel.SetActive(false);
        }
        else
        {
            infoPanel.SetActive(true);
            termsPanel.SetActive(false);
        }
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);

        if (button.name.Contains("Close"))
        {
            UIScreenManager.Instance.GoBack();
            return;
        }
    }


}
