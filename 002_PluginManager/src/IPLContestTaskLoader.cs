/*
 * Reads contest data saved under the app's persistent data path and turns it into game objects.
 * UpdateContestTasksFromJSON parses the Contest file, an array of task objects, and builds a
 * Challenge for each entry, with fields that depend on the task type. It returns the tasks and
 * appends each task ID to the caller's list. LoadContestRewards parses the ContestReward file and
 * writes straight into the IPLContestManager singleton: the first entry sets the daily reward, the
 * next three add weekly ranks and image URLs, and any later entries add previous-week image URLs.
 * Both methods log and return early when their file is missing or empty.
 */
using System.Collections.Generic;
using Privador.GameConsts.Enums;
using UnityEngine;
using System.IO;
using SimpleJSON;
using System;

public class IPLContestTaskLoader : SingleTon<IPLContestTaskLoader>
{
    /// <summary>
    /// Returns null, not an empty list, when the Contest file is missing or empty, so callers must
    /// check for null. pendingTasksIds must be non-null and is only appended to, so IDs from
    /// earlier calls stay in it.
    /// </summary>
    public List<IPLContestManager.ContestTaskData> UpdateContestTasksFromJSON(List<int> pendingTasksIds)
    {
        List<IPLContestManager.ContestTaskData> tasksList = new List<IPLContestManager.ContestTaskData>();
        // One ContestTaskData value is filled for every task; the list keeps a copy of each, with
        // that task's own challenge.
        IPLContestManager.ContestTaskData newData = new IPLContestManager.ContestTaskData();

        string fileName = Application.persistentDataPath + "/GameData/Contest";

        if (!File.Exists(fileName))
        {
            Debug.Log("DATA MANAGER : " + fileName + " File not found, going offline");
            return null;
        }

        string fileContents = File.ReadAllText(fileName);

        if (string.IsNullOrEmpty(fileContents))
        {
            Debug.Log("No data available for Contest tasks.");
            return null;
        }

        JSONNode rootNode = JSON.Parse(fileContents);

        // Each array element becomes one task; a root that parses to an empty array gives an empty
        // list rather than null.
        for (int i = 0; i < rootNode.Count; i++)
        {
            Challenge c = new Challenge(false, false, true, false);

            JSONNode node = rootNode[i];

            c.challengeID = node["ID"].AsInt;
            // The same ID serves as both the challenge ID and the task ID.
            newData.taskId = node["ID"].AsInt;

            c.SetChallengeType((string)node["ChallengeType"]);
            newData.SetContestTaskType((string)node["TaskType"]);

            newData.reward = node["Reward"].AsInt;

            c.storyTitle = (string)node["Title"];
            // The shown story is the gameplay text plus a reward line, e.g. reward 50 gives
            // "...\nReward: 50 Contest Points"; storyGameplay keeps the text without that line.
            c.story = (string)node["Gameplay"] + "\nReward: " + newData.reward + " Contest Points";
            c.storyGameplay = (string)node["Gameplay"];


            // Only the match-based types read match data and conditions and call Init; Trivia
            // reads just a target score, and any other type leaves the challenge as constructed.
            switch (newData.type)
            {
                case IPLContestManager.ContestTaskType.FBShare:
                case IPLContestManager.ContestTaskType.VideoShare:
                case IPLContestManager.ContestTaskType.Gameplay:
                case IPLContestManager.ContestTaskType.ChampionMode:
                case IPLContestManager.ContestTaskType.DonimatorMode:
                case IPLContestManager.ContestTaskType.SuperSixesMode:
                case IPLContestManager.ContestTaskType.StoryMode:
				case IPLContestManager.ContestTaskType.TestMatch:
				case IPLContestManager.ContestTaskType.ODI:

                    // Match data is parsed before the conditions so that the offsets below can
                    // read matchData.
                    c.InitMatchData((string)node["M_DATA"]);

                    c.primaryConditions.targetScore = node["TS"].AsInt;

                    c.primaryConditions.oversLimit = node["OL"].AsInt;

                    // For FBShare, VideoShare, Gameplay, ChampionMode and ODI the file's limits
                    // are relative to the match already in progress. For example, OL 5 with 10
                    // overs bowled gives an overs limit of 15, and TS 40 with a team score of 120
                    // gives 160. A target of 0 stays 0, so a missing target is not turned into the
                    // current score.
                    if (newData.type != IPLContestManager.ContestTaskType.SuperSixesMode && newData.type != IPLContestManager.ContestTaskType.DonimatorMode &&
						newData.type != IPLContestManager.ContestTaskType.StoryMode && newData.type != IPLContestManager.ContestTaskType.TestMatch)
                    {
                        c.primaryConditions.oversLimit += c.matchData != null ? c.matchData.oversBowled : 0;
                        if (c.primaryConditions.targetScore > 0)
                        {
                            c.primaryConditions.targetScore += c.matchData != null ? c.matchData.teamScore : 0;
                        }
                    }

                    c.primaryConditions.playerScore = node["PS"].AsInt;

                    c.primaryConditions.fours = node["F"].AsInt;

                    c.primaryConditions.sixes = node["SX"].AsInt;

                    c.primaryConditions.boundaries = node["B"].AsInt;

                    c.primaryConditions.keeperCatches = node["KC"].AsInt;

                    c.SetStoryModeTeams((string)node["Team1"], (string)node["Team2"]);

                    c.primaryConditions.wickets = node["W"].AsInt;

                    string battingOrder = (string)node["BattingOrder"];
                    // BattingOrder is a list of integers separated by underscores, e.g. "3_1_2"
                    // gives [3, 1, 2]. An empty value or the literal text "null" leaves
                    // playerOrderList untouched, and a part that is not a number makes int.Parse
                    // throw.
                    if (!string.IsNullOrEmpty(battingOrder) && battingOrder != "null")
                    {
                        string[] orderParts = battingOrder.Split('_');
                        c.playerOrderList = new List<int>();
                        for (int j = 0; j < orderParts.Length; j++)
                        {
                            c.playerOrderList.Add(int.Parse(orderParts[j]));
                        }
                    }


                    // Init is called once the conditions, teams and batting order are all set on
                    // the challenge.
                    c.Init();
                    break;
                case IPLContestManager.ContestTaskType.Trivia:
                    c.primaryConditions.targetScore = node["TS"].AsInt;
                    break;
                default:
                    break;
            }

            newData.challenge = c;

            tasksList.Add(newData);

            pendingTasksIds.Add(newData.taskId);
        }

        return tasksList;

    }

