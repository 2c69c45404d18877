using System;
using System.Collections.Generic;
using System.Globalization;
using Privador;
using Privador.GameConsts.Enums;
using UnityEngine;

/// <summary>
/// Owns the peer link: the UDP client that matchmaking registers, the link to the opponent once a
/// game starts (or the bot), and the messages between them. Messages arriving from the link's
/// thread are handed on in Update.
/// </summary>
public class NetworkEventManager : SingleTon<NetworkEventManager>
{
    public const string STADIUM = "STADIUM";
    public const string QUIT = "QUIT";
    public const string SESSION_OVER = "SESSION_OVER";
    // A side's part of the delivery: the batting side's BattingAttribs, the bowling side's BowlingAtrribs.
    public const string BATTING = "BATTING";
    public const string BOWLING = "BOWLING";
    // The batting side's result of each ball, which the bowling side takes for its own.
    public const string RESULT = "RESULT";

    public enum NetEvent
    {
        NONE,
        BALLDATADONE,
        TAPTOCONTINUE,
        WAIT_FOR_TURN,
        WAIT_FOR_MY_SESSION_END,
        WAIT_FOR_OTHER_SESSION_END
    }

    /// <summary>What the opponent has sent of the coming delivery.</summary>
    public class Attribs
    {
        public bool isReady;
        public int startBowling;
        public int preset = -1;
        public float swing;
        public float speed;
    }

    // In a multiplayer match: whether this player bats, the opponent's side of the ball, and the
    // last event of the exchange.
    public bool isBatting;
    public Attribs BattingAttribs = new Attribs();
    public Attribs BowlingAtrribs = new Attribs();
    public NetEvent CurentEvent;
    // Each player's innings of the turn is over; the opponent is told of this player's.
    public bool IsOtherSessionOver;
    bool _isMySessionOver;
    public bool IsMySessionOver
    {
        get { return _isMySessionOver; }
        set
        {
            _isMySessionOver = value;
            if (value)
            {
                Send(SESSION_OVER, string.Empty);
            }
        }
    }

    public void SetEventState(NetEvent state)
    {
        CurentEvent = state;
        // The batting side's innings is over when it waits for the other side's end.
        if (state == NetEvent.WAIT_FOR_OTHER_SESSION_END)
        {
            IsMySessionOver = true;
        }
    }

    // An event of this side for the opponent: its tap to continue to the next ball, if the
    // innings has one.
    public void SendEvent(NetEvent state)
    {
        if (state == NetEvent.TAPTOCONTINUE)
        {
            if (SingleTon<SessionManager>.Instance.IsSessionComplete())
            {
                return;
            }
            NewBall();
        }
        Send(state.ToString(), string.Empty);
    }

    // The user bowls a new delivery: the swing is chosen with the field preset.
    public void SetSwingReady(int preset)
    {
        NewBall();
        BowlingAtrribs.isReady = true;
        BowlingAtrribs.preset = preset;
    }

    // Each side's part of the last delivery is dropped when this side's part of the next begins.
    void NewBall()
    {
        BattingAttribs = new Attribs();
        BowlingAtrribs = new Attribs();
        sentAttribs = Pack(BattingAttribs);
    }

    string sentAttribs = Pack(new Attribs());

    static string Pack(Attribs attribs)
    {
        return attribs.isReady + "," + attribs.startBowling + "," + attribs.preset + "," + attribs.speed.ToString(CultureInfo.InvariantCulture);
    }

    public static Attribs Unpack(string data)
    {
        string[] fields = data.Split(',');
        Attribs attribs = new Attribs();
        attribs.isReady = bool.Parse(fields[0]);
        attribs.startBowling = int.Parse(fields[1]);
        attribs.preset = int.Parse(fields[2]);
        attribs.speed = float.Parse(fields[3], CultureInfo.InvariantCulture);
        return attribs;
    }

    // This side's attribs, as the match code sets them, go to the opponent when they change, for a
    // whole delivery only: the bowling side's with its speed, the batting side's once it has that.
    void SendAttribs()
    {
        Attribs mine = isBatting ? BattingAttribs : BowlingAtrribs;
        string data = Pack(mine);
        if (data != sentAttribs && (isBatting ? BowlingAtrribs.isReady : mine.speed > 0f))
        {
            sentAttribs = data;
            Send(isBatting ? BATTING : BOWLING, data);
        }
    }

    public void SetBattingDecision(bool batting)
    {
        isBatting = batting;
    }

    // A new turn: nothing of the last one is kept.
    public void Reset()
    {
        _isMySessionOver = false;
        IsOtherSessionOver = false;
        NewBall();
        results.Clear();
        myBall = null;
    }

    public bool IsSpeedReady()
    {
        return BowlingAtrribs.speed > 0f;
    }

    public bool IsSwingReady()
    {
        return BowlingAtrribs.isReady;
    }

    // The player leaves the match: the opponent is told.
    public void QuitMatch()
    {
        Send(QUIT, string.Empty);
    }

    public void StopClient()
    {
        if (client != null)
        {
            client.StopClient();
        }
        linkedOpponent = null;
    }

    NClient client;
    MatchMaker.UserDetails linkedOpponent;
    readonly Queue<KeyValuePair<string, string>> inbox = new Queue<KeyValuePair<string, string>>();

    /// <summary>The stadium of the match: picked by the player whose request was accepted, sent to the opponent.</summary>
    public Scenes stadium = Scenes.IndoorsDay;
    /// <summary>The messages received from the opponent, in order.</summary>
    public List<KeyValuePair<string, string>> received = new List<KeyValuePair<string, string>>();

