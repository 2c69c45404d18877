using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The opponent when matchmaking finds nobody: a local player that answers the messages sent to it
/// through the network event manager, a moment later, as a peer would.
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
        pending.Enqueue(new KeyValuePair<string, string>(msg, data));
    }

    /// <summary>The bot acknowledges each message with the same message and data.</summary>
    public void Update()
    {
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