    /// <summary>
    /// Only adds to the weekly and previous-week lists and never clears them, so calling it again
    /// appends the same entries a second time.
    /// </summary>
    public void LoadContestRewards()
    {
        string fileName = Application.persistentDataPath + "/GameData/ContestReward";

        if (!File.Exists(fileName))
        {
            Debug.Log("DATA MANAGER : " + fileName + " File not found, going offline");
            return;
        }

        string fileContents = File.ReadAllText(fileName);

        if (string.IsNullOrEmpty(fileContents))
        {
            Debug.Log("No data available for Contest tasks.");
            return;
        }

        JSONNode rootNode = JSON.Parse(fileContents);

        for (int i = 0; i < rootNode.Count; i++)
        {
            JSONNode node = rootNode[i];


            // The position in the array decides the meaning: index 0 is the daily reward, 1 to 3
            // are the weekly tiers, and 4 onward are the previous week's rewards. For the later
            // entries, ContestPoints is kept as text in the rank list and Reward is kept as an
            // image URL.
            if (i == 0)
            {
                SingleTon<IPLContestManager>.Instance.dailyRewardPoints = node["ContestPoints"].AsInt;
                SingleTon<IPLContestManager>.Instance.dailyRewardValue = node["Reward"].AsInt;
            }
            else if (i < 4)
            {
                SingleTon<IPLContestManager>.Instance.weeklyRewardRanks.Add((string)node["ContestPoints"]);
                SingleTon<IPLContestManager>.Instance.weeklyRewardImageUrlList.Add((string)node["Reward"]);
            }
            else
            {
                SingleTon<IPLContestManager>.Instance.previousWeekRewardImageUrlList.Add((string)node["Reward"]);
            }

        }
    }
}