    void Awake()
    {
        DoNotDestroyOnLoad = true;
    }

    NClient Client()
    {
        if (client == null)
        {
            client = gameObject.AddComponent<NClient>();
        }
        return client;
    }

    /// <summary>The UDP port this player's link listens on.</summary>
    public int LocalPort
    {
        get { return Client().CreateClient(); }
    }

    public void CreateSocket(string userId, Action<bool> callback)
    {
        bool created = Client().CreateClient() > 0;
        if (callback != null)
        {
            callback(created);
        }
    }

    // The picker's teams go with the stadium: its TeamA is the opponent's TeamB.
    public void SetRandomStadium()
    {
        stadium = UnityEngine.Random.Range(0, 2) == 0 ? Scenes.IndoorsDay : Scenes.IndoorsNight;
        MainMenu.SetRandomTeams();
        GameManager game = SingleTon<GameManager>.Instance;
        Send(STADIUM, (int)stadium + "," + (int)game.TeamB + "," + (int)game.TeamA);
    }

    readonly Queue<BallData> results = new Queue<BallData>();
    BallData myBall;

    // A ball is done: the batting side (or the user against the bot) hands on its result and
    // sends it; the bowling side hands on the batting side's result once both are in.
    public void OnBallComplete(BallData ball)
    {
        bool bowlingToPeer = SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && !isBatting && !MatchMaker.Instance.IsBot();
        // In a match only a bowled ball ends: a late end of the last innings' ball, after the sides
        // change, is dropped.
        if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && BattingAttribs.startBowling != 1)
        {
            return;
        }
        if (!bowlingToPeer)
        {
            if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer)
            {
                BallData.Wicket w = ball.WicketInfo;
                Send(RESULT, ball.Runs + "," + ball.Extras + "," + ball.IsLegal + "," + ball.IsBoundary + "," + (w == null ? "" : (int)w.Type + "," + w.BatsmanID + "," + w.BowlerID));
            }
            InGameManager.Instance.OnBallComplete(ball);
            return;
        }
        myBall = ball;
    }

    static BallData UnpackResult(string data)
    {
        string[] fields = data.Split(',');
        BallData ball = new BallData { Runs = int.Parse(fields[0]), Extras = int.Parse(fields[1]), IsLegal = bool.Parse(fields[2]), IsBoundary = bool.Parse(fields[3]) };
        if (fields.Length > 5)
        {
            ball.WicketInfo = new BallData.Wicket { Type = (WicketType)int.Parse(fields[4]), BatsmanID = int.Parse(fields[5]), BowlerID = int.Parse(fields[6]) };
        }
        return ball;
    }

    public void Send(string msg, string data)
    {
        MatchMaker matchMaker = MatchMaker.Instance;
        if (matchMaker != null && matchMaker.IsBot())
        {
            matchMaker.RaiseBotMessage(msg, data);
        }
        else
        {
            pendingSends.Add(msg + "#" + data);
        }
    }

    readonly List<string> pendingSends = new List<string>();

    public void OnMessageReceived(string msg, string data, int index)
    {
        lock (inbox)
        {
            inbox.Enqueue(new KeyValuePair<string, string>(msg, data));
        }
    }

    void Update()
    {
        MatchMaker matchMaker = MatchMaker.Instance;
        if (matchMaker != null && matchMaker.currentState == MatchMaker.MMState.STARTGAME && matchMaker.Opponentdetails != linkedOpponent)
        {
            linkedOpponent = matchMaker.Opponentdetails;
            if (linkedOpponent != null && !matchMaker.IsBot())
            {
                string ip = string.IsNullOrEmpty(linkedOpponent.externalIp) ? linkedOpponent.localIp : linkedOpponent.externalIp;
                Client().StartClient(ip, linkedOpponent.portNumber);
            }
        }
        if (linkedOpponent != null && pendingSends.Count > 0 && !matchMaker.IsBot())
        {
            foreach (string message in pendingSends)
            {
                Client().Send(message);
            }
            pendingSends.Clear();
        }
        while (true)
        {
            KeyValuePair<string, string> message;
            lock (inbox)
            {
                if (inbox.Count == 0)
                {
                    break;
                }
                message = inbox.Dequeue();
            }
            if (message.Key == STADIUM)
            {
                stadium = (Scenes)int.Parse(message.Value.Split(',')[0]);
            }
            else if (message.Key == SESSION_OVER)
            {
                IsOtherSessionOver = true;
            }
            else if (message.Key == BATTING)
            {
                BattingAttribs = Unpack(message.Value);
            }
            else if (message.Key == BOWLING)
            {
                BowlingAtrribs = Unpack(message.Value);
            }
            else if (message.Key == RESULT)
            {
                results.Enqueue(UnpackResult(message.Value));
            }
            else if (Enum.IsDefined(typeof(NetEvent), message.Key))
            {
                CurentEvent = (NetEvent)Enum.Parse(typeof(NetEvent), message.Key);
            }
            received.Add(message);
            // The innings changes before the opponent's next events are taken.
            if (message.Key == SESSION_OVER)
            {
                break;
            }
        }
        if (myBall != null && results.Count > 0)
        {
            myBall = null;
            InGameManager.Instance.OnBallComplete(results.Dequeue());
        }
        if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && linkedOpponent != null)
        {
            SendAttribs();
        }
    }
}
