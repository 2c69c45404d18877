/*
 * Drives the trivia scene end to end on a host that steps frames and simulated time. Buttons are
 * pressed by name, and answers are chosen by the option's correct flag. Every test enters through
 * OpenTrivia, which reaches the menu, sets the contest manager's task state, loads the scene,
 * waits for the data fetch and presses Start. The tests then compare counters, lives, remaining
 * time, streak, powerups and end panels against the shipped question file. Process-wide state is
 * reset per test: the ad manager singleton in the constructor, and the reachability variable and
 * ad failure flag in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using TRIVIA;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The trivia quiz in the scene the example builds, with the shipped configuration and questions.</summary>
    public class TriviaTests : GameTest
    {
        /// <summary>
        /// Ui and Game read Instance on every access rather than caching it, so after a scene
        /// reload they follow whatever instance is current.
        /// </summary>
        static TRIVIA_UIManager Ui => TRIVIA_UIManager.Instance;
        static TRIVIA_GameManager Game => TRIVIA_GameManager.Instance;
        /// <summary>
        /// Lives is the number of child objects under the life panel, so one child per life: 3 at
        /// the start of free play, 1 in a contest.
        /// </summary>
        static int Lives => Ui.lifePanel.transform.childCount;

        // Ads as the splash starts them, whatever an earlier test left in the ad manager.
        public TriviaTests()
        {
            // The field is non-public and static, so it is reached by reflection and set with a
            // null target.
            typeof(PluginManager.AdManager).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// Undoes the two switches some tests flip before base cleanup runs, so the next test sees
        /// reachable internet and ads that show.
        /// </summary>
        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", null);
            IronSource.Failing = false;
            base.Dispose();
        }

        /// <summary>
        /// Zero questions means free play; a positive count turns on the contest task with that
        /// many questions. The task's reward of 10 is the point total the contest test waits for.
        /// All of this is set before the scene loads.
        /// </summary>
        void OpenTrivia(int contestQuestions = 0)
        {
            StartToMenu();
            IPLContestManager.Instance.isPlayingContestTask = contestQuestions > 0;
            IPLContestManager.Instance.triviaQuestionCount = contestQuestions;
            IPLContestManager.Instance.currentTask = new IPLContestManager.ContestTaskData { taskId = 6, type = IPLContestManager.ContestTaskType.Trivia, reward = 10 };
            UnityEngine.SceneManagement.SceneManager.LoadScene("Trivia_scene");
            // One step lets the scene start, when the fetching panel must be up. Then it waits up
            // to 10 simulated seconds, in 0.05 s steps, for the start panel.
            Host.Step();
            Assert.True(Ui.FetchingDataPanel.activeSelf);
            Assert.True(Host.RunUntil(() => Ui.StartBtn_panel.activeSelf, 10f, 0.05f), "the quiz did not fetch its data");
            Click(Ui.StartBtn_panel, "Start");
        }

        /// <summary>
        /// Takes the first Button under the panel whose GameObject has that name; First throws if
        /// there is none, which fails the test.
        /// </summary>
        static void Click(GameObject panel, string name) => panel.GetComponentsInChildren<Button>().First(b => b.name == name).OnPointerClick(null);

        /// <summary>
        /// With false this picks the first of the wrong options. The option is returned so callers
        /// can inspect its colour and bonus popup.
        /// </summary>
        static TRIVIA_OptionObject Answer(bool correct)
        {
            TRIVIA_OptionObject option = Ui.options.First(o => o.isCorrectAnswer == correct);
            option.GetComponentInChildren<Button>().OnPointerClick(null);
            return option;
        }

        // Past the answer's show time, when the next question or an end panel is up.
        static void AfterAnswer() => Host.Run(1.2f, 0.05f);

        /// <summary>
        /// Runs eight right answers, then one wrong one, checking each question against its entry
        /// in the shipped file.
        /// </summary>
        [Fact]
        public void FreePlayShowsShuffledQuestionsAndARightAnswerAddsTimeAndStreakAWrongOneTakesTimeAndALife()
        {
            OpenTrivia();
            Assert.StartsWith("Answer as many cricket questions", Ui.StartPanelInfo_Txt.text);
            Assert.True(Ui.QuestionPopup_panel.activeSelf);
            Assert.Equal(3, Lives);
            Assert.Equal("1/35", Ui.questionCounter.text);

            // Single on the question text fails if the on-screen question is missing from the file
            // or appears in it twice.
            JsonElement[] file = JsonSerializer.Deserialize<JsonElement[]>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameData", "trivia", "TriviaQuestions.json")));
            var places = new System.Collections.Generic.HashSet<int>();
            for (int i = 0; i < 8; i++)
            {
                JsonElement q = file.Single(e => e.GetProperty("Question").GetString() == Ui.questionTxt.text);
                // Sorting both sides compares the sets of option texts while ignoring their
                // shuffled order; Option1 in the file is the one flagged correct.
                Assert.Equal(Enumerable.Range(1, 4).Select(n => q.GetProperty("Option" + n).GetString()).OrderBy(s => s), Ui.options.Select(o => o.optionTxt.text).OrderBy(s => s));
                Assert.Equal(q.GetProperty("Option1").GetString(), Ui.options.Single(o => o.isCorrectAnswer).optionTxt.text);
                places.Add(Ui.options.FindIndex(o => o.isCorrectAnswer));
                float before = Game.timeManager.remainingTime;
                TRIVIA_OptionObject picked = Answer(true);
                // No host step runs between reading and clicking, so the clock cannot tick and the
                // gain must be exactly 5 s.
                Assert.Equal(before + 5, Game.timeManager.remainingTime);
                Assert.Equal("+5", picked.GetComponentInChildren<TRIVIA_BonusTimePopup>().bonusTxt.text);
                Assert.Equal(i + 1, Game.powerupManager.correctStreak);
                AfterAnswer();
                // Once the show time has passed, the bonus popup is gone from the option.
                Assert.Null(picked.GetComponentInChildren<TRIVIA_BonusTimePopup>());
            }
            // Over eight questions a shuffle should put the right answer in at least two
            // positions; a fixed slot would leave the set at one.
            Assert.True(places.Count > 1, "the right answer always sat on the same button");
            Assert.Equal("9/35", Ui.questionCounter.text);

            // The wrong answer costs 5 s, paints the pick red and the right one green, drops lives
            // from 3 to 2 and resets the streak to 0.
            float left = Game.timeManager.remainingTime;
            TRIVIA_OptionObject wrong = Answer(false);
            Assert.Equal(left - 5, Game.timeManager.remainingTime);
            Assert.Equal(Color.red, wrong.ButtonImg.color);
            Assert.Equal(Color.green, Ui.options.Single(o => o.isCorrectAnswer).ButtonImg.color);
            Assert.Equal(2, Lives);
            Assert.Equal(0, Game.powerupManager.correctStreak);
            Assert.Empty(errors);
        }

        /// <summary>
        /// Powerup 1 unlocks at a streak of 10. Five more right answers, a streak of 15, unlock
        /// powerup 2. It answers for the player, so the streak becomes 16 and 5 s are added as for
        /// a right answer.
        /// </summary>
        [Fact]
        public void PowerupsUnlockAtStreaksTenAndFifteenAndMarkTwoWrongAnswersOrAnswerForThePlayer()
        {
            OpenTrivia();
            Button first = Game.powerupManager.powerUp1, second = Game.powerupManager.powerUp2;
            for (int i = 0; i < 10; i++)
            {
                Assert.False(first.interactable);
                Answer(true);
                AfterAnswer();
            }
            Assert.True(first.interactable);
            first.OnPointerClick(null);
            // Powerup 1 marks exactly two wrong options red and then disables itself.
            Assert.Equal(2, Ui.options.Count(o => !o.isCorrectAnswer && o.ButtonImg.color == Color.red));
            Assert.False(first.interactable);

            for (int i = 0; i < 5; i++)
            {
                Assert.False(second.interactable);
                Answer(true);
                AfterAnswer();
            }
            Assert.True(second.interactable);
            float before = Game.timeManager.remainingTime;
            second.OnPointerClick(null);
            Assert.Equal(16, Game.powerupManager.correctStreak);
            Assert.Equal(before + 5, Game.timeManager.remainingTime);
            Assert.False(second.interactable);
        }

        /// <summary>
        /// Three wrong answers use up all three lives and bring up the continue offer.
        /// </summary>
        [Fact]
        public void LivesOutOffersTheVideoContinueAndCancelGivesGameOverWithPlayAgain()
        {
            OpenTrivia();
            for (int i = 0; i < 3; i++)
            {
                Answer(false);
                AfterAnswer();
            }
            Assert.True(Ui.Continue_panel.activeSelf);
            Assert.Equal("Click on Watch Video to get 1 life & 30 sec bonus time", Ui.videoRewardInfo_Txt.text);
            float left = Game.timeManager.remainingTime;
            Click(Ui.Continue_panel, "WatchVideo");
            // The video adds 30 s and one life; the wrong answer's 5 s penalty was taken before
            // left was read.
            Assert.Equal(left + 30, Game.timeManager.remainingTime);
            Assert.Equal(1, Lives);
            Assert.True(Ui.QuestionPopup_panel.activeSelf);

            // With one life, a single wrong answer brings the continue panel back; this time
            // Cancel ends the game.
            Answer(false);
            AfterAnswer();
            Click(Ui.Continue_panel, "Cancel");
            Assert.True(Ui.GameOverPanel.activeSelf);
            Host.Run(1f, 0.05f);
            // A second after game over, the timer is paused.
            Assert.True(Game.timeManager.pauseTimer);
            Click(Ui.GameOverPanel, "PlayAgain");
            // Play Again returns to the start panel, and Start resets to 3 lives and the first of
            // 35 questions.
            Assert.True(Ui.StartBtn_panel.activeSelf);
            Click(Ui.StartBtn_panel, "Start");
            Assert.Equal(3, Lives);
            Assert.Equal("1/35", Ui.questionCounter.text);
        }

        [Fact]
        public void AContinueVideoThatFailsToShowIsGameOverWithTheClockStopped()
        {
            OpenTrivia();
            for (int i = 0; i < 3; i++)
            {
                Answer(false);
                AfterAnswer();
            }
            // With ads failing, pressing Watch Video goes straight to game over.
            IronSource.Failing = true;
            Click(Ui.Continue_panel, "WatchVideo");
            Assert.True(Ui.GameOverPanel.activeSelf);
            // Two simulated seconds later the timer text is unchanged, which shows the clock
            // stopped.
            string clock = Ui.timerTxt.text;
            Host.Run(2f, 0.05f);
            Assert.Equal(clock, Ui.timerTxt.text);
        }

        [Fact]
        public void TimeOutWithNoVideoIsGameOverAndMenuGoesBackToTheMenuScene()
        {
            OpenTrivia();
            // The variable is set only after the quiz has started, so the data fetch is unaffected
            // and the 70 s wait covers the full round running out.
            Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", "0");
            Assert.True(Host.RunUntil(() => Ui.GameOverPanel.activeSelf, 70f, 0.1f), "time out did not end the game");
            // With no internet reported, no continue panel is offered; the timer reads "0" and
            // Menu loads the Menu scene after one step.
            Assert.False(Ui.Continue_panel.activeSelf);
            Assert.Equal("0", Ui.timerTxt.text);
            Click(Ui.GameOverPanel, "Menu");
            Host.Step();
            Assert.Equal("Menu", Host.ActiveScene);
        }

        /// <summary>
        /// The contest run gives one life and a 1/3 counter. The end screen appears only after the
        /// third answer, marked won and completed, and the points earned reach the task's reward of
        /// 10.
        /// </summary>
        [Fact]
        public void ContestGivesOneLifeAndTheTasksQuestionsAndEndsOnTheTaskEndScreenWonOrLost()
        {
            OpenTrivia(3);
            Assert.Equal(1, Lives);
            Assert.Equal("1/3", Ui.questionCounter.text);
            for (int i = 0; i < 3; i++)
            {
                Assert.False(Ui.ContestEndScreen.gameObject.activeSelf);
                Answer(true);
                AfterAnswer();
            }
            Assert.True(Ui.ContestEndScreen.gameObject.activeSelf);
            Assert.True(Ui.ContestEndScreen.triviaWon);
            Assert.True(Ui.ContestEndScreen.Completed.activeSelf);
            Assert.False(Ui.QuestionPopup_panel.activeSelf);
            Assert.True(Host.RunUntil(() => IPLContestManager.Instance.totalContestPointsEarned == 10, 5f, 0.05f));

            // Lost on the last question, the video gives a question in its place.
            UnityEngine.SceneManagement.SceneManager.LoadScene("Trivia_scene");
            // Nothing resets the contest manager between loads, so each reload is again a
            // three-question contest with one life.
            Assert.True(Host.RunUntil(() => Ui.StartBtn_panel.activeSelf, 10f, 0.05f));
            Click(Ui.StartBtn_panel, "Start");
            Answer(true);
            AfterAnswer();
            Answer(true);
            AfterAnswer();
            Answer(false);
            AfterAnswer();
            Click(Ui.Continue_panel, "WatchVideo");
            // After the video the counter stays at 3/3: the lost question is replaced rather than
            // counted as answered.
            Assert.Equal("3/3", Ui.questionCounter.text);
            Answer(true);
            AfterAnswer();
            Assert.True(Ui.ContestEndScreen.triviaWon);

            UnityEngine.SceneManagement.SceneManager.LoadScene("Trivia_scene");
            Assert.True(Host.RunUntil(() => Ui.StartBtn_panel.activeSelf, 10f, 0.05f));
            Click(Ui.StartBtn_panel, "Start");
            Answer(false);
            AfterAnswer();
            // In a contest the continue text offers only a life, without the 30 s bonus shown in
            // free play.
            Assert.Equal("Click on Watch Video to get 1 life", Ui.videoRewardInfo_Txt.text);
            // Cancelling in a contest leads to the failed end screen instead of the game over
            // panel.
            Click(Ui.Continue_panel, "Cancel");
            Assert.True(Ui.ContestEndScreen.gameObject.activeSelf);
            Assert.False(Ui.ContestEndScreen.triviaWon);
            Assert.True(Ui.ContestEndScreen.Failed.activeSelf);
            Assert.False(Ui.GameOverPanel.activeSelf);
            Host.Run(0.5f, 0.05f);
            // Half a second after the loss, the server's contest state holds exactly one record.
            Assert.Single(server.ContestState().records);
        }
    }
}
