/*
 * A screen with buttons for live events and three series, handled by button name in OnClick. Live
 * events opens the daily challenge screen if DailyTaskManager has loaded, and otherwise asks it to
 * fetch them. Each series button needs the offline-mode purchase or a reachable network. It then
 * sets series mode on GameManager and picks the series. If the saved index is 0 the series starts
 * at once; otherwise a continue-or-new pop-up appears. That pop-up's buttons resume the series, go
 * back, or start anew, with a confirmation before resetting progress.
 */
using UnityEngine;
using Privador.UI;
using UnityEngine.UI;
using System.Collections.Generic;
using Privador.Utility;
using Privador.Network;
using System.Linq;
using MeldeLia;
using UnityEngine.Events;
using Privador;
using Privador.GameConsts.Enums;
using Privador.DataManagement;
using Privador.StatsCalculations;

public class LiveChallengesUI : UIScreen
{
    /// <summary>
    /// Found once in Awake by name among the children; ShowContinueScreen relies on it having been
    /// found.
    /// </summary>
    GameObject continueNewPopup;

	public override void Awake()
	{
        base.Awake();

        continueNewPopup = GlobalHelper.FindChildGameObject(transform, "ContinueOrNew", true);
	
	}

    public override void OnClick(Button button)
    {
        base.OnClick(button);

        switch (button.name)
        {
            case "spBtnLiveEvents":
                if (SingleTon<DailyTaskManager>.Instance.IsLoaded)
                {
                    UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.DailyChallengeScreen, true);
                }
                else
                {
                    // This branch only starts the fetch; the screen does not change on this press.
                    SingleTon<DailyTaskManager>.Instance.GetLiveChallenges();
                }
                break;

                //Series mode
			case "seriesBtn":
                Debug.Log("Series mode btn pressed");
                // Owning the offline-mode item lets the series start without a network check;
                // otherwise IsNetReachable must pass.
                if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
                {
                    SingleTon<GameManager>.Instance.GameMode = GameMode.Series;
                    SingleTon<SeriesModeManager>.Instance.SetSeriesMode(SeriesModeConfig.SeriesName.IndVsAus);

                    // Index 0 is the value a new game resets to, so the series starts at once; any
                    // other value offers continue or new.
                    if (SingleTon<SeriesModeManager>.Instance.SeriesModeCurrentIndex == 0)
                    {
                        SingleTon<SeriesModeManager>.Instance.StartSeriesMode(false);
                    }
                    else
                    {
                        ShowContinueScreen();
                    }
                }
				break;
			case "seriesIndVsNZBtn":
				Debug.Log("Series mode btn pressed");
				if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
				{
					SingleTon<GameManager>.Instance.GameMode = GameMode.Series;
					SingleTon<SeriesModeManager>.Instance.SetSeriesMode(SeriesModeConfig.SeriesName.IndVsNZ);
					
					if (SingleTon<SeriesModeManager>.Instance.SeriesModeCurrentIndex == 0)
					{
						SingleTon<SeriesModeManager>.Instance.StartSeriesMode(false);
					}
					else
					{
						ShowContinueScreen();
					}
				}
				break;
			case "seriesIndVsEngBtn":
				Debug.Log("Series mode btn pressed");
				if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
				{
					SingleTon<GameManager>.Instance.GameMode = GameMode.Series;
					SingleTon<SeriesModeManager>.Instance.SetSeriesMode(SeriesModeConfig.SeriesName.IndVsEng);
					
					if (SingleTon<SeriesModeManager>.Instance.SeriesModeCurrentIndex == 0)
					{
						SingleTon<SeriesModeManager>.Instance.StartSeriesMode(false);
					}
					else
					{
						ShowContinueScreen();
					}
				}
				break;
			
			
            case "newBack":
                HideContinueScreen();
                break;
            // ContinueGame and NewGame act only when a series button has set series mode; in any
            // other mode they do nothing.
            case "ContinueGame":
                if (SingleTon<GameManager>.Instance.GameMode == GameMode.Series)
                {
                    SingleTon<SeriesModeManager>.Instance.StartSeriesMode(false);
                }
                break;
            case "NewGame":
                if (SingleTon<GameManager>.Instance.GameMode == GameMode.Series)
                {
                    // We will reset from here in case of single player series
                    if (SingleTon<SeriesModeManager>.Instance.SeriesModeCurrentIndex == 0)
                    {
                        SingleTon<SeriesModeManager>.Instance.StartSeriesMode(false);
                    }
                    else
                    {
                        // Resetting existing progress needs a yes in the confirmation pop-up; no
                        // leaves everything as it is.
                        UIPopUpManager.Instance.ShowPopup(TextUtils.Get(Locale.RESTART_STORY_CONFIRMATION), SeriesNewGameYes, SeriesNewGameNo);
                    }
                }
                break;
        }
    }

    void SeriesNewGameYes()
    {
        // We will reset from here in case of single player series
        SingleTon<SeriesModeManager>.Instance.SeriesModeCurrentIndex = 0;
        // The index was set back to 0 just before, so the series starts again from the reset
        // position.
        SingleTon<SeriesModeManager>.Instance.StartSeriesMode(false);
    }

    void SeriesNewGameNo()
    {

    }

    void ShowContinueScreen()
    {
        // The header is looked up on each show; if there is no Header child, only the pop-up is
        // shown.
        GameObject header = GlobalHelper.FindChildGameObject(continueNewPopup.transform, "Header", true);
        if (header != null)
        {
            Text headerText = header.GetComponent<Text>();
            // Series mode shows the localized series title, and any other mode blanks the header.
            if (SingleTon<GameManager>.Instance.GameMode == GameMode.Series)
            {
                TextUtils.Set(headerText, Locale.SERIES);
            }
            else
            {
                headerText.text = string.Empty;
            }
        }

        continueNewPopup.SetActive(true);
    }

    void HideContinueScreen()
    {
        // The null check lets the back button work even if the pop-up was never found.
        if (continueNewPopup != null)
        {
            continueNewPopup.SetActive(false);
        }
    }
}
