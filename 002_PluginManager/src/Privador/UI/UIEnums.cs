/*
 * Declares three enums nested in one class: popup kinds, difficulty tiers and identifiers for UI
 * screens. Each enum uses implicit values that start at 0 and rise by one in declaration order.
 */
using UnityEngine;

namespace Privador.UI
{
    /// <summary>
    /// Has no fields or methods. It only scopes the enums, so they are written as
    /// UIEnums.UIScreenID and so on.
    /// </summary>
    public class UIEnums
    {
        public enum UIPopupType
        {
            Info,
            Prompt,
            Timed,
            Static
        }

        /// <summary>
        /// Easy is 0, Normal 1 and Legend 2, so ordering by numeric value follows this declaration
        /// order.
        /// </summary>
        public enum DifficultyLevel
        {
            Easy,
            Normal,
            Legend
        }

        /// <summary>
        /// Each value is its position: NONE is 0, TapToPlay 1, loginScreen 2, MainMenu 3. Inserting
        /// or removing a member shifts every later value and changes the meaning of any value
        /// already stored as an int, such as an enum field that Unity has serialized.
        /// </summary>
        public enum UIScreenID
        {
            /// <summary>
            /// NONE is 0, the default of an unassigned UIScreenID field.
            /// </summary>
            NONE,
            TapToPlay,
            loginScreen,
            MainMenu,
            Challenges,
            EX_Challenge,
            Exibition,
            EX_Exibition,
            PlayerProfile,
            Multiplayer,
            Practice,
            Tournaments,
            Donot_Usethis,
            CustomTeam,
            PointTable,
            Tournaments_MatchCenter,
            Tournaments_MatchesInfoCenter,
            Tournament_MatchComplete,
            Tournament_KnockOut,
            Store,
            Ex_Store,
            Achievements,
            Options,
            LevelSelection,
            Credits,
            HUD,
            PauseMenu,
            GameOver,
            Settings,
            Toss,
            ScoreCard,
            BowlerSelection,
            Tutorial,
            SessionOver,
            Initial,
            ChallengeInfo,
            ChallengeBatsmanInfo,
            ChallengeBowlerInfo,
            ChallengeComplete,
            TimeFrame,
            Tournaments_SemiFinal,
            Tournaments_WorldCupWin,
            ClaimRewards,
            TimerMode,
            QuickPlay,
            StoryComicPanel,
            TestMatchModeUI,
            KeeperHUD,
            StoreCoinsScreen,
            GPGSScreen,
            ReviveUIScreen,
            ContestMenu,
            ContestHighScores,
            PostScreenShot,
            DailyChallengeScreen,
            RewardsScreen,
            BeachExhibition,
            LeaguesScreen,
            OnlinePlayersScreen,
            BatsmenIntro,
            TournamentOverScreen,
            MultiplayerScreen_MainMenu,
            DailyRewards,
            MultiplayerExit,
            MailBoxScreen,
            LiveChallenges,
            ChallengeFriends,
            IPLContest,
            IPLContestTermsAndInfo,
            IPLLiveChallenge,
            GiftScreen,
            ChallengeFriendGameOver,
            TaskEndScreen,
            LastWeeksWinnerScreen,
            Dominator,
            DominatorChallenge,
            HitSixerChallengeScreen,
            ChallengeFriendScreen,
            SuperSixesScreen
        }
    }
}
