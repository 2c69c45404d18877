/*
 * Loads the player's pending app requests through the Facebook SDK, keeps only the ones sent for
 * this app, and turns each one's JSON payload into a MultiplayerRequest holding a Challenge. The
 * requests UI reads the result. GetPendingRequests clears the list first and fills it later, when
 * the SDK calls HandleAppRequestResult, so AvailableRequests stays empty until that callback has
 * run. Accepting a request copies its challenge into the game managers, loads the match scene and
 * deletes the request on the server. ChallengeFriend runs the other way: it builds the message and
 * payload that MultiplayerRequest.Parse later reads back, using the same key constants.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Facebook.Unity;
using Privador;
using Privador.GameConsts;
using Privador.Plugins;
using SimpleJSON;
using Facebook.MiniJSON;
using UnityEngine.UI;

public class MultiplayerManager : SingleTon<MultiplayerManager>
{
    /// <summary>
    /// Serialized so it can be seen in the inspector. Only ProcessAppRequrestResult adds to it, and
    /// the indexes passed to AcceptRequest and DeleteRequest refer to positions in this list.
    /// </summary>
    [SerializeField]
    List<MultiplayerRequest> _availableRequests = new List<MultiplayerRequest>(); 
    public List<MultiplayerRequest> AvailableRequests {get{return _availableRequests;}}

    void Awake()
    {
        SingleTon<MultiplayerManager>.CheckForAppQuitting = false;
    }

    void Start() 
    {

    }

    public void GetPendingRequests()
    {
        // Old entries and the UI list are cleared before the call, so a refresh never mixes stale
        // and new requests. The new ones are appended in the callback.
        _availableRequests.Clear();
        if(MPRequestsUI.Instance)
            MPRequestsUI.Instance.ClearList(false);
        FB.API("/me/apprequests",HttpMethod.GET,HandleAppRequestResult);
    }

    /// <summary>
    /// index must be valid for AvailableRequests, or the indexer throws before any state changes.
    /// Mode, challenge and over count are all set before LoadLevel is called.
    /// </summary>
    public void AcceptRequest(int index)
    {
        GameManager.Instance.GameMode = Enums.GameMode.MultiPlayerChallenge;
        ChallengeManager.Instance.currentChallenge = AvailableRequests[index].challenge;
        GameManager.Instance.numberOfOvers = AvailableRequests[index].challenge.primaryConditions.oversLimit;
        MainMenu.SetRandomTeams();
        GameManager.Instance.LoadLevel(Enums.Scenes.Demo);

        // Only the server-side request is deleted. The entry stays in AvailableRequests until the
        // next GetPendingRequests clears the list.
        DeleteRequest(index);
    }

    public void DeleteRequest(int index)
    {
        // An out-of-range index throws here, so the null check below only guards null entries
        // already in the list.
        MultiplayerRequest request = AvailableRequests[index];
        if(request != null)
        {
            FBManager.Instance.DeleteRequest(request.requestAndUserID);
        }
    }

    /// <summary>
    /// Only Batting and Bowling build a payload; any other type sends an empty message and data.
    /// Example: Batting, 50, 5 gives "Score 50 in 5 over(s)." with challenge_type ScoreRuns,
    /// challenge_score "50", overs_limit "5", and every other condition "0".
    /// </summary>
    public void ChallengeFriend(Enums.MultiplayerChallengeType chalengeType, int score, int overs)
    {
        string title = "Challenge a friend!";
        string msg = string.Empty;
        string data = string.Empty;
        if(chalengeType == Enums.MultiplayerChallengeType.Batting)
        {
            msg = "Score " + score.ToString() + " in " + overs.ToString() + " over(s).";
            data = MultiplayerRequest.ConvertToJSON("ScoreRuns", score, overs, 0, 0, 0, 0);
        }
        else if(chalengeType == Enums.MultiplayerChallengeType.Bowling)
        {
            msg = "Give no more than " + score.ToString() + " in " + overs.ToString() + " over(s).";
            data = MultiplayerRequest.ConvertToJSON("ConcedeScore", score, overs, 0, 0, 0, 0);
        }

        FBManager.Instance.AppRequest(title, msg, data, string.Empty);
    }

    IEnumerator GetData()
    {
        string url = "https://graph.facebook.com/me/apprequests?access_token=YOUR_ACCESS_TOKEN";

        WWW w = new WWW(url);
        yield return w;

        if (!string.IsNullOrEmpty(w.text) && string.IsNullOrEmpty(w.error) && w.isDone)
        { 
            ProcessAppRequrestResult(w.text);
        }
        else
        {
            Debug.Log("Could not get any request data, either its empty or AccessToken i wrong check...");
        }
    }
    /// <summary>
    /// Checked in this order: null result, error, cancellation, then non-empty raw JSON. Only the
    /// last case fills the request list.
    /// </summary>
    void HandleAppRequestResult(IResult result)
    {
        if (result == null)
        {
            Debug.Log("[FB - LastResponce] : NULL");
            return;
        }
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("[FB - LastResponce] : Error Response:\n" + result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("[FB - LastResponce] : Cancelled Response:\n" + result.RawResult);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            ProcessAppRequrestResult(result.RawResult);
        }
        else
        {
            Debug.Log("[FB - LastResponce] : Empty Response");
        }
    }

    /// <summary>
    /// Expects a "data" array. An entry is kept when the text of its application.id contains
    /// FB.AppId; Contains still matches even though ToString keeps the surrounding quotes.
    /// </summary>
    void ProcessAppRequrestResult(string rawResult)
    {
        JSONNode node = JSON.Parse(rawResult);
        node = node["data"];
        List<JSONNode> requests = new List<JSONNode>();
        for (int k = 0; k < node.Count; k++)
        {
            if (node[k]["application"]["id"].ToString().Contains(FB.AppId))
            {
                requests.Add(node[k]);
            }
        }
        MultiplayerRequest request = null;
        // Parse returns null for entries with no data or no challenge_type, and those are dropped.
        foreach(JSONNode requestNode in requests)
        {
            request = MultiplayerRequest.Parse(requestNode);
            if(request != null)
            {
                AvailableRequests.Add(request);
            }
        }
        // The UI is told to show requests only after every entry has been parsed and added.
        if(MPRequestsUI.Instance)
            MPRequestsUI.Instance.ShowPendingRequests();
    }
}

/// <summary>
/// The key constants are shared by Parse and ConvertToJSON, so a payload written by ChallengeFriend
/// reads back under the same names.
/// </summary>
[System.Serializable]
public class MultiplayerRequest
{
    const string ID = "id";
    const string FROM = "from";
    const string NAME = "name";
    const string DATA = "data";
    const string MSG = "message";
    const string CHALLENGE_TYPE = "challenge_type";
    const string TARGET_SCORE = "challenge_score";
    const string OVERS_LIMIT = "overs_limit";
    const string FOURS = "fours";
    const string SIXES = "sixes";
    const string BOUNDARIES = "boundaries";
    const string WICKETS = "wickets";

    public string requestID = string.Empty;
    public string fromID = string.Empty;
    public string fromName = string.Empty;
    public string message = string.Empty;
    public string requestAndUserID = string.Empty;
    public Challenge challenge;

    /// <summary>
    /// For an id such as "123_456", requestAndUserID keeps "123_456" and requestID keeps "123", the
    /// part before the first underscore. Returns null when the data field or challenge_type is
    /// empty, throwing away the fields already set.
    /// </summary>
    public static MultiplayerRequest Parse(JSONNode data)
    {
        MultiplayerRequest request = new MultiplayerRequest();
        request.requestAndUserID = data[ID].ToString().Replace("\"",string.Empty);
        request.fromID = data[FROM][ID].ToString().Replace("\"", string.Empty);
        request.requestID = data[ID].ToString().Split('_')[0].Replace("\"",string.Empty);
        request.fromName = (string)data[FROM][NAME];
        request.message = (string)data[MSG];

        if (string.IsNullOrEmpty(data[DATA])) //dont add request with no data
            return null;

        // The request's data field is itself a JSON string, so it is parsed a second time to get
        // the challenge values.
        JSONNode challenge = JSON.Parse((string)data[DATA]);

        if (string.IsNullOrEmpty(challenge[CHALLENGE_TYPE])) //dont add request with no challenge_type
            return null;

        request.challenge = new Challenge();
        request.challenge.SetChallengeType((string)challenge[CHALLENGE_TYPE]);

        request.challenge.description = request.message;
        // ConvertToJSON writes every number as a string; AsInt turns these back into ints.
        request.challenge.primaryConditions.targetScore = challenge[TARGET_SCORE].AsInt;
        request.challenge.primaryConditions.oversLimit = challenge[OVERS_LIMIT].AsInt;
        request.challenge.primaryConditions.fours = challenge[FOURS].AsInt;
        request.challenge.primaryConditions.sixes = challenge[SIXES].AsInt;
        request.challenge.primaryConditions.boundaries = challenge[BOUNDARIES].AsInt;
        request.challenge.primaryConditions.wickets = challenge[WICKETS].AsInt;

        return request;
    }

    /// <summary>
    /// Every value is stored as a string. A parameter left out is written as -1, while
    /// ChallengeFriend passes 0 for the conditions it does not use.
    /// </summary>
    public static string ConvertToJSON(string challengeType, int runsToScore = -1, int oversLimit = -1, int fours = -1, int sixes = -1, int boundaries = -1, int wickets = -1)
    {
        string data = Json.Serialize(new Dictionary<string, string>()
        {
            {CHALLENGE_TYPE,challengeType},
            {TARGET_SCORE,runsToScore.ToString()},
            {OVERS_LIMIT,oversLimit.ToString()},
            {FOURS,fours.ToString()},
            {SIXES,sixes.ToString()},
            {BOUNDARIES,boundaries.ToString()},
            {WICKETS,wickets.ToString()}
        });

        Debug.Log("DATA is : " + data);
        return data;
    }
}
