using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The opponent when matchmaking finds nobody: a local player that answers the messages sent to it
/// through the network event manager, a moment later, as a peer would. It plays its side of each
/// delivery: bowling to the user, its swing and speed once the user continues to a ball; batting,
/// its start and readiness once the user has bowled, and its tap to continue when the user's
/// bowler waits for the next ball. Its innings ends with the user's.
/// </summary>
public class BotClient
{
    public const string BOT_USER = "BOT";
    private const float replyDelay = 0.5f;
    private static readonly string[] botNames = { "Arjun", "Rahul", "Vikram", "Karan", "Rohit", "Aman" };

    MatchMaker.UserDetails user;
    readonly Queue<KeyValuePair<string, string>> pending = new Queue<KeyValuePair<string, string>>();
    float replyTimer;

    public MatchMaker.UserDetails GetUser()
    {
        if (user == null)
        {
            user = new MatchMaker.UserDetails();
            user.serverId = BOT_USER;
            user.displayName = botNames[Random.Range(0, botNames.Length)];
            user.userState = MatchMaker.UserState.ONLINE;
        }
        return user;
    }

    public void OnMessageReceived(string msg, string data, int index)
    {
        NetworkEventManager events = SingleTon<NetworkEventManager>.Instance;
        if (msg == NetworkEventManager.NetEvent.TAPTOCONTINUE.ToString())
        {
            Reply(NetworkEventManager.BOWLING, "True,0,-1," + Random.Range(0.3f, 0.9f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        else if (msg == NetworkEventManager.BOWLING && NetworkEventManager.Unpack(data).speed > 0f)
        {
            Reply(NetworkEventManager.BATTING, "True,1,-1,0");
        }
        else if (msg == NetworkEventManager.SESSION_OVER && events.isBatting)
        {
            // The user has batted: the bot's bowling is over too.
            Reply(msg, data);
        }
    }

    void Reply(string msg, string data)
    {
        pending.Enqueue(new KeyValuePair<string, string>(msg, data));
    }

    bool inningsOver;
    bool bowlerWaits;

    /// <summary>The bot's answers go back one by one, each a moment after the last.</summary>
    public void Update()
    {
        NetworkEventManager events = SingleTon<NetworkEventManager>.Instance;
        // The user bowled the last ball of the bot's innings: the bot ends it.
        bool waiting = !events.isBatting && events.CurentEvent == NetworkEventManager.NetEvent.WAIT_FOR_MY_SESSION_END && !events.IsOtherSessionOver;
        if (waiting && !inningsOver)
        {
            Reply(NetworkEventManager.SESSION_OVER, string.Empty);
        }
        inningsOver = waiting;
        // The user's bowler waits for the next ball of the bot's innings: the bot continues to it.
        PlayerManagement players = PlayerManagement.Instance;
        bool idle = !events.isBatting && players != null && players.currentBowler != null && players.currentBowler.CurrentPlayerAction == Player.PlayerAction.PA_BowlingIdle
            && !SingleTon<SessionManager>.Instance.IsSessionComplete();
        if (idle && !bowlerWaits)
        {
            Reply(NetworkEventManager.NetEvent.TAPTOCONTINUE.ToString(), string.Empty);
        }
        bowlerWaits = idle;

        if (pending.Count == 0)
        {
            replyTimer = 0;
            return;
        }
        replyTimer += Time.deltaTime;
        if (replyTimer >= replyDelay)
        {
            replyTimer = 0;
            KeyValuePair<string, string> message = pending.Dequeue();
            SingleTon<NetworkEventManager>.Instance.OnMessageReceived(message.Key, message.Value, -1);
        }
    }
}
