using System;
using System.Collections.Generic;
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
        BattingAttribs = new Attribs();
        BowlingAtrribs = new Attribs();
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

    public void SetRandomStadium()
    {
        stadium = UnityEngine.Random.Range(0, 2) == 0 ? Scenes.IndoorsDay : Scenes.IndoorsNight;
        Send(STADIUM, ((int)stadium).ToString());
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
                int value;
                if (int.TryParse(message.Value, out value))
                {
                    stadium = (Scenes)value;
                }
            }
            else if (message.Key == SESSION_OVER)
            {
                IsOtherSessionOver = true;
            }
            received.Add(message);
        }
    }
}
