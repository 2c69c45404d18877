/*
 * Drives the contest screen by showing one of six child panels: loading, login prompt, participate
 * form, registration form, prize popup or winner/status message. OnEnable either starts fetching
 * contest info from the shared CustomScores component or goes straight to CheckNextState.
 * CheckNextState picks the panel from the contest status, the sign-in state and values stored in
 * PlayerPrefs. Update watches the loading panel, the login prompt and the prize popup and calls
 * CheckNextState again when their condition changes. Button handlers record the choice to take
 * part and the validated email, then return to the main menu.
 */
using System;
using System.Net.Mail;
using Privador;
using Privador.UI;
using static Privador.UI.UIEnums;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using MeldeLia;
using UnityEngine.UI;
using UnityEngine.Events;

public class ContestModeUI : UIScreen
{
    /// <summary>
    /// PlayerPrefs key for the participation flag: 0 or missing until BtnParticipate stores 1.
    /// </summary>
    private string prefsParticipate = "p@rt!p@teConfirm";
    private string winnerPrefs = "winnersMessage";
    string email = string.Empty;
    /// <summary>
    /// prefsEmail is a key prefix joined to the stored user name, so each signed-in name has its
    /// own email entry; prefsUserName holds that name.
    /// </summary>
    public static string prefsEmail = "$"; public static string prefsUserName = "u$erC0n&keY";
    GameObject messagePopUP, registrationForm, loading, participateForm, winnersMessage, prizeMessage;
    float timer;

    Text userNameEntry;
    InputField confirmEmailEntry, emailEntry;

    bool isEmailProcessing;

    CustomScores contestScores;

    bool isPrizeShown = false;

    static ContestModeUI _instance;

    /// <summary>
    /// Reads the email fresh from PlayerPrefs each time, using the stored user name to build the
    /// key, and caches it in the email field.
    /// </summary>
    public string Email
    {
        get
        {
            string userName = PlayerPrefs.GetString(prefsUserName, string.Empty);
            email = PlayerPrefs.GetString(prefsEmail + userName, string.Empty);
            return email;
        }
    }

    /// <summary>
    /// Returns the instance registered in Awake; until then the active screen found in the scene,
    /// if any.
    /// </summary>
    public static ContestModeUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ContestModeUI>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Awakes this instance.
    /// </summary>
    public override void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        base.Awake();

        messagePopUP = GlobalHelper.FindChildGameObject(transform, "MessagePopUp", true);
        registrationForm = GlobalHelper.FindChildGameObject(transform, "RegistrationForm", true);
        loading = GlobalHelper.FindChildGameObject(transform, "Loading", true);
        participateForm = GlobalHelper.FindChildGameObject(transform, "ParticipateForm", true);
        winnersMessage = GlobalHelper.FindChildGameObject(transform, "WinnerPopup", true);
        prizeMessage = GlobalHelper.FindChildGameObject(transform, "PrizePopP", true);

        userNameEntry = GlobalHelper.FindChildGameObject(registrationForm.transform, "userNameField", true).GetComponent<Text>();
        emailEntry = GlobalHelper.FindChildGameObject(registrationForm.transform, "emailField", true).GetComponent<InputField>();
        confirmEmailEntry = GlobalHelper.FindChildGameObject(registrationForm.transform, "confirmEmailField", true).GetComponent<InputField>();
        // Restricts typed characters in both email fields to those allowed in an email address;
        // IsValid still checks the full format on confirm.
        confirmEmailEntry.characterValidation = InputField.CharacterValidation.EmailAddress;
        emailEntry.characterValidation = InputField.CharacterValidation.EmailAddress;

        string userName = PlayerPrefs.GetString(prefsUserName, string.Empty);
        if (!userName.Equals(string.Empty))
            email = PlayerPrefs.GetString(prefsEmail + userName, string.Empty);

