/*
 * Drives a friend-challenge setup screen: it lists the available teams in a CircularScroll, lets
 * the player pick an overs count through toggles and enter a coin bet, and starts a series-mode
 * match from those choices. Awake wires every active child toggle and button to the shared
 * OnValueChanged and OnClick handlers and queues one prefab per real team. Update then waits for
 * the scroll to produce the team buttons and fills them once. A Play click checks the bet against
 * minBetValue and the coin balance, deducts it and calls StartGame. StartGame writes the choices
 * into ChallengeFriendsManager's current challenge before handing off to SeriesModeManager, and
 * WatchVideo shows a rewarded ad that grants coins through EarnCoins.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;

public class OverScriptUI : MonoBehaviour {

    public GameObject teamTogglePrefab;
    public GameObject Team1ScrollObj;

    /// <summary>
    /// Set by UpdateTeamToggle from the highlight, then overwritten by StartGame from the scroll's
    /// selected item; StartGame's value is the one written into the challenge.
    /// </summary>
    private Enums.Nation selectedTeam;

    /// <summary>
    /// The scene object named Resources, looked up once in Awake; UpdateTeamToggle reads its
    /// ResourceItems component for flag sprites.
    /// </summary>
    private GameObject _ResourceItem = null;

    public InputField betText;
    /// <summary>
    /// Stays false until Update finds team buttons, so the fill in UpdatePlayerTeam runs once.
    /// </summary>
    private bool checkTeamObject = false;
    public GameObject notEnoughCoinsPopUp;

    // Use this for initialization
    private void Awake () {
        checkTeamObject = false;
        _ResourceItem = GameObject.Find ("Resources");

        // Replaces whatever was assigned in the Inspector with the UserTeamPanel child found under
        // this object.
        Team1ScrollObj = GlobalHelper.FindChildGameObject(transform, "UserTeamPanel", true).gameObject;



        // Only active children are found here; each toggle and button routes to one shared handler
        // that switches on the object's name.
        Toggle[] Toggles = GetComponentsInChildren<Toggle>();
        foreach ( Toggle tg in Toggles){
            tg.onValueChanged.AddListener(delegate {
                OnValueChanged (tg, tg.isOn); });
        }

        Button[] Btns = GetComponentsInChildren<Button>();
        foreach (Button btn in Btns) {
            btn.onClick.AddListener(delegate {
                OnClick (btn); });
        }


        System.Collections.Generic.List<Enums.Nation> TeamList = GetCurrentTeams();
        
        // Team_Unknown is skipped, so one prefab is queued per real team; UpdatePlayerTeam skips
        // it the same way so the counts line up.
        foreach (Enums.Nation team in TeamList) {
            if (team != Enums.Nation.Team_Unknown) {
                CreateTeamToggle (team, Team1ScrollObj);
            }
        }

        // The popup's button is wired into the same OnClick handler as the screen's buttons.
        if(notEnoughCoinsPopUp != null)
        {
            Button btn = notEnoughCoinsPopUp.GetComponentInChildren<Button>();
            btn.onClick.AddListener(delegate {
                OnClick(btn);
            });
        }
    }

    void OnEnable()
    {
        // Runs on each enable, so the popup starts hidden every time the screen is shown again.
        notEnoughCoinsPopUp.SetActive(false);
    }

	private void Update()
	{
        if(!checkTeamObject)
        {
            
            // Includes inactive buttons; polls every frame until the scroll has created at least
            // one.
            Button[] teamButtons = Team1ScrollObj.GetComponentsInChildren<Button>(true);
            
            if (teamButtons.Length > 0)
            {
                checkTeamObject = true;
				UpdatePlayerTeam(teamButtons);
            }
        }
	}

    System.Collections.Generic.List<Enums.Nation> GetCurrentTeams()
    {
		return SingleTon<DataManager>.Instance.GetAvailableTeams(false);
    }

    void CreateTeamToggle(Enums.Nation team, GameObject parent)
    {
        // Adds the prefab once per call; the team itself is applied later by UpdateTeamToggle, not
        // here.
        if (teamTogglePrefab != null) {            
            parent.GetComponent<CircularScroll>().itemPrefabs.Add(teamTogglePrefab);           
        }
    }

    void UpdatePlayerTeam(Button[] teamButtons)
    {
        int cnt = 0;
		System.Collections.Generic.List<Enums.Nation> TeamList = GetCurrentTeams();

		// Walks the team list in the same order as Awake, so the n-th real team lands on the n-th
		// button; for a list [Team_Unknown, A, B], A goes to button 0 and B to button 1.
		foreach (Enums.Nation team in TeamList) {
			if (team != Enums.Nation.Team_Unknown) {
                UpdateTeamToggle (team, teamButtons [cnt++], true);
			}
        }
    }

    void UpdateTeamToggle(Enums.Nation team, Button teamobj, bool IsPlayer)
    {
        if (teamobj != null) {
            teamobj.GetComponent<RectTransform>().localScale = Vector3.one;

            teamobj.GetComponent<Exi_Team_Obj>().Team = team;
            teamobj.GetComponent<Exi_Team_Obj>().IsPlayer = IsPlayer;
            // Names follow the pattern Player_<team> or Opp_<team>; this screen only passes true.
            teamobj.name = IsPlayer ? "Player_"+team.ToString() : "Opp_" + team.ToString();

            Button Exibtn = teamobj.GetComponent<Button>();

            Exibtn.GetComponentInChildren<Text> ().text = TextUtils.Get (team.ToString ());
            ///Flag
			if (team != Enums.Nation.Team_Unknown) {
				// Flag sprites are indexed by the team's enum value minus one, so the team with
				// value 1 uses TeamImages_Edge[0]; the lookup is skipped when the array is empty.
				if(_ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge.Length > 0)
                	GlobalHelper.FindChildGameObject(Exibtn.transform, "Flag", true).GetComponentInChildren<Image>().sprite = _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge[(int)team - 1];
			}

            // The buttons only display teams; the selection is read from the CircularScroll
            // instead.
            Exibtn.interactable = false;

            // A fully opaque HighLight image marks the highlighted team, which is recorded as
            // selectedTeam for the player side.
            float highlightAlpha = GlobalHelper.FindChildGameObject(teamobj.gameObject.transform, "HighLight", true).GetComponent<Image>().color.a;

            if (highlightAlpha == 1 && IsPlayer) {                
				selectedTeam = teamobj.GetComponent<Exi_Team_Obj>().Team;
            }
        }
    }

    void OnClick(Button button) {
        // Buttons are told apart by GameObject name, so renaming Play, WatchVideo or ClosePopUp in
        // the scene disconnects them.
        if (button.name == "Play")
        {
            int betVal;
            // Unparseable text leaves betVal at 0, which is below minBetValue and so does nothing.
            int.TryParse(betText.text, out betVal);
            // With minBetValue 300: a bet of 250 with enough coins does nothing, a bet of 500 with
            // 400 coins opens the not-enough-coins popup, and a bet of 500 with 600 coins deducts
            // 500 and starts the game.
            if(betVal >= minBetValue && StoreManager.Instance.GetCoins() >= betVal)
            {
                SingleTon<ChallengeFriendsManager>.Instance.currentChallenge.betValue = betVal;
                SingleTon<StoreManager>.Instance.AddCoins(-betVal);
                StartGame();
            } else if (StoreManager.Instance.GetCoins() < betVal) {
                notEnoughCoinsPopUp.SetActive(true);
            }
        }
        else if(button.name == "WatchVideo")
        {
            Debug.Log("Watch vidoe clickedd");
            if (PluginManager.AdManager.Instance.IsVideoAdAvailable())
            {
                Debug.Log("Watch vidoe VideoAvaliable");
                // Clearing the delegate first means repeated clicks leave exactly one EarnCoins
                // handler attached.
                PluginManager.AdManager.Instance.OnVideoComplete = null;
                PluginManager.AdManager.Instance.OnVideoComplete += EarnCoins;
                PluginManager.AdManager.Instance.ShowVideoAd();
            }
        }
        else if(button.name == "ClosePopUp")
        {
            notEnoughCoinsPopUp.SetActive(false);
        }
    }

    private int targetOvers = 3;
    private int targetScore = 200;
    /// <summary>
    /// Smallest bet accepted by the Play branch of OnClick.
    /// </summary>
    private int minBetValue = 300;

    /// <summary>
    /// Adds a fixed 300 coins only when the ad reports success; ad availability is logged in either
    /// case.
    /// </summary>
    void EarnCoins(bool res)
    {
        if(res)
        {
            Debug.Log("Reward coins earned .. video complete");
            Debug.Log("Reward coins : " + 300);
            SingleTon<StoreManager>.Instance.AddCoins(300);
        }

        CheckForRewardVideo();
    }

    void CheckForRewardVideo()
    {
        if (PluginManager.AdManager.Instance.IsVideoAdAvailable())
        {
            Debug.Log("PluginManager.AdManager.Instance.IsVideoAdAvailable ()      " + PluginManager.AdManager.Instance.IsVideoAdAvailable());
        }
        else
        {
            Debug.Log("PluginManager.AdManager.Instance.IsVideoAdAvailable ()     falseeeeeeeeeeeeeeeee ");
        }
    }



    /// <summary>
    /// Called on every value change of any child toggle, turning on or off, so the most recently
    /// changed toggle sets targetOvers; unknown names fall back to 3.
    /// </summary>
    void OnValueChanged(Toggle toggle, bool value)
    {
        switch (toggle.name)
        {
            case "Overs3":
                targetOvers = 3;
                break;
            case "Overs10":
                targetOvers = 10;
                break;
            case "Overs20":
                targetOvers = 20;
                break;
            case "Overs50":
                targetOvers = 50;
                break;
            default:
                targetOvers = 3;
                break;
        }
    }

    void StartGame(){

        // The team is read from the scroll's selected item at click time, replacing any value
        // UpdateTeamToggle stored.
        selectedTeam = Team1ScrollObj.GetComponent<CircularScroll>().GetSelectedItem().GetComponent<Exi_Team_Obj>().Team;
        // teamA and teamB must be set before getCurrentChallenge runs below, because it reads them
        // back from currentChallenge.
        SingleTon<ChallengeFriendsManager>.Instance.currentChallenge.teamA = selectedTeam;
        SingleTon<ChallengeFriendsManager>.Instance.currentChallenge.teamB = SingleTon<GameManager>.Instance.GetRandomTeamExcept(selectedTeam);
        SingleTon<ChallengeFriendsManager>.Instance.currentChallenge.targetOvers = targetOvers;

        SingleTon<GameManager>.Instance.numberOfOvers = targetOvers;
        SingleTon<GameManager>.Instance.GameMode = Enums.GameMode.Series;
        // The challenge is registered under ChallengeFriend, then that series is selected and
        // started, in this order.
        SingleTon<SeriesModeManager>.Instance.AddChallenge(SeriesModeConfig.SeriesName.ChallengeFriend, getCurrentChallenge(targetOvers));
        SingleTon<SeriesModeManager>.Instance.SetSeriesMode(SeriesModeConfig.SeriesName.ChallengeFriend);
        SingleTon<SeriesModeManager>.Instance.StartSeriesMode();
        // The status becomes Sending only after the series has been started.
        SingleTon<ChallengeFriendsManager>.Instance.currentChallenge.status = ChallengeFriendsManager.ChallengeStatus.Sending;
    }

    Challenge getCurrentChallenge(int overs)
    {
        // Builds a CompleteOvers challenge with the overs limit and both teams converted to story
        // nation values; the three text fields get the same sentence.
        Challenge challenge = new Challenge(false, false, false, false);
        challenge.challengeType = Enums.ChallengeType.CompleteOvers;
        challenge.primaryConditions.oversLimit = overs;
        challenge.playerNation = SingleTon<GameManager>.Instance.ConvertToStoryNationEnums(SingleTon<ChallengeFriendsManager>.Instance.currentChallenge.teamA);
        challenge.opponentNation = SingleTon<GameManager>.Instance.ConvertToStoryNationEnums(SingleTon<ChallengeFriendsManager>.Instance.currentChallenge.teamB);

        challenge.description = "Score as many runs as you can in " + overs + " Overs";
        challenge.storyGameplay = "Score as many runs as you can in " + overs + " Overs";
        challenge.story = "Score as many runs as you can in " + overs + " Overs";
        challenge.storyTitle = "Friend Challenge";
        challenge.InitMatchData("TS-0, PS-0, RS-0, W-0, O-0");
        return challenge;
    }
}
