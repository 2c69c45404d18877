using System.Collections.Generic;
using MeldeLia;
using Privador;
using Privador.GameConsts.Enums;
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The multiplayer lobby (screen Multiplayer): the players online on the matchmaking server, a
/// button each that asks to play them; the requests received, each with Accept and Reject; Random,
/// which takes whoever asks first, or the bot when nobody answers. Once matchmaking starts a game,
/// the match loads in the stadium that the player whose request was accepted picked.
/// </summary>
public class MultiplayerScreen : UIScreen
{
    public GameObject signInPopUp;
    public Text status;
    // The rows: a player's has a "Name" Text and a Button; a request's a "Name" Text, "Accept" and
    // "Reject" Buttons, renamed after the player.
    public Transform playersContent, requestsContent;
    public GameObject playerPrefab, requestPrefab;

    bool listAsked, starting;
    string shownRequests = string.Empty;

    void OnEnable()
    {
        onEscape += OnEscape;
        listAsked = starting = false;
        shownRequests = string.Empty;
        SingleTon<NetworkEventManager>.Instance.received.Clear();
        MatchMaker matchMaker = MatchMaker.Instance;
        // Back from a match: matchmaking polls again for the next.
        if (matchMaker.currentState == MatchMaker.MMState.STARTGAME)
        {
            matchMaker.Reset();
            matchMaker.PingServer();
        }
        if (!PrivadorFb.GetInstance().IsLoggedIn())
        {
            signInPopUp.SetActive(true);
            signInPopUp.GetComponent<SignIn>().SignInMethod(UIEnums.UIScreenID.Multiplayer);
        }
    }

    void OnDisable()
    {
        onEscape -= OnEscape;
    }

    void OnEscape()
    {
        MatchMaker.Instance.AllowRandowUser = false;
        UIScreenManager.Instance.GoBack();
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "Refresh":
                listAsked = false;
                break;
            case "Random":
                MatchMaker.Instance.AllowRandowUser = true;
                MatchMaker.Instance.PingServer();
                break;
            case "Retry":
                MatchMaker.Instance.RetryCurrentState();
                break;
            case "Back":
                OnEscape();
                break;
        }
    }

    public override void Update()
    {
        base.Update();
        MatchMaker matchMaker = MatchMaker.Instance;
        MatchMaker.MMState state = matchMaker.currentState;
        // A Facebook sign-in made after the start logs in to matchmaking now.
        if (state == MatchMaker.MMState.MMLOGINFAILED && PrivadorFb.GetInstance().IsLoggedIn())
        {
            matchMaker.OnLoginSuccessful();
        }
        else if (state == MatchMaker.MMState.MMLOGINFAILED)
        {
            status.text = "Log in with Facebook to play online";
        }
        else if (state == MatchMaker.MMState.MMNETWORKERROR)
        {
            status.text = "Network error";
        }
        else if (state == MatchMaker.MMState.STARTGAME && matchMaker.Opponentdetails != null)
        {
            status.text = "Starting the match with " + matchMaker.Opponentdetails.displayName;
            StartMatch(matchMaker);
        }
        else if (matchMaker.MyDetails.serverId.Length > 0 && state != MatchMaker.MMState.STARTGAME)
        {
            bool waiting = matchMaker.SentDetails.Exists(d => d.userState == MatchMaker.UserState.WAITING);
            status.text = matchMaker.AllowRandowUser ? "Looking for an opponent" : waiting ? "Waiting for an answer" : "Online as " + matchMaker.MyDetails.displayName;
            if (!listAsked)
            {
                listAsked = true;
                matchMaker.GetGlobalList(ShowPlayers);
            }
            ShowRequests(matchMaker);
        }
    }

    // The list leaves matchmaking off its poll: it polls again for the requests.
    void ShowPlayers(bool success)
    {
        MatchMaker.Instance.PingServer();
        Clear(playersContent);
        foreach (MatchMaker.UserDetails user in MatchMaker.Instance.UsersList)
        {
            if (user.userState != MatchMaker.UserState.ONLINE)
            {
                continue;
            }
            GameObject row = Row(playerPrefab, playersContent, user.displayName + " is online");
            Button join = row.GetComponentInChildren<Button>();
            join.name = user.displayName;
            int id = int.Parse(user.serverId);
            join.onClick.AddListener(() => MatchMaker.Instance.JoinRequest(id));
        }
    }

    // The requests received, shown anew when the poll brings others.
    void ShowRequests(MatchMaker matchMaker)
    {
        List<string> ids = new List<string>();
        foreach (MatchMaker.UserDetails user in matchMaker.ReceivedDetails)
        {
            ids.Add(user.serverId + user.userState);
        }
        if (string.Join(",", ids) == shownRequests)
        {
            return;
        }
        shownRequests = string.Join(",", ids);
        Clear(requestsContent);
        foreach (MatchMaker.UserDetails user in matchMaker.ReceivedDetails)
        {
            if (user.userState != MatchMaker.UserState.ACCEPT)
            {
                continue;
            }
            GameObject row = Row(requestPrefab, requestsContent, user.displayName + " asks to play");
            int id = int.Parse(user.serverId);
            foreach (Button button in row.GetComponentsInChildren<Button>())
            {
                bool accept = button.name == "Accept";
                button.name += " " + user.displayName;
                button.onClick.AddListener(() => MatchMaker.Instance.RespondToRequest(id, accept));
            }
        }
    }

    /// <summary>
    /// The match starts once its stadium is known: the player whose request was accepted picked it
    /// (or plays the bot); the other waits for it over the peer link. That player bats first.
    /// </summary>
    void StartMatch(MatchMaker matchMaker)
    {
        NetworkEventManager events = SingleTon<NetworkEventManager>.Instance;
        bool picked = matchMaker.IsBot() || matchMaker.SentDetails.Exists(d => d.userState == MatchMaker.UserState.ACCEPT);
        if (starting || !(picked || events.received.Exists(m => m.Key == NetworkEventManager.STADIUM)))
        {
            return;
        }
        // Matchmaking stays at STARTGAME while the peer link is made and the stadium sent.
        starting = true;
        GameManager game = SingleTon<GameManager>.Instance;
        game.GameMode = GameMode.MultiPlayer;
        if (!picked)
        {
            // The picker's teams: its TeamB is this player's.
            string[] teams = events.received.Find(m => m.Key == NetworkEventManager.STADIUM).Value.Split(',');
            game.TeamA = (Nation)int.Parse(teams[1]);
            game.TeamB = (Nation)int.Parse(teams[2]);
        }
        else if (matchMaker.IsBot())
        {
            MainMenu.SetRandomTeams();
        }
        events.Reset();
        events.SetBattingDecision(picked);
        // The batting side may have continued to the first ball already.
        if (events.CurentEvent != NetworkEventManager.NetEvent.TAPTOCONTINUE)
        {
            events.SetEventState(NetworkEventManager.NetEvent.WAIT_FOR_TURN);
        }
        game.LoadLevel(events.stadium);
    }

    static GameObject Row(GameObject prefab, Transform content, string text)
    {
        GameObject row = Instantiate(prefab, content);
        row.SetActive(true);
        GlobalHelper.FindChildGameObject(row.transform, "Name").GetComponent<Text>().text = text;
        return row;
    }

    static void Clear(Transform content)
    {
        foreach (Transform child in content)
        {
            Destroy(child.gameObject);
        }
    }
}
