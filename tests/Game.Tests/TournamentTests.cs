using System.Linq;
using System.Reflection;
using Privador;
using Privador.GameConsts.Enums;
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TournamentTests : GameTest
    {
        static GameManager Game => SingleTon<GameManager>.Instance;

        // A new run of the program: the tournaments are read again from the saves.
        static void Restart() => typeof(WorldCup).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

        public TournamentTests() => Restart();

        static WorldCup Begin(WorldCup.TournamentType type, Nation team)
        {
            WorldCup.currentTournament = type;
            WorldCup.Instance.StartTournament(team, 5);
            return WorldCup.Instance;
        }

        // The user's current fixture ends; the user wins it or not.
        static void Play(bool userWins)
        {
            WorldCup.MatchResult result = new WorldCup.MatchResult();
            Nation winner = userWins ? Game.TeamA : Game.TeamB, loser = userWins ? Game.TeamB : Game.TeamA;
            result.SetWinnerDetails(winner, 60, 3, 30, false);
            result.SetLooserDetails(loser, 40, 10, 28, true);
            WorldCup.Instance.OnMatchComplete(result);
        }

        [Fact]
        public void EachTypeBuildsPoolsAndFixturesAndSetsTheUsersFirstFixture()
        {
            var types = new[] { (WorldCup.TournamentType.WorldCup, Nation.India, 5, 5, 20), (WorldCup.TournamentType.WorldT20Cup, Nation.India, 5, 5, 20),
                (WorldCup.TournamentType.AsiaCup, Nation.SriLanka, 8, 0, 28), (WorldCup.TournamentType.IPL, Nation.DelhiLions, 8, 0, 56), (WorldCup.TournamentType.BigBash, Nation.BigBash3, 8, 0, 56) };
            foreach (var (type, team, poolA, poolB, fixtures) in types)
            {
                WorldCup cup = Begin(type, team);
                Assert.Equal(WorldCup.Stage.Leauges, cup.CurrentState);
                Assert.Equal(poolA + poolB, cup.PoolATable.Count + cup.PoolBTable.Count);
                Assert.Equal(poolA == 8 ? 8 : 5, cup.PoolATable.Count);
                Assert.Equal(fixtures, cup.Leauges.Count);
                Assert.Equal(team, Game.TeamA);
                Assert.True(cup.PoolATable.ContainsKey(Game.TeamB) || cup.PoolBTable.ContainsKey(Game.TeamB));
                Assert.Equal(5, Game.numberOfOvers);
            }
        }

        [Fact]
        public void ResultsMoveThroughTheTableAndTheKnockouts()
        {
            WorldCup cup = Begin(WorldCup.TournamentType.WorldCup, Nation.India);
            for (int i = 0; i < 10 && cup.CurrentState == WorldCup.Stage.Leauges; i++) Play(true);
            Assert.Equal(WorldCup.Stage.SemiFinals, cup.CurrentState);
            Assert.Equal(cup.PoolATable.ContainsKey(Nation.India) ? 1 : 0, cup.GetUserPositionInPool());
            Assert.Contains(Nation.India, cup.Semifinals);
            Assert.Equal(8, cup.PoolATable.ContainsKey(Nation.India) ? cup.PoolATable[Nation.India].points : cup.PoolBTable[Nation.India].points);
            Assert.All(cup.PoolATable.Values.Concat(cup.PoolBTable.Values), s => Assert.True(s.matchesPlayed >= 4));
            Assert.True(cup.IsUserInWorldCup());
            Play(false);
            Assert.Equal(WorldCup.Stage.None, cup.CurrentState);
            Assert.False(cup.IsUserInWorldCup());

            cup = Begin(WorldCup.TournamentType.IPL, Nation.MumbaiBlasters);
            for (int i = 0; i < 20 && cup.CurrentState == WorldCup.Stage.Leauges; i++) Play(true);
            Assert.Equal(WorldCup.Stage.Quarters, cup.CurrentState);
            Assert.Equal(Nation.MumbaiBlasters, cup.Quarters[0]);
            Play(true);
            Assert.Equal(WorldCup.Stage.Finals, cup.CurrentState);
            Assert.Equal(Nation.MumbaiBlasters, Game.TeamA);
            Play(true);
            Assert.Equal(WorldCup.Stage.None, cup.CurrentState);
        }

        [Fact]
        public void ATournamentContinuesAfterARestartAndACorruptSaveStartsFresh()
        {
            WorldCup cup = Begin(WorldCup.TournamentType.AsiaCup, Nation.Pakistan);
            Play(true);
            Play(false);
            Nation opponent = Game.TeamB;
            int played = cup.Results.Count;
            Game.TeamA = Nation.Team_Unknown;

            Restart();
            Assert.Equal(WorldCup.Stage.Leauges, WorldCup.Instance.CurrentState);
            Assert.Equal(Nation.Pakistan, Game.TeamA);
            Assert.Equal(opponent, Game.TeamB);
            Assert.Equal(played, WorldCup.Instance.Results.Count);
            Assert.Equal(2, WorldCup.Instance.PoolATable[Nation.Pakistan].points);

            string key = ((string[])typeof(WorldCup).GetField("TAGS", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cup))[(int)WorldCup.TournamentType.AsiaCup];
            PlayerPrefs.SetString(key, PlayerPrefs.GetString(key).Replace("#A#", "#A#x"));
            Restart();
            Assert.Equal(WorldCup.Stage.Leauges, Begin(WorldCup.TournamentType.AsiaCup, Nation.India).CurrentState);
            Assert.Equal(Nation.India, Game.TeamA);
        }

        [Fact]
        public void TheCarouselPicksTheTeamAndPlayStartsTheTournament()
        {
            StartToMenu();
            WorldCup.currentTournament = WorldCup.TournamentType.WorldCup;
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Tournaments, true);
            Host.Step();
            Input.PressMouse(0, new Vector3(900, 300));
            Host.Step();
            Input.ReleaseMouse(0, new Vector3(200, 300));
            Host.Step();
            Assert.Equal(SingleTon<DataManager>.Instance.GetAvailableTeams(true)[1], Game.TeamA);
            Assert.True(GameObject.Find("Prev").activeSelf);

            global::Play.Program.Execute("click Play");
            Assert.Equal(Game.TeamA, WorldCup.Instance.UserNation);
            Assert.Equal(WorldCup.Stage.Leauges, WorldCup.Instance.CurrentState);
            Assert.Equal(UIEnums.UIScreenID.Tournaments_MatchCenter, Object.FindObjectOfType<UIScreen>().screenID);
        }

        [Fact]
        public void SemiFinalsShowTheFixturesFlagsAndGoOnToTheMatchCentre()
        {
            StartToMenu();
            WorldCup cup = Begin(WorldCup.TournamentType.WorldCup, Nation.England);
            for (int i = 0; i < 10 && cup.CurrentState == WorldCup.Stage.Leauges; i++) Play(true);
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Tournaments_SemiFinal, true);
            Host.Step();
            Assert.Equal(cup.Leauges[0].teamA.ToString(), GameObject.Find("Flag_1").GetComponent<Image>().sprite.name);
            Assert.Equal(cup.Leauges[1].teamB.ToString(), GameObject.Find("Flag_4").GetComponent<Image>().sprite.name);

            global::Play.Program.Execute("click Next");
            Assert.Equal(UIEnums.UIScreenID.Tournaments_MatchCenter, Object.FindObjectOfType<UIScreen>().screenID);
        }

        [Fact]
        public void TheTeamBannerShowsTheChosenTeams()
        {
            Game.GameMode = GameMode.Tournament;
            Game.TeamA = Nation.NewZealand;
            Game.TeamB = Nation.KolkataRiders;
            ResourceItems flags = Make<ResourceItems>("Resources");
            flags.TeamImages_Edge = new Sprite[(int)Nation.Custom];
            flags.TeamImages_Edge[(int)Nation.NewZealand - 1] = new Sprite { name = "nz" };
            flags.TeamImages_Edge[(int)Nation.KolkataRiders - 1] = new Sprite { name = "kolkata" };
            DisplayTeams banner = Make<DisplayTeams>("Banner", b =>
            {
                b.gameObject.AddComponent<CanvasGroup>();
                foreach (string side in new[] { "TeamA", "TeamB" })
                {
                    GameObject flag = new GameObject(side, typeof(Image));
                    flag.transform.SetParent(b.transform, false);
                    new GameObject("TeamName", typeof(Text)).transform.SetParent(flag.transform, false);
                }
                b.resourceItems = flags;
            });
            Host.Step();
            Assert.Equal(1, banner.GetComponent<CanvasGroup>().alpha);
            Assert.Equal("nz", banner.transform.Find("TeamA").GetComponent<Image>().sprite.name);
            Assert.Equal("Kolkata Riders", banner.transform.Find("TeamB/TeamName").GetComponent<Text>().text);
        }
    }
}
