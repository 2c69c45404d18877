/*
 * Drives a revive panel's buttons. Awake caches the child objects once and writes the coin price.
 * Each OnEnable then sets which revive options can be clicked, based on the store's revive count,
 * the coin balance and whether a video ad is available. It also shows the "InitialMsg" child only
 * on the first enable ever, tracked by a PlayerPrefs flag. OnEnable relies on the references Awake
 * cached.
 */
using UnityEngine;
using UnityEngine.UI;
using PluginManager;
using Privador;

/// <summary>
/// This tyoe of wickets will save use from a crash if they drop in this wicket
/// </summary>
public class SaveWicket : MonoBehaviour {

    GameObject useReviveButton;
    GameObject reviveCountLabel;
    GameObject buyRevivePanel;
    GameObject revVideoBtn;
    /// <summary>
    /// PlayerPrefs key for the first-time message flag, where 0 or no entry means the message has
    /// not been shown yet.
    /// </summary>
    string prefsKeyMsg = "REVIVEMSG@11";

    private void Awake()
    {
        GameObject g = GlobalHelper.FindChildGameObject(transform, "ReviveByCoins");
        if (g != null)
        {
            GameObject f = GlobalHelper.FindChildGameObject(g.transform, "CoinsRequired");
            f.GetComponent<Text>().text = SingleTon<StoreManager>.Instance.GetCoinsRequiredToRevive().ToString();
        }

        useReviveButton = GlobalHelper.FindChildGameObject(transform, "UseRevive");
        reviveCountLabel = GlobalHelper.FindChildGameObject(transform, "revcnt");

        // Dominator mode uses its own video button. The button is chosen only once, in Awake, so a
        // mode change after that is not picked up.
        if (SingleTon<GameManager>.Instance.GameMode != GameConsts.Enums.GameMode.Dominator)
        {
            revVideoBtn = GlobalHelper.FindChildGameObject(transform, "RevivieByVideo");
        }
        else
        {
            revVideoBtn = GlobalHelper.FindChildGameObject(transform, "DominatorReviveByVideo");
        }
    }

    void OnEnable()
    {
        int reviveCount = SingleTon<StoreManager>.Instance.GetRevivesCount();

        if (reviveCountLabel) reviveCountLabel.GetComponent<Text>().text = reviveCount.ToString();
        // With a count of 0 the use button is disabled. With a count of 2 the label shows "2" and
        // the button is enabled.
        if (useReviveButton) useReviveButton.GetComponent<Button>().interactable = reviveCount > 0;

        if (SingleTon<StoreManager>.Instance.HasEnoughCoins(SingleTon<StoreManager>.Instance.GetCoinsRequiredToRevive()))
        {
            GameObject g = GlobalHelper.FindChildGameObject(transform, "ReviveByCoins");
            if (g != null)
            {
                g.GetComponent<Button>().interactable = true;
            }
        }
        else
        {
            GameObject g = GlobalHelper.FindChildGameObject(transform, "ReviveByCoins");
            if (g != null)
                g.GetComponent<Button>().interactable = false;
        }

        // The video button is disabled if either ads are turned off or no video ad is ready.
        if((SingleTon<GameManager>.Instance.DisplayAds == false)|| (PluginManager.AdManager.Instance.IsVideoAdAvailable() == false))
        {
            revVideoBtn.GetComponent<Button>().interactable = false;
        }
        else
        {
            revVideoBtn.GetComponent<Button>().interactable = true;
        }

        int i = PlayerPrefs.GetInt(prefsKeyMsg, 0);
        // The flag is set to 1 as the message is shown, so every later enable hides it.
        if (i == 0)
        {
            PlayerPrefs.SetInt(prefsKeyMsg, 1);
            GameObject g = GlobalHelper.FindChildGameObject(transform, "InitialMsg");
            if (g != null)
            {
                g.SetActive(true);
            }
        }
        else
        {
            GameObject g = GlobalHelper.FindChildGameObject(transform, "InitialMsg");
            if (g != null)
            {
                g.SetActive(false);
            }
        }

    }

    void OnClick(Button b)
    {
    }
    /// <summary>
    /// Does the same count refresh as OnEnable, then hides buyRevivePanel only when that reference
    /// is set.
    /// </summary>
    private void UpdateReviveButton()
    {
        int reviveCount = SingleTon<StoreManager>.Instance.GetRevivesCount();
        if (reviveCountLabel) reviveCountLabel.GetComponent<Text>().text = reviveCount.ToString();
        if (useReviveButton) useReviveButton.GetComponent<Button>().interactable = reviveCount > 0;
        if (buyRevivePanel)
        {
            buyRevivePanel.SetActive(false);
        }
    }
    private void SetBuyRevivePanel()
    {
    }

    private void OnDisable()
    {
    }
}
