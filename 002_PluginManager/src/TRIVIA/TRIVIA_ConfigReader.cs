/*
 * Downloads a JSON configuration when ReadConfig is called and copies its values into the public
 * fields; readingDone turns true only after every field has been parsed.
 */
using System;
using System.Collections;
using SimpleJSON;
using UnityEngine;

namespace TRIVIA
{
    /// <summary>
    /// Reads the quiz configuration from configURL: the times, the lives, the start panel text and
    /// the questions file link. The configuration's keys are the names of these fields.
    /// </summary>
    public class TRIVIA_ConfigReader : MonoBehaviour
    {
        public static TRIVIA_ConfigReader Instance;

        [Header("Config File URL")]
        public string configURL;

        [Header("Reading Done?")]
        public bool readingDone = false;

        [HideInInspector]
        public string questionsFileLink;
        [HideInInspector]
        public int totalTime, correctAnsTime, wrongAnsTime, rewardVideoTime;
        [HideInInspector]
        public int totalLives, wrongAnsLife, rewardVideoLives;
        [HideInInspector]
        public float answerShowTime;
        [HideInInspector]
        public string startPanelInfoText;

        private void Awake()
        {
            // Instance refers to whichever reader ran Awake last.
            Instance = this;
        }

        public void ReadConfig()
        {
            // Nothing here resets readingDone, so a reader that has succeeded once stays done
            // through later reads.
            StartCoroutine(ReadFromURL());
        }

        /// <summary>
        /// readingDone stays false if the download fails or the text does not parse.
        /// </summary>
        IEnumerator ReadFromURL()
        {
            WWW www = new WWW(configURL);
            // The coroutine resumes once the download ends, with either error or text filled in.
            yield return www;

            // A download error and an empty body both go to the else branch and are logged without
            // any field being set.
            if (String.IsNullOrEmpty(www.error) && !String.IsNullOrEmpty(www.text))
            {
                try
                {
                    JSONNode node = JSON.Parse(www.text);
                    // The fields are set one by one, so an exception partway through keeps the
                    // values already written while readingDone stays false.
                    totalTime = node["totalTime"].AsInt;
                    correctAnsTime = node["correctAnsTime"].AsInt;
                    wrongAnsTime = node["wrongAnsTime"].AsInt;
                    rewardVideoTime = node["rewardVideoTime"].AsInt;
                    totalLives = node["totalLives"].AsInt;
                    wrongAnsLife = node["wrongAnsLife"].AsInt;
                    rewardVideoLives = node["rewardVideoLives"].AsInt;
                    answerShowTime = node["answerShowTime"].AsFloat;
                    startPanelInfoText = node["startPanelInfoText"].Value;
                    questionsFileLink = node["questionsFileLink"].Value;
                    readingDone = true;
                }
                catch (Exception e)
                {
                    Debug.LogError("Exception in Reading Config");
                    // The exception's message goes to the normal log, after the error line.
                    Debug.Log(e.Message);
                }
            }
            else
            {
                Debug.LogError("String.IsNullOrEmpt for www, of config link");
            }
        }
    }
}
