/*
 * Downloads a JSON array of trivia entries from fileURL, caches it in dataNode, and fills a pool
 * from which questions are drawn at random without repeats. ReadData starts one of two coroutines.
 * Each coroutine sets the game manager's totalQuestions and raises readingDone only when the
 * download text is non-empty and filling the pool throws no exception. GetNextQuestionData removes
 * each entry it serves from the pool. ResetData refills the pool from the cached dataNode, so it
 * relies on a read having finished first.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

namespace TRIVIA
{
    public class TRIVIA_DataReader : MonoBehaviour
    {
        [Header("Data File URL")]
        public string fileURL;

        [Header("Reading Done?")]
        public bool readingDone = false;

        [HideInInspector]
        JSONNode dataNode;

        [HideInInspector]
        List<JSONNode> questionsData = new List<JSONNode>();

        /// <summary>
        /// A positive count loads that many random entries, while zero or a negative count loads
        /// every entry. The coroutines finish on later frames, so callers poll readingDone.
        /// </summary>
        public void ReadData(int questionsToFetch)
        {
            if(questionsToFetch > 0)
            {
                StartCoroutine(FetchRandomQuestionsFromURL(questionsToFetch));
                return;
            }
            StartCoroutine(ReadFromURL());
        }

        IEnumerator ReadFromURL()
        {
            // Waits one frame before starting the request.
            yield return null;

            WWW www = new WWW(fileURL);

            yield return www;

            // On empty text nothing is added and readingDone stays false; the error is only
            // logged.
            if (!String.IsNullOrEmpty(www.text))
            {
                try
                {
                    dataNode = JSON.Parse(www.text);

                    // Entries are added in file order here; the randomness comes at draw time in
                    // GetNextQuestionData.
                    for (int i = 0; i < dataNode.Count; i++)
                    {
                        questionsData.Add(dataNode[i]);
                    }

                    TRIVIA_GameManager.Instance.totalQuestions = dataNode.Count;

                   // This is set last, so readingDone is true only if parsing and filling the pool
                   // completed without an exception.
                   readingDone = true;
                }
                catch (Exception e)
                {
                    Debug.LogError("Exception in Reading Config");
                    Debug.Log(e.Message);
                }


            }
            else
            {
                Debug.LogError("String.IsNullOrEmpt for www, of config link");
            }

            yield return null;
        }


        IEnumerator FetchRandomQuestionsFromURL(int numberOfQuestionsToFetch)
        {
            yield return null;

            WWW www = new WWW(fileURL);
            yield return www;

            if (!String.IsNullOrEmpty(www.text))
            {
                try
                {
                    dataNode = JSON.Parse(www.text);
                    List<int> randomNumbersList = new List<int>();
                    int index = 0;
                    
                    for (int i = 0; i < numberOfQuestionsToFetch; i++) {
                        
                        // This redraws until it finds an index not chosen before, so the pool
                        // holds distinct entries. For example, with 10 entries and a request of 3,
                        // three different indices from 0 to 9 are kept.
                        while(randomNumbersList.Contains(index)) {
                            
                            index = UnityEngine.Random.Range(0, dataNode.Count);
                            
                        }
                        randomNumbersList.Add(index);
                        questionsData.Add(dataNode[index]);
                    }

                    // Here totalQuestions is the requested count, not the file's entry count.
                    TRIVIA_GameManager.Instance.totalQuestions = numberOfQuestionsToFetch;

                    readingDone = true;
                }
                catch (Exception e)
                {
                    Debug.LogError("Exception in Reading Config");
                    Debug.Log(e.Message);
                }
            }
            else
            {
                Debug.LogError("String.IsNullOrEmpt for www, of config link");
            }

            yield return null;
        }



        

        public QuestionData GetNextQuestionData()
        {

            // When the pool runs empty it is refilled from the cached dataNode, with no new
            // download; a contest, empty only after its last question was lost, gets the one
            // question that replaces it.
            if(questionsData.Count < 1) {
                ResetData(1);
            }

            QuestionData questionData = new QuestionData();

            // The integer overload of Random.Range excludes its upper bound, so dataIndex is
            // always a valid position in the pool.
            int dataIndex = UnityEngine.Random.Range(0, questionsData.Count);
            

            JSONNode node = questionsData[dataIndex];
            // Removing the served entry means no entry repeats until the pool is refilled.
            questionsData.Remove(node); 
            questionData.question = node["Question"].Value;
            
            List<string> optionsList = new List<string>();
            // Options keep their file order, Option1 through Option4.
            optionsList.Add(node["Option1"].Value);
            
            Debug.Log("<color=green>"+ node["Option1"].Value +"</color>");
            optionsList.Add(node["Option2"].Value);
            optionsList.Add(node["Option3"].Value);
            optionsList.Add(node["Option4"].Value);

            questionData.options = optionsList;

            return questionData;
        }

        public void ResetData(int numberOfQuestionsToFetch = 0)
        {
            //Clearing the list to repeat all the questions again.
            questionsData.Clear();
            // In a contest task the pool gets numberOfQuestionsToFetch distinct random entries, so
            // the default of 0 leaves it empty. Otherwise every cached entry is restored.
            if(SingleTon<IPLContestManager>.Instance.isPlayingContestTask)
            {
                List<int> randomNumbersList = new List<int>();
                int index = 0;
                for (int i = 0; i < numberOfQuestionsToFetch; i++) {
                    while(randomNumbersList.Contains(index)) {
                        index = UnityEngine.Random.Range(0, dataNode.Count);
                    }
                    randomNumbersList.Add(index);
                    questionsData.Add(dataNode[index]);
                }
                // totalQuestions follows the refilled pool size, for example 1 when called from
                // GetNextQuestionData during a contest.
                TRIVIA_GameManager.Instance.totalQuestions = questionsData.Count;
            }
            else
            {
                for (int i = 0; i < dataNode.Count; i++)
                {
                    questionsData.Add(dataNode[i]);
                }

                TRIVIA_GameManager.Instance.totalQuestions = dataNode.Count;
            }
        }

        /// <summary>
        /// Returns true once GetNextQuestionData has drawn every entry in the pool, or before any
        /// read has filled it.
        /// </summary>
        public bool AreAllQuestionsCompleted()
        {
            return questionsData.Count == 0;
        }
    }
}