        // The contest data lives under the screen manager, not under this screen; OnEnable looks
        // it up again if it is still null here.
        contestScores = UIScreenManager.Instance.transform.GetComponentInChildren<CustomScores>();
    }

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    public void OnEnable()
    {
        // Escape always leaves this screen for the main menu; OnDisable clears the handler.
        onEscape = () =>
            {
                UIScreenManager.Instance.GoToScreen(UIScreenID.MainMenu);
            };
        Debug.Log("Enabling Contest Mode");
        if (contestScores == null)
        {
            contestScores = UIScreenManager.Instance.transform.GetComponentInChildren<CustomScores>();

        }

        // While info has never been requested, only the loading panel is shown and the request is
        // started; Update then waits for the status to change before choosing a panel.
        if (contestScores.CurrentStatus == CustomScores.ContestStatus.UNINITIALIZED)
        {
            messagePopUP.SetActive(false);
            winnersMessage.SetActive(false);
            registrationForm.SetActive(false);
            loading.SetActive(true);
            participateForm.SetActive(false);
            contestScores.GetContestInfo();
            prizeMessage.SetActive(false);
        }
        else
            CheckNextState();
    }

    private void OnDisable()
    {
        // Resets so the prize popup is shown again the next time the screen opens.
        isPrizeShown = false;
        onEscape = null;
    }


    /// <summary>
    /// Chooses the single visible panel. Statuses other than AVAILABLE show a localized message in
    /// the winner popup. Any other status, such as UNINITIALIZED, leaves every panel hidden.
    /// AVAILABLE first shows the prize popup once per enable. Later calls check, in order: sign-in,
    /// participation flag, stored email and winner message. If all pass, the screen moves to the
    /// contest high scores.
    /// </summary>
    void CheckNextState()
    {
        int isParticipationEnabled = PlayerPrefs.GetInt(prefsParticipate, 0);
        if (contestScores.CurrentStatus != CustomScores.ContestStatus.AVAILABLE)
        {
            participateForm.SetActive(false);
            loading.SetActive(false);
            messagePopUP.SetActive(false);
            registrationForm.SetActive(false);
            prizeMessage.SetActive(false);
            switch (contestScores.CurrentStatus)
            {
                case CustomScores.ContestStatus.COMINGSOON:
                    GlobalHelper.FindChildGameObject(winnersMessage.transform, "ServerMsg", true).GetComponent<Text>().text = TextUtils.Get(Locale.HGC_COMING_SOON);
                    winnersMessage.SetActive(true);
                    break;
                case CustomScores.ContestStatus.CLOSED:
                    GlobalHelper.FindChildGameObject(winnersMessage.transform, "ServerMsg", true).GetComponent<Text>().text = TextUtils.Get(Locale.HGC_COMPLETED);
                    winnersMessage.SetActive(true);
                    break;
                case CustomScores.ContestStatus.NONE:
                    GlobalHelper.FindChildGameObject(winnersMessage.transform, "ServerMsg", true).GetComponent<Text>().text = TextUtils.Get(Locale.NO_INTERNET);
                    winnersMessage.SetActive(true);
                    break;
            }
        }
        else
        {
            // The first pass only shows the prize popup; a click caught in Update makes the second
            // pass reach the checks below.
            if (!isPrizeShown)
            {
                participateForm.SetActive(false);
                loading.SetActive(false);
                messagePopUP.SetActive(false);
                registrationForm.SetActive(false);
                winnersMessage.SetActive(false);
                prizeMessage.SetActive(true);
                isPrizeShown = true;
            }
            else
            {

                // The login prompt stays up until Update sees a signed-in player and calls back
                // here.
                if (!PrivadorGPGS.GetInstance().isLoggedIn())
                {
                    Debug.Log("Mode : Mot loggerd");
                    Debug.Log("Mode : Ask for Login");
                    messagePopUP.SetActive(true);
                    winnersMessage.SetActive(false);
                    registrationForm.SetActive(false);
                    loading.SetActive(false);
                    participateForm.SetActive(false);
                    prizeMessage.SetActive(false);
                }
                else if (isParticipationEnabled == 0)
                {
                    participateForm.SetActive(true);
                    loading.SetActive(false);
                    messagePopUP.SetActive(false);
                    winnersMessage.SetActive(false);
                    prizeMessage.SetActive(false);
                    registrationForm.SetActive(false);
                }
                else if (Email.Equals(string.Empty))
                {
                    Debug.Log("Mode : Email not Found");
                    participateForm.SetActive(false);
                    messagePopUP.SetActive(false);
                    winnersMessage.SetActive(false);
                    registrationForm.SetActive(true);
                    loading.SetActive(false);
                    prizeMessage.SetActive(false);
                    string playerName = PrivadorGPGS.GetInstance().GetUserDisplayName();
                    PlayerPrefs.SetString(prefsUserName, playerName);
                    userNameEntry.text = playerName;
                    isEmailProcessing = true;


                }
                else if (contestScores != null && !contestScores.WinnerMessage.Equals(string.Empty) && !contestScores.WinnerMessage.Equals(" "))
                {
                    participateForm.SetActive(false);
                    loading.SetActive(false);
                    messagePopUP.SetActive(false);
                    registrationForm.SetActive(false);
                    prizeMessage.SetActive(false);
                    GlobalHelper.FindChildGameObject(winnersMessage.transform, "ServerMsg", true).GetComponent<Text>().text = contestScores.WinnerMessage;
                    winnersMessage.SetActive(true);
                }
                else
                {
                    Debug.Log("Mode : Email found");
                    participateForm.SetActive(false);
                    loading.SetActive(false);
                    messagePopUP.SetActive(false);
                    registrationForm.SetActive(false);
                    prizeMessage.SetActive(false);
                    winnersMessage.SetActive(false);
                    UIScreenManager.Instance.GoToScreen(UIScreenID.ContestHighScores);

                }
            }
        }
    }


    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "BtnSignIn":
                {
                    UIScreenManager.Instance.GoToScreen(UIScreenID.MainMenu);
                    PrivadorGPGS.GetInstance().Activate(null);
                    break;
                }
            case "BtnCancel":
                {
                    UIScreenManager.Instance.GoToScreen(UIScreenID.MainMenu);
                    break;
                }
            case "BtnParticipate":
                {
                    PlayerPrefs.SetInt(prefsParticipate, 1);
                    CheckNextState();
                    break;
                }
            case "BtnPCancel":
                {
                    UIScreenManager.Instance.GoToScreen(UIScreenID.MainMenu);
                    break;
                }
            case "Btn_Confirm":
                {
                    isEmailProcessing = false;
                    Text msg = GlobalHelper.FindChildGameObject(registrationForm.transform, "ErrorMsg", true).GetComponent<Text>();
                    msg.text = string.Empty;
                    if (emailEntry.text.Equals(string.Empty))
                    {
                        TextUtils.Set(msg, Locale.ENTER_EMAIL_ID);
                        break;
                    }
                    if (!IsValid(emailEntry.text))
                    {
                        TextUtils.Set(msg, Locale.INVALID_EMAIL_ID);
                        break;
                    }
                    if (!emailEntry.text.Equals(confirmEmailEntry.text))
                    {
                        TextUtils.Set(msg, Locale.CONFIRM_EMAIL_INCORRECT);
                        break;
                    }


                    // Saves the email under the key built from the user name stored when the form
                    // opened, then marks the player as in the contest.
                    string playerName = PlayerPrefs.GetString(prefsUserName, string.Empty);
                    PlayerPrefs.SetString(prefsEmail + playerName, emailEntry.text);
                    PlayerPrefs.SetInt(GameManager.Instance.prefContest, 1);
                    GameManager.Instance.isInContest = true;
                    UIScreenManager.Instance.GoToScreen(UIScreenID.MainMenu);
                    break;
                }
            case "Back":
                {
                    UIScreenManager.Instance.GoToScreen(UIScreenID.MainMenu);
                    break;
                }
            case "BtnWinnerOK":
                {
                    switch (contestScores.CurrentStatus)
                    {
                        case CustomScores.ContestStatus.AVAILABLE:
                            break;
                        default:
                            UIScreenManager.Instance.GoToScreen(UIScreenID.MainMenu);
                            break;
                    }
                    UIScreenManager.Instance.GoToScreen(UIScreenID.MainMenu);
                    break;
                }
        }
    }

    /// <summary>
    /// Uses the MailAddress parser as the format check. For example, "player", which has no @,
    /// makes the constructor throw FormatException, so the method returns false. Any address the
    /// constructor accepts returns true.
    /// </summary>
    public bool IsValid(string emailaddress)
    {
        try
        {
            MailAddress m = new MailAddress(emailaddress);
            return true;

        }
        catch (FormatException)
        {
            return false;
        }
        catch (SmtpException)
        {
            return false;
        }
    }
    void PlayContest()
    {
        SetTimerModeConditions();
        // Random.Range with ints excludes the upper bound, so it yields 0–99. The 50 even values
        // pick IndoorsDay and the odd ones IndoorsNight; for example, 42 loads Day and 7 loads
        // Night.
        GameManager.Instance.LoadLevel(UnityEngine.Random.Range(0, 100) % 2 == 0 ? GameConsts.Enums.Scenes.IndoorsDay : GameConsts.Enums.Scenes.IndoorsNight);
    }

    /// <summary>
    /// Assigns the same two nations on every call.
    /// </summary>
    static void SetRandomTeams()
    {
        GameManager.Instance.TeamA = GameConsts.Enums.Nation.India;
        GameManager.Instance.TeamB = GameConsts.Enums.Nation.Australia;
    }

    /// <summary>
    /// Sets timer mode, resets its time, uses swipe batting with 100 overs and sets the teams;
    /// PlayContest calls it before LoadLevel so these values are in place when the level starts.
    /// </summary>
    void SetTimerModeConditions()
    {
        GameManager.Instance.GameMode = GameConsts.Enums.GameMode.TimerMode;
        GameManager.Instance.ResetTimerModeTime();
        GameManager.Instance.BattingControlType = GameConsts.Enums.BattingControlsType.Swipe;
        GameManager.Instance.numberOfOvers = 100;
        SetRandomTeams();
    }

    /// <summary>
    /// Polls only the panel that is currently visible; the checks are exclusive, so at most one
    /// branch runs per frame.
    /// </summary>
    void Update()
    {
        if (messagePopUP.activeSelf)
        {
            // Once sign-in completes, stores the display name so later email lookups use it, then
            // re-evaluates.
            if (PrivadorGPGS.GetInstance().isLoggedIn())
            {
                string playerName = PrivadorGPGS.GetInstance().GetUserDisplayName();
                PlayerPrefs.SetString(prefsUserName, playerName);
                CheckNextState();
            }
        }
        else if (loading.activeSelf)
        {
            // Any settled status hides the loading panel and re-evaluates; while the status stays
            // UNINITIALIZED nothing happens and loading remains shown.
            switch (contestScores.CurrentStatus)
            {
                case CustomScores.ContestStatus.NONE:
                    loading.SetActive(false);
                    CheckNextState();
                    break;
                case CustomScores.ContestStatus.CLOSED:
                    loading.SetActive(false);
                    CheckNextState();
                    break;
                case CustomScores.ContestStatus.AVAILABLE:
                    {
                        loading.SetActive(false);
                        CheckNextState();
                        break;
                    }
                case CustomScores.ContestStatus.COMINGSOON:
                    loading.SetActive(false);
                    CheckNextState();
                    break;
            }



        }
        else if (prizeMessage.activeSelf)
        {
            // A tap or left click dismisses the prize popup; isPrizeShown is already true, so
            // CheckNextState moves past it.
            if (Input.GetMouseButtonDown(0))
                CheckNextState();
        }
    }
}
