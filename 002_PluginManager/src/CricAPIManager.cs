/*
 * Fetches cricket data from the cricapi.com web API and keeps Twenty20 matches in a dictionary
 * keyed by match id. On Start the dictionary is created and the match list is requested. Each
 * request builds a GET URL from the key and an id, and DownloadResponse runs it as a coroutine,
 * handing the response text to a callback only when the download succeeds. The match-list callback
 * fills the dictionary and then asks for a fantasy summary, whose batting and bowling cards are
 * parsed into the stored MatchDetails. The score and summary callbacks write to the entry under
 * RequestMatchID, so that property must name the match before those requests are sent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class CricAPIManager : SingleTon<CricAPIManager>
{
    /// <summary>
    /// Sent as the apikey query parameter on every request.
    /// </summary>
    private const string apiKey = "YOUR_CRICAPI_KEY";

    /// <summary>
    /// Each endpoint ends in '?', so the request builders append "apikey=" and further parameters
    /// directly.
    /// </summary>
    private const string newMatchURL = "http://cricapi.com/api/matches?";
    private const string oldMatchURL = "http://cricapi.com/api/cricket?";
    private const string cricketScoreURL = "http://cricapi.com/api/cricketScore?";
    private const string matchCalendarURL = "http://cricapi.com/api/matchCalendar?";
    private const string fantasySummaryURL = "http://cricapi.com/api/fantasySummary?";
    private const string fantasySquadURL = "http://cricapi.com/api/fantasySquad?";
    private const string playerStatURL = "http://cricapi.com/api/playerStats?";

    /// <summary>
    /// Selects which twenty20Matches entry the score and summary callbacks update; those callbacks
    /// never read a match id from the response.
    /// </summary>
    private int requestMatchID;

    public int RequestMatchID { get { return requestMatchID; } set { requestMatchID = value; } }

    /// <summary>
    /// Filled only by FetchUpComingMatchData, with Twenty20 matches keyed by the API's unique_id
    /// read as an int.
    /// </summary>
    public Dictionary<int, MatchDetails> twenty20Matches;

    private void Start()
    {
        CricAPIManager.DoNotDestroyOnLoad = true;
        // Created before the first request so that the match-list callback has a dictionary to
        // fill.
        twenty20Matches = new Dictionary<int, MatchDetails>();
        RequestUpComingMatchs();
    }

    #region RequestNews

    #region MatchRequest API

    public void RequestUpComingMatchs()
    {
        // Only the key is sent; the reply goes to FetchUpComingMatchData.
        string getURL = newMatchURL + "apikey=" + apiKey;
        SendRequestToCricAPI(getURL, FetchUpComingMatchData);
    }

    public void RequestCricketScore(string uniqueID)
    {
        // A null or empty id is logged and nothing is sent. The score is stored on the entry for
        // RequestMatchID, not on uniqueID, so set RequestMatchID to the same match first.
        if (string.IsNullOrEmpty(uniqueID))
        {
            Debug.LogError("CricAPIManager - RequestCricketScore, uniqueID is null");
            return;
        }
        Debug.Log("RequestCricketScore - " + uniqueID);
        string getURL = cricketScoreURL + "apikey=" + apiKey + "&unique_id=" + uniqueID;
        SendRequestToCricAPI(getURL, FetchCricketScoreData);
    }

    public void RequestFantasySummary(string uniqueID)
    {
        if (string.IsNullOrEmpty(uniqueID))
        {
            Debug.LogError("CricAPIManager - RequestFantasySummary, uniqueID is null");
            return;
        }
        string getURL = fantasySummaryURL + "apikey=" + apiKey + "&unique_id=" + uniqueID;
        SendRequestToCricAPI(getURL, FetchMatchSummary);
    }

    public void RequestFantasySquad(string uniqueID, Action<string, float> callBack)
    {
        if (string.IsNullOrEmpty(uniqueID))
        {
            Debug.LogError("CricAPIManager - RequestFantasySquad, uniqueID is null");
            return;
        }
        string getURL = fantasySquadURL + "apikey=" + apiKey + "&unique_id=" + uniqueID;
        // This is the only request whose response goes to the caller. callBack gets the raw JSON
        // text and the download progress, and it is not called when the download fails or the body
        // is empty.
        SendRequestToCricAPI(getURL, callBack);
    }

    public void RequestPlayerStat(string playerID)
    {
        if (string.IsNullOrEmpty(playerID))
        {
            Debug.LogError("CricAPIManager - RequestPlayerStat, playerID is null");
            return;
        }
        string getURL = playerStatURL + "apikey=" + apiKey + "&pid=" + playerID;
        SendRequestToCricAPI(getURL);
    }
    #endregion

    private void SendRequestToCricAPI(string url, Action<string, float> callBack = null)
    {
        // The download runs as a coroutine on this MonoBehaviour, so the response arrives on a
        // later frame, after this method has returned.
        StartCoroutine(DownloadResponse(url, callBack));
    }

    private System.Collections.IEnumerator DownloadResponse(string url, Action<string, float> callBack = null)
    {
        // An empty URL, a transport error or an empty body is logged and ends the coroutine
        // without a callback, so callers hear nothing about failures. The WWW is disposed when the
        // coroutine ends.
        if (string.IsNullOrEmpty(url))
        {
            Debug.LogError("DownloadResponse : URL is empty");
            yield break;
        }

        using WWW www = new WWW(url);
        // Suspends until the download completes, so progress is 1 by the time the callback runs
        // and the callbacks' progress >= 1 checks pass.
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("DownloadResponse ERROR : " + www.error);
            yield break;
        }
        if (string.IsNullOrEmpty(www.text))
        {
            Debug.LogError("DownloadResponse : RESPONSE IS EMPTY");
            yield break;
        }
        if (callBack != null)
        {
            callBack(www.text, www.progress);
        }
    }

    #endregion


    #region Fetch Response Data Functions


    private void FetchUpComingMatchData(string data, float progress)
    {
        // Parses the "matches" array and adds each entry whose type is exactly "Twenty20"
        // (case-sensitive). Dictionary.Add throws on a unique_id that is already present, for
        // example when the list is fetched a second time, and that ends this callback before the
        // summary request.
        if (progress >= 1)
        {
            var allMatchResponse = JSONNode.Parse(data);
            var matches = allMatchResponse["matches"];
            if (matches.Count > 0)
            {
                for (int i = 0; i < matches.Count; i++)
                {
                    var match = matches[i];
                    string type = (string)match["type"];
                    if (!string.IsNullOrEmpty(type) && type.Equals("Twenty20"))
                    {
                        MatchDetails twenty20MatchDetail = new MatchDetails(match["unique_id"].AsInt, (string)match["date"], (string)match["team-1"], (string)match["team-2"], match["matchStarted"].AsBool);
                        twenty20Matches.Add(match["unique_id"].AsInt, twenty20MatchDetail);
                    }
                }
            }
            Debug.Log("twenty20Matches - " + twenty20Matches.Count);
            // A fixed id is requested rather than one taken from the list; FetchMatchSummary drops
            // the reply unless that id is among the Twenty20 matches just added.
            RequestMatchID = 1136575;
            RequestFantasySummary(RequestMatchID.ToString());
        }
    }

    private void FetchCricketScoreData(string data, float progress)
    {
        if (progress >= 1)
        {
            var twenty20MatchScore = JSONNode.Parse(data);
            string score = (string)twenty20MatchScore["score"];
            string description = (string)twenty20MatchScore["description"];
            // The description is stored only when it is non-empty and the match for RequestMatchID
            // was loaded.
            if (!string.IsNullOrEmpty(description) && twenty20Matches != null && twenty20Matches.ContainsKey(RequestMatchID))
            {
                twenty20Matches[RequestMatchID].description = description;
            }
            if (!string.IsNullOrEmpty(score))
            {
                // Splits a score such as "A 150/4 v B 148/9" on " v " or " V " into the two sides.
                // Any result other than exactly two parts (no separator, or a second one) leaves
                // both stored scores unchanged.
                string[] scores = score.Split(new string[] { " v ", " V " }, StringSplitOptions.None);
                if (scores.Length == 2)
                {
                    // Each side is split on spaces and every token containing '/' is written in
                    // turn, so the last such token wins. "A 150/4" stores "150/4"; a side with no
                    // such token keeps its old score.
                    string[] teamAScore = scores[0].Split(new char[] { ' ' });
                    if (teamAScore.Length > 0)
                    {
                        for (int i = 0; i < teamAScore.Length; i++)
                        {
                            if (teamAScore[i].Contains("/"))
                            {
                                if (twenty20Matches != null && twenty20Matches.ContainsKey(RequestMatchID))
                                {
                                    twenty20Matches[RequestMatchID].teamAScore = teamAScore[i];
                                }
                            }
                        }
                    }
                    string[] teamBScore = scores[1].Split(new char[] { ' ' });
                    if (teamBScore.Length > 0)
                    {
                        for (int i = 0; i < teamBScore.Length; i++)
                        {
                            if (teamBScore[i].Contains("/"))
                            {
                                if (twenty20Matches != null && twenty20Matches.ContainsKey(RequestMatchID))
                                {
                                    twenty20Matches[RequestMatchID].teamBScore = teamBScore[i];
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The bowling card titles name the batting side ("Bowling To X"), so each bowling card is
    /// credited to the other team. A summary of a match that was not loaded is dropped.
    /// </summary>
    private void FetchMatchSummary(string data, float progress)
    {
        if (progress >= 1 && twenty20Matches.ContainsKey(RequestMatchID))
        {
            // Cards are read from data.bowling and data.batting. Each card's title decides the
            // team, and its scores array becomes that team's list.
            var allFantasyData = JSONNode.Parse(data)["data"];
            var bowlingCard = allFantasyData["bowling"].AsArray;
            var batingCard = allFantasyData["batting"].AsArray;
            for (int i = 0; i < bowlingCard.Count; i++)
            {
                string team = string.Empty;
                // With teams "A" and "B", a title containing "Bowling To A" sets team to B. A
                // title that matches neither leaves team empty, and the parsed list is then
                // discarded.
                if (bowlingCard[i]["title"].ToString().Contains("Bowling To " + twenty20Matches[RequestMatchID].teamA))
                {
                    team = twenty20Matches[RequestMatchID].teamB;
                }
                else if (bowlingCard[i]["title"].ToString().Contains("Bowling To " + twenty20Matches[RequestMatchID].teamB))
                {
                    team = twenty20Matches[RequestMatchID].teamA;
                }
                var bowlerList = GetBowlerAttributeList(bowlingCard[i]["scores"].AsArray);
                if (bowlerList.Count > 0)
                {
                    if (!string.IsNullOrEmpty(team) && twenty20Matches[RequestMatchID].teamA.Equals(team))
                    {
                        // Assignment replaces any earlier card for the same team, so a later card
                        // with a matching title overrides it.
                        twenty20Matches[RequestMatchID].teamABowlingCard = bowlerList;
                    }
                    else if (!string.IsNullOrEmpty(team) && twenty20Matches[RequestMatchID].teamB.Equals(team))
                    {
                        twenty20Matches[RequestMatchID].teamBBowlingCard = bowlerList;
                    }
                }
            }
            for (int i = 0; i < batingCard.Count; i++)
            {
                string team = string.Empty;
                // Batting titles are matched on the bare team name with teamA tried first, so a
                // title that contains both names is credited to teamA.
                if (batingCard[i]["title"].ToString().Contains(twenty20Matches[RequestMatchID].teamA))
                {
                    team = twenty20Matches[RequestMatchID].teamA;
                }
                else if (batingCard[i]["title"].ToString().Contains(twenty20Matches[RequestMatchID].teamB))
                {
                    team = twenty20Matches[RequestMatchID].teamB;
                }
                var batsmanList = GetBatsmanAttributeList(batingCard[i]["scores"].AsArray);
                if (batsmanList.Count > 0)
                {
                    if (!string.IsNullOrEmpty(team) && twenty20Matches[RequestMatchID].teamA.Equals(team))
                    {
                        twenty20Matches[RequestMatchID].teamABattingCard = batsmanList;
                    }
                    else if (!string.IsNullOrEmpty(team) && twenty20Matches[RequestMatchID].teamB.Equals(team))
                    {
                        twenty20Matches[RequestMatchID].teamBBattingCard = batsmanList;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds one entry per element of the scores array, in order, copying the bowler's name, pid
    /// and figures. An empty array yields an empty list, which FetchMatchSummary then ignores.
    /// </summary>
    private List<MatchDetails.BowlerAttributeDetails> GetBowlerAttributeList(JSONArray jsonArray)
    {
        var bowlerList = new List<MatchDetails.BowlerAttributeDetails>();
        for (int i = 0; i < jsonArray.Count; i++)
        {
            var bowlerDetail = new MatchDetails.BowlerAttributeDetails();
            bowlerDetail.name = (string)jsonArray[i]["bowler"];
            bowlerDetail.playerID = jsonArray[i]["pid"].AsInt;

            bowlerDetail.over = jsonArray[i]["O"].AsFloat;
            bowlerDetail.run = jsonArray[i]["R"].AsInt;
            bowlerDetail.wickets = jsonArray[i]["W"].AsInt;
            bowlerDetail.maidan = jsonArray[i]["M"].AsInt;
            bowlerDetail.economy = jsonArray[i]["Econ"].AsFloat;
            bowlerList.Add(bowlerDetail);
        }
        return bowlerList;
    }

    /// <summary>
    /// Builds one entry per batting row, in order, copying name, pid, dismissal text and the runs,
    /// balls, boundary and strike-rate columns.
    /// </summary>
    private List<MatchDetails.BatsmanAttributeDetails> GetBatsmanAttributeList(JSONArray jsonArray)
    {
        var batsmanList = new List<MatchDetails.BatsmanAttributeDetails>();
        for (int i = 0; i < jsonArray.Count; i++)
        {
            var batsmanDetail = new MatchDetails.BatsmanAttributeDetails();
            batsmanDetail.name = (string)jsonArray[i]["batsman"];
            batsmanDetail.playerID = jsonArray[i]["pid"].AsInt;
            batsmanDetail.dismissalInfo = (string)jsonArray[i]["dismissal-info"];
            batsmanDetail.runs = jsonArray[i]["R"].AsInt;
            batsmanDetail.balls = jsonArray[i]["B"].AsInt;
            batsmanDetail.fours = jsonArray[i]["4s"].AsInt;
            batsmanDetail.sixs = jsonArray[i]["6s"].AsInt;
            batsmanDetail.strikRate = jsonArray[i]["SR"].AsFloat;
            batsmanList.Add(batsmanDetail);
        }
        return batsmanList;
    }
    #endregion
}
