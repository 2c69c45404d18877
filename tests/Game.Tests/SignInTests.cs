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
            Setting("GPGS_SIGN_IN", null);
            Setting("FB_LOGIN", null);
            Setting("FB_USER", null);
            base.Dispose();
        }

        [Fact]
        public void GoogleAndFacebookSignInAndOut()
        {
            StartToMenu();
            PrivadorGPGS gpgs = PrivadorGPGS.GetInstance();
            bool? google = null;
            gpgs.Activate(ok => google = ok);
            Assert.True(google);
            Assert.True(gpgs.isLoggedIn());
            Assert.Equal("Player", gpgs.GetUserDisplayName());
            gpgs.SignOut();
            Assert.False(gpgs.isLoggedIn());

            Setting("FB_LOGIN", "0");
            bool? facebook = null;
            PrivadorFb.GetInstance().CallFBLogin(ok => facebook = ok);
            Assert.False(facebook);
            Setting("FB_LOGIN", null);
            Setting("FB_USER", "5551,Asha");
            PrivadorFb.GetInstance().CallFBLogin(ok => facebook = ok);
            Assert.True(facebook);
            Assert.Equal("5551", PrivadorFb.GetInstance().GetFBId());

            IPLContestManager.UserData user = null;
            IPLContestManager.Instance.Login((ok, data) => user = data);
            Assert.True(Host.RunUntil(() => user != null, 10f, 0.1f));
            Assert.Equal("Asha", user.name);
            Assert.Equal("5551", server.ContestUsers().Single().facebookId);
            PrivadorFb.GetInstance().LogOut();
            Assert.False(PrivadorFb.GetInstance().IsLoggedIn());
        }

        [Fact]
        public void AchievementsScoresAndTheirScreensNeedASignedInPlayer()
        {
            StartToMenu();
            PrivadorGPGS gpgs = PrivadorGPGS.GetInstance();
            PlayGamesPlatform games = PlayGamesPlatform.Instance;
            gpgs.StartCoroutine(gpgs.UnlockAchievement("first_six"));
            Setting("GPGS_SIGN_IN", "0");
            gpgs.StartCoroutine(gpgs.ShowAchievements());
            Host.Run(0.5f);
            Assert.Empty(games.achievementProgress);
            Assert.Null(games.openUI);

            Setting("GPGS_SIGN_IN", null);
            gpgs.Activate();
            Host.Step();
            Assert.Equal("achievements", games.openUI);
            gpgs.StartCoroutine(gpgs.UnlockAchievement("first_six"));
            gpgs.StartCoroutine(gpgs.IncrementAchievement("hundred_sixes"));
            gpgs.StartCoroutine(gpgs.IncrementAchievement("hundred_sixes"));
            LeaderboardTracker.Instance.TrackLeaderBoard("Highest Score", 120);
            LeaderboardTracker.Instance.TrackLeaderBoard("No Such Board", 99);
            Host.Step();
            Assert.Equal(100, games.achievementProgress["first_six"]);
            Assert.Equal(10, games.achievementSteps["hundred_sixes"]);
            Assert.Equal(120, games.scores["leaderboard_highest_score"]);
            Assert.Single(games.scores);
        }

        [Fact]
        public void ASignedInPlayersInningsScoreGoesToTheHighestScoreBoard()
        {
            UnityEngine.Random.InitState(3);
            Play.MatchScene.Register();
            StartToMenu();
            foreach (Privador.GameConsts.Enums.TutorialType t in Enum.GetValues(typeof(Privador.GameConsts.Enums.TutorialType)))
                PlayerPrefs.SetInt("TutorialFinished_" + t, 1);
            Play.Program.Execute("click Options");
            Play.Program.Execute("click G_SignIn");
            Play.Program.Execute("key Escape");
            Play.Program.Execute("click spBtnCricket");
            Play.Program.Execute("click spBtnQuickPlay");
            Host.Run(1f);
            Play.Program.Execute("click Bat");
            SingleTon<Privador.GameManager>.Instance.DisplayAds = false;
            Play.Program.Execute("tap");
            Assert.True(Host.RunUntil(() => SingleTon<SessionManager>.Instance.GetNumberOfBallsBowled() == 1 || HUD.Instance.IsReviveActive(), 15f));
            if (HUD.Instance.IsReviveActive())
                Play.Program.Execute("click cancelRevive");
            Assert.True(Host.RunUntil(() => GameObject.Find("SkipInnings") != null, 5f));
            Play.Program.Execute("click SkipInnings");
            Host.Run(0.5f);
            Assert.Equal(SingleTon<SessionManager>.Instance.GetTeamScores(SingleTon<Privador.GameManager>.Instance.TeamA)[0], PlayGamesPlatform.Instance.scores["leaderboard_highest_score"]);
        }

        [Fact]
        public void VideoIsRecordedOnceTheOverlayIsDismissed()
        {
            StartToMenu();
            PrivadorGPGS.GetInstance().Activate();
            VideoRecordManager video = VideoRecordManager.Instance;
            Assert.True(video.StartRecording());
            Assert.False(video.WasVideoRecorded());
            PlayGamesPlatform.Instance.Video.Dismiss();
            Assert.True(video.WasVideoRecorded());
        }

        [Fact]
        public void SignInPopupSignsInLogsInToTheContestAndOpensTheNextScreen()
        {
            StartToMenu();
            GameObject popup = GlobalHelper.FindChildGameObject(GameObject.Find("Canvas").transform, "SignInPopup");
            popup.SetActive(true);
            popup.GetComponent<SignIn>().SignInMethod(UIEnums.UIScreenID.LastWeeksWinnerScreen);

            Setting("GPGS_SIGN_IN", "0");
            Play.Program.Execute("click Google");
            Assert.True(popup.activeSelf);
            Assert.Contains("Sign in with Google or Facebook", Play.Program.Show());

            Setting("GPGS_SIGN_IN", null);
            Play.Program.Execute("click Google");
            Assert.False(popup.activeSelf);
            Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<LastWeeksWinnerScreen>() != null, 10f, 0.1f));
            Assert.True(NetworkManager.Instance.IsLoggedIn);
            Assert.False(NetworkManager.Instance.isGuest);
            Assert.Equal(PlayerPrefs.GetString("googleId"), server.ContestUsers().Single().googleId);
        }

        [Fact]
        public void InviteOpensTheShareSheetWithTheMessage()
        {
            StartToMenu();
            Play.Program.Execute("click Invite");
            Intent chooser = UnityPlayer.currentActivity.startedActivities.Last();
            Intent share = (Intent)chooser.extras[Intent.EXTRA_INTENT];
            Assert.Equal(Intent.ACTION_SEND, share.action);
            Assert.Equal("Let's play this amazing cricket game together.", share.extras[Intent.EXTRA_TEXT]);
        }
    }
}
