/*
 * Signs players in through Play Games and Facebook from the menu, from Options and from the
 * contest sign-in popup, then checks what follows: leaderboard scores, video recording, contest
 * login on the test server and the Android share intent. Sign-in outcomes are steered by
 * environment variables. Dispose clears them after each test, so no setting carries into the next
 * one.
 */
using System;
using System.Linq;
using Facebook.Unity;
using GooglePlayGames;
using MeldeLia;
using Privador.Network;
using Privador.UI;
using Sdks.Android;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SignInTests : GameTest
    {
        static void Setting(string name, string value) => Environment.SetEnvironmentVariable(name, value);

        public override void Dispose()
        {
            // Setting a variable to null removes it rather than leaving it empty.
            Setting("GPGS_SIGN_IN", null);
            Setting("FB_LOGIN", null);
            Setting("FB_USER", null);
            base.Dispose();
        }

        [Fact]
        public void OptionsSignInButtonSignsGoogleInThenOut()
        {
            StartToMenu();
            Play.Program.Execute("click Options");
            Play.Program.Execute("click G_SignIn");
            // The same button toggles the session: the first click signs in as "Player", and the
            // second signs out.
            Assert.True(PrivadorGPGS.GetInstance().isLoggedIn());
            Assert.Equal("Player", PrivadorGPGS.GetInstance().GetUserDisplayName());
            Play.Program.Execute("click G_SignIn");
            Assert.False(PrivadorGPGS.GetInstance().isLoggedIn());
        }

        [Fact]
        public void ASignedInPlayersInningsScoreGoesToTheHighestScoreBoard()
        {
            // A fixed seed makes the delivery and its outcome the same on every run.
            UnityEngine.Random.InitState(3);
            Play.MatchScene.Register();
            StartToMenu();
            // Sets every tutorial's bit in the TutorialStatus flags so no tutorial interrupts the
            // match. The shift binds tighter than the OR, so 1 << (int)t is computed first; for t
            // = 2 the OR adds 4.
            foreach (Privador.GameConsts.Enums.TutorialType t in Enum.GetValues(typeof(Privador.GameConsts.Enums.TutorialType)))
                PlayerPrefs.SetInt("TutorialStatus", PlayerPrefs.GetInt("TutorialStatus") | 1 << (int)t);
            Play.Program.Execute("click Options");
            Play.Program.Execute("click G_SignIn");
            // Escape leaves Options for the menu before the cricket route is taken.
            Play.Program.Execute("key Escape");
            Play.Program.Execute("click spBtnCricket");
            Play.Program.Execute("click spBtnQuickPlay");
            Host.Run(1f);
            Play.Program.Execute("click Bat");
            // Ads are turned off once the match is set up, so none interrupts the innings.
            SingleTon<Privador.GameManager>.Instance.DisplayAds = false;
            Play.Program.Execute("tap");
            // The wait ends when either the first ball is bowled or the revive offer appears after
            // a dismissal.
            Assert.True(Host.RunUntil(() => SingleTon<SessionManager>.Instance.GetNumberOfBallsBowled() == 1 || HUD.Instance.IsReviveActive(), 15f));
            if (HUD.Instance.IsReviveActive())
                Play.Program.Execute("click cancelRevive");
            Assert.True(Host.RunUntil(() => GameObject.Find("SkipInnings") != null, 5f));
            Play.Program.Execute("click SkipInnings");
            Host.Run(0.5f);
            // The team's first score value must equal the value posted to the highest-score
            // leaderboard.
            Assert.Equal(SingleTon<SessionManager>.Instance.GetTeamScores(SingleTon<Privador.GameManager>.Instance.TeamA)[0], PlayGamesPlatform.Instance.scores["leaderboard_highest_score"]);
        }

        [Fact]
        public void VideoIsRecordedOnceTheOverlayIsDismissed()
        {
            StartToMenu();
            // Activate comes before StartRecording, which is asserted to succeed.
            PrivadorGPGS.GetInstance().Activate();
            VideoRecordManager video = VideoRecordManager.Instance;
            Assert.True(video.StartRecording());
            Assert.False(video.WasVideoRecorded());
            // The recording counts only once the capture overlay is dismissed, not when recording
            // starts.
            PlayGamesPlatform.Instance.Video.Dismiss();
            Assert.True(video.WasVideoRecorded());
        }

        [Fact]
        public void SignInPopupSignsInLogsInToTheContestAndOpensTheNextScreen()
        {
            StartToMenu();
            // With this set to "0", the Google button leaves the popup up, so the test can go on
            // to Facebook.
            Setting("GPGS_SIGN_IN", "0");
            Play.Program.Execute("click IPLContestLastWeekWinner");
            Play.Program.Execute("click Google");
            GameObject popup = GameObject.Find("SignInPopup");
            Assert.True(popup != null && popup.activeSelf);

            // The Facebook user is given as an id and a name separated by a comma; both must reach
            // the contest server's user list.
            Setting("FB_USER", "5551,Asha");
            Play.Program.Execute("click Facebook");
            // A successful Facebook login hides the popup before the contest screen opens.
            Assert.False(popup.activeSelf);
            Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<LastWeeksWinnerScreen>() != null, 10f, 0.1f));
            Assert.True(NetworkManager.Instance.IsLoggedIn);
            Assert.False(NetworkManager.Instance.isGuest);
            // Single also proves that exactly one contest user was created.
            Assert.Equal(("5551", "Asha"), (server.ContestUsers().Single().facebookId, server.ContestUsers().Single().name));

            // The screen's own Escape goes back; Options' log-out signs Facebook out.
            Play.Program.Execute("key Escape");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<MainMenu>());
            Play.Program.Execute("click Options");
            Play.Program.Execute("click logOutFB");
            Assert.False(PrivadorFb.GetInstance().IsLoggedIn());
        }

        // Signed in to Play Games only, the menu's contest buttons log in to the contest behind a loading panel,
        // which goes when the login ends: the winners open; with the contest server down, the menu stays.
        [Theory]
        [InlineData("IPLContestLastWeekWinner", true)]
        [InlineData("IPLContestJoin", false)]
        public void WithOnlyAPlayGamesSessionTheContestButtonsLogInBehindALoadingPanel(string button, bool serverUp)
        {
            StartToMenu();
            // Only Play Games is signed in; Facebook stays signed out.
            Play.Program.Execute("click GPGSBtn");
            Play.Program.Execute("key Escape");
            // The server goes down after the sign-in, so only the contest login finds it down.
            if (!serverUp) server.Dispose();
            Play.Program.Execute("click " + button);
            Host.Run(1f, 0.1f);
            Assert.DoesNotContain("IPLLoginLoadingPopup", Play.Program.Show());
            Assert.Equal(serverUp ? typeof(LastWeeksWinnerScreen) : typeof(MainMenu), UnityEngine.Object.FindObjectOfType<UIScreen>().GetType());
        }

        // Shown a second time, the popup's Google button signs in once, not once a showing.
        [Fact]
        public void TheSignInPopupShownTwiceSignsInOnce()
        {
            int signIns = 0;
            // Counts the success message only while subscribed, which is just around the Google
            // click.
            Application.LogCallback count = (text, stack, type) => { if (text == "You've successfully logged in") signIns++; };
            StartToMenu();
            Play.Program.Execute("click IPLContestJoin");
            // The first showing of the popup, from Join, is closed without signing in.
            Play.Program.Execute("click Close");
            Play.Program.Execute("click IPLContestLastWeekWinner");
            Application.logMessageReceived += count;
            Play.Program.Execute("click Google");
            Application.logMessageReceived -= count;
            Assert.Equal(1, signIns);
            Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<LastWeeksWinnerScreen>() != null, 10f, 0.1f));
        }

        [Fact]
        public void InviteOpensTheShareSheetWithTheMessage()
        {
            StartToMenu();
            Play.Program.Execute("click Invite");
            // The share sheet is the last activity started: a chooser whose EXTRA_INTENT holds the
            // SEND intent that carries the text.
            Intent chooser = UnityPlayer.currentActivity.startedActivities.Last();
            Intent share = (Intent)chooser.extras[Intent.EXTRA_INTENT];
            Assert.Equal(Intent.ACTION_SEND, share.action);
            Assert.StartsWith("Let's play this amazing cricket game together. This game is so Fun!!! Come play with me", (string)share.extras[Intent.EXTRA_TEXT]);
            // The text ends with the game's store details link.
            Assert.EndsWith("details?id=com.privador.cricket", (string)share.extras[Intent.EXTRA_TEXT]);
        }
    }
}
