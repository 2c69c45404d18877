using System;
using System.Linq;
using MeldeLia;
using Privador;
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Two players on one game server: each logs in to the contest backend with their Facebook
    // account in turn, as on their own devices.
    public class FriendsTests : GameTest
    {
        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("FB_USER", null);
            base.Dispose();
        }

        static IPLContestManager.UserData As(string facebookUser)
        {
            Environment.SetEnvironmentVariable("FB_USER", facebookUser);
            PrivadorFb.GetInstance().CallFBLogin(null);
            bool? logged = null;
            IPLContestManager.Instance.Login((ok, data) => logged = ok);
            Assert.True(Host.RunUntil(() => logged != null, 10f, 0.1f));
            return IPLContestManager.Instance.userData;
        }

        static GameObject Under(string screen, string name) =>
            (screen == "Canvas" ? GameObject.Find("Canvas").transform : GameObject.Find("Canvas").GetComponentsInChildren<UIScreen>(true).First(s => s.name == screen).transform)
                .GetComponentsInChildren<Transform>(true).Last(t => t.name == name).gameObject;

        static void Await(Func<bool> condition) => Assert.True(Host.RunUntil(condition, 5f, 0.1f));

        static void Tap(GameObject go)
        {
            // Asked of a scene object, GetComponent would add the control that it lacks.
            Button button = go.GetComponents<Component>().OfType<Button>().FirstOrDefault();
            if (button != null) button.onClick.Invoke();
            else go.GetComponents<Component>().OfType<Toggle>().Single().isOn = true;
            Host.Step();
        }

        [Fact]
        public void TheFriendsPanelAsksASignInThenOpensTheChallengeScreen()
        {
            StartToMenu();
            Play.Program.Execute("click FriendsChallengeBtn");
            Play.Program.Execute("click ChallengeFriends");
            Assert.True(Under("Canvas", "SignInPopup").activeSelf);
            Play.Program.Execute("key Escape");
            Assert.False(Under("Canvas", "SignInPopup").activeSelf);

            PrivadorFb.GetInstance().CallFBLogin(null);
            Play.Program.Execute("click ChallengeFriends");
            Assert.True(Host.RunUntil(() => UIScreenManager.Instance.GetComponentsInChildren<ChallengeFriendUIScreen>().Any(), 10f, 0.1f));
            Assert.True(Privador.Network.NetworkManager.Instance.IsLoggedIn);
        }

        [Fact]
        public void APlayerPickedFromTheGlobalListGetsAFriendRequestAndAcceptsIt()
        {
            StartToMenu();
            IPLContestManager.UserData ben = As("12,Ben");
            As("11,Ann");
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.ChallengeFriends, true);
            Host.Step();
            Play.Program.Execute("click CreateChallenge");
            GameObject rows = Under("ChallengeFriends", "PlayersContent");
            Await(() => rows.GetComponentsInChildren<FriendsScrollViewItem>().Length == 1);
            Assert.Equal("Ben", rows.GetComponentInChildren<FriendsScrollViewItem>().playerName.text);
            Tap(rows.GetComponentInChildren<FriendsScrollViewItem>().GetComponentInChildren<Button>().gameObject);
            Assert.True(Under("ChallengeFriends", "ConfirmChallenge").activeSelf);
            Tap(Under("ChallengeFriends", "SendFriendRequest"));
            Await(() => server.SocialState().links.Count == 1);

            As("12,Ben");
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.MainMenu);
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.ChallengeFriends, true);
            Tap(Under("ChallengeFriends", "Close"));
            Host.RunUntil(() => false, 0.3f, 0.1f);
            Tap(Under("ChallengeFriends", "Friend"));
            GameObject inbox = Under("ChallengeFriends", "InboxContent");
            Await(() => inbox.GetComponentsInChildren<ChallengeInboxItem>().Length == 1);
            ChallengeInboxItem request = inbox.GetComponentInChildren<ChallengeInboxItem>();
            Assert.Equal("Ann has sent you friend request", request.friendReqDesc.text);
            Tap(request.acceptChallenge);
            IPLContestManager.UserData[] friends = null;
            Host.RunUntil(() => false, 0.3f, 0.1f);
            IPLContestManager.Instance.GetFriendList(f => friends = f);
            Await(() => friends != null);
            Assert.Equal("Ann", friends.Single().name);
            Assert.NotEqual(ben.userId, friends.Single().userId);
        }

        [Fact]
        public void AReceivedChallengeIsAcceptedWithItsBetOrRejectedAndTheSenderClaimsTheBetBack()
        {
            StartToMenu();
            IPLContestManager.UserData ben = As("12,Ben");
            As("11,Ann");
            foreach (int score in new[] { 120, 80 })
            {
                ChallengeInboxManager.ChallengeData sent = new ChallengeInboxManager.ChallengeData { betValue = 300, targetScore = score, targetOvers = 3,
                    teamA = Privador.GameConsts.Enums.Nation.India, teamB = Privador.GameConsts.Enums.Nation.Australia };
                IPLContestManager.Instance.SendChallenge(ben.userId, sent);
                Host.RunUntil(() => false, 0.3f, 0.1f);
            }

            As("12,Ben");
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.ChallengeFriends, true);
            GameObject inbox = Under("ChallengeFriends", "InboxContent");
            Await(() => inbox.GetComponentsInChildren<ChallengeInboxItem>().Length == 2);
            ChallengeInboxItem[] rows = inbox.GetComponentsInChildren<ChallengeInboxItem>();
            Assert.Equal("Ann", rows[0].playerName.text);
            Assert.Equal("Pending", rows[0].statusText.text);
            Tap(rows[1].rejectChallenge);
            Assert.Equal("Rejected", rows[1].statusText.text);
            int coins = StoreManager.Instance.GetCoins();
            Tap(rows[0].acceptChallenge);
            Assert.Equal(coins - 300, StoreManager.Instance.GetCoins());
            Assert.Equal(3, GameManager.Instance.numberOfOvers);
            Assert.Equal(120, ChallengeFriendsManager.Instance.currentChallenge.targetScore);
            Assert.Equal("Score 120 in 3 Overs", SeriesModeManager.Instance.currentSeriesChallenges.description);

            As("11,Ann");
            System.Collections.Generic.List<ChallengeInboxManager.ChallengeData> mine = null;
            IPLContestManager.Instance.GetChallengeList((s, r) => mine = s);
            Await(() => mine != null);
            ChallengeInboxManager.ChallengeData rejected = mine.Single(c => c.status == ChallengeFriendsManager.ChallengeStatus.Rejected);
            Assert.Equal("Ben", rejected.opponentName);
            IPLContestManager.Instance.ClaimChallengeReward(rejected.challengeId);
            Host.RunUntil(() => false, 0.3f, 0.1f);
            mine = null;
            IPLContestManager.Instance.GetChallengeList((s, r) => mine = s);
            Await(() => mine != null);
            Assert.Equal(ChallengeFriendsManager.ChallengeStatus.Pending, mine.Single().status);
        }

        [Fact]
        public void AFriendSentCoinsClaimsThemAndTheGiftTaskCompletesOnlyOnARealGift()
        {
            StartToMenu();
            IPLContestManager.UserData ben = As("12,Ben");
            IPLContestManager.UserData ann = As("11,Ann");
            IPLContestManager.Instance.SendFriendRequest(ben.userId, null, null);
            Host.RunUntil(() => false, 0.3f, 0.1f);
            As("12,Ben");
            IPLContestManager.Instance.RespondToFriendRequest(ann.userId, true);
            Host.RunUntil(() => false, 0.3f, 0.1f);

            As("11,Ann");
            IPLContestManager.Instance.isPlayingContestTask = true;
            IPLContestManager.Instance.currentTask.type = IPLContestManager.ContestTaskType.SendGift;
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.GiftScreen, true);
            Host.Step();
            Tap(Under("GiftScreen", "SendGift"));
            Assert.False(IPLContestManager.Instance.contestGiftSent);
            Assert.True(Under("TaskEndScreen", "Failed").activeSelf);
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.GiftScreen, true);
            GameObject content = Under("GiftScreen", "GiftContent");
            Await(() => content.GetComponentsInChildren<FriendListItem>().Length == 1);
            Tap(content.GetComponentInChildren<FriendListItem>().GetComponentInChildren<Button>().gameObject);
            Await(() => IPLContestManager.Instance.contestGiftSent);
            Assert.True(Under("TaskEndScreen", "Completed").activeSelf);
            IPLContestManager.Instance.isPlayingContestTask = false;

            As("12,Ben");
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.MainMenu);
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.GiftScreen, true);
            Await(() => content.GetComponentsInChildren<GiftScreenItem>().Length == 1);
            GiftScreenItem gift = content.GetComponentInChildren<GiftScreenItem>();
            Assert.Equal("Ann has sent you 500 Coins", gift.description.text);
            int coins = StoreManager.Instance.GetCoins();
            Play.Program.Execute("click Claim");
            Await(() => StoreManager.Instance.GetCoins() == coins + 500);
            Assert.True(server.SocialState().gifts.Single().accepted);
        }
        [Fact]
        public void TheBetIsTakenAndTheSeriesMatchIsPlayedAndSentWithItsScore()
        {
            StartToMenu();
            foreach (Privador.GameConsts.Enums.TutorialType t in Enum.GetValues(typeof(Privador.GameConsts.Enums.TutorialType)))
                PlayerPrefs.SetInt("TutorialStatus", PlayerPrefs.GetInt("TutorialStatus") | 1 << (int)t);
            IPLContestManager.UserData ben = As("12,Ben");
            As("11,Ann");
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.ChallengeFriends, true);
            Play.Program.Execute("click CreateChallenge");
            GameObject rows = Under("ChallengeFriends", "PlayersContent");
            Await(() => rows.GetComponentsInChildren<FriendsScrollViewItem>().Length == 1);
            Tap(rows.GetComponentInChildren<FriendsScrollViewItem>().GetComponentInChildren<Button>().gameObject);
            Tap(Under("ChallengeFriends", "SendChallenge"));
            Assert.True(Under("ChallengeFriends", "OverSelection").activeSelf);
            Host.Step();
            Tap(Under("ChallengeFriends", "Overs10"));
            Under("ChallengeFriends", "Bet").GetComponent<InputField>().text = "200";
            int coins = StoreManager.Instance.GetCoins();
            Tap(Under("ChallengeFriends", "Play"));
            Assert.Equal(coins, StoreManager.Instance.GetCoins());
            Under("ChallengeFriends", "Bet").GetComponent<InputField>().text = "300";
            Tap(Under("ChallengeFriends", "Play"));
            Assert.Equal(coins - 300, StoreManager.Instance.GetCoins());
            ChallengeInboxManager.ChallengeData challenge = ChallengeFriendsManager.Instance.currentChallenge;
            Assert.Equal(ChallengeFriendsManager.ChallengeStatus.Sending, challenge.status);
            Assert.Equal(ben.userId, ChallengeFriendsManager.Instance.opponentId);
            Assert.Equal(10, challenge.targetOvers);
            Assert.NotEqual(challenge.teamA, challenge.teamB);
            Assert.Equal(Privador.GameConsts.Enums.GameMode.Series, GameManager.Instance.GameMode);

            // The match's overs are batted out, a run now and then: the result screen sends the score.
            Host.Run(0.2f);
            for (int ball = 0; ball < 60; ball++)
                InGameManager.Instance.OnBallComplete(new BallData { Runs = ball % 3 });
            Assert.Equal("Challenge Successfully sent", Under("Canvas", "ChallengeFriendGameOver").GetComponent<ChallengeFriendGameOver>().status.text);
            Host.RunUntil(() => false, 0.3f, 0.1f);
            As("12,Ben");
            System.Collections.Generic.List<ChallengeInboxManager.ChallengeData> received = null;
            IPLContestManager.Instance.GetChallengeList((s, r) => received = r);
            Await(() => received != null);
            Assert.Equal(60, received.Single().targetScore);
        }
    }
}
