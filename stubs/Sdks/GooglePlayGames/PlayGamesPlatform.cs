// Stand-in for Google Play Games Services (PlayGamesPlatform): signs in a local player when asked
// (GPGS_SIGN_IN=0 makes it refuse; GPGS_PLAYER="id,name" names the player), keeps achievements
// and scores in memory for the signed-in player, opens its UIs only when signed in, and stands in
// for video capture (GPGS_VIDEO_CAPTURE=0: the device cannot record).
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Video;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform _instance;
        static PlayGamesPlatform() { Host.Resetting += () => _instance = null; }
        public static PlayGamesPlatform Instance => _instance ?? (_instance = new PlayGamesPlatform());

        string playerId, playerName;
        /// <summary>Achievement progress in percent and incremental steps, and the best score per leaderboard.</summary>
        public readonly Dictionary<string, double> achievementProgress = new Dictionary<string, double>();
        public readonly Dictionary<string, int> achievementSteps = new Dictionary<string, int>();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        /// <summary>The Play Games screen open over the game ("achievements", "leaderboards"), or null.</summary>
        public string openUI;
        public VideoClient Video { get; } = new VideoClient();

        public void Authenticate(Action<bool> callback, bool silent)
        {
            if (Environment.GetEnvironmentVariable("GPGS_SIGN_IN") != "0")
            {
                string[] player = (Environment.GetEnvironmentVariable("GPGS_PLAYER") ?? "g" + BitConverter.ToUInt32(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier)), 0) + ",Player").Split(',');
                playerId = player[0];
                playerName = player.Length > 1 ? player[1] : player[0];
            }
            callback(IsAuthenticated());
        }

        public void SignOut() { playerId = null; playerName = null; openUI = null; }
        public bool IsAuthenticated() => playerId != null;
        public string GetUserId() => playerId ?? "0";
        public string GetUserDisplayName() => playerName ?? "";
        public string GetUserEmail() => playerId == null ? null : playerId + "@players.local";
        public string GetUserImageUrl() => playerId == null ? null : "http://gameserver/avatars/" + playerId + ".png";
        public IUserProfile[] GetFriends() => new IUserProfile[0];

        public void ShowAchievementsUI() { if (IsAuthenticated()) openUI = "achievements"; }
        public void ShowLeaderboardUI() { if (IsAuthenticated()) openUI = "leaderboards"; }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (IsAuthenticated())
            {
                achievementProgress.TryGetValue(achievementId, out double old);
                achievementProgress[achievementId] = Math.Max(old, progress);
            }
            callback?.Invoke(IsAuthenticated());
        }

        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            if (IsAuthenticated())
            {
                achievementSteps.TryGetValue(achievementId, out int old);
                achievementSteps[achievementId] = old + steps;
            }
            callback?.Invoke(IsAuthenticated());
        }

        public void ReportScore(long score, string leaderboardId, Action<bool> callback)
        {
            if (IsAuthenticated() && (!scores.TryGetValue(leaderboardId, out long best) || score > best))
            {
                scores[leaderboardId] = score;
            }
            callback?.Invoke(IsAuthenticated());
        }
    }

    /// <summary>Video capture: the overlay records until the player closes it (Dismiss).</summary>
    public class VideoClient
    {
        CaptureOverlayStateListener listener;
        public bool overlayOpen;

        static bool Supported => Environment.GetEnvironmentVariable("GPGS_VIDEO_CAPTURE") != "0";
        static ResponseStatus Status => PlayGamesPlatform.Instance.IsAuthenticated() ? ResponseStatus.Success : ResponseStatus.NotAuthorized;

        public void GetCaptureCapabilities(Action<ResponseStatus, VideoCapabilities> callback) =>
            callback(Status, new VideoCapabilities(Supported));
        public bool IsCaptureSupported() => Supported;
        public void IsCaptureAvailable(VideoCaptureMode mode, Action<ResponseStatus, bool> callback) =>
            callback(Status, Supported && !overlayOpen);

        /// <summary>Opens the overlay; the player starts recording at once.</summary>
        public void ShowCaptureOverlay()
        {
            overlayOpen = true;
            listener?.OnCaptureOverlayStateChanged(VideoCaptureOverlayState.Shown);
            listener?.OnCaptureOverlayStateChanged(VideoCaptureOverlayState.Started);
        }

        /// <summary>The player stops recording and closes the overlay.</summary>
        public void Dismiss()
        {
            if (!overlayOpen) return;
            overlayOpen = false;
            listener?.OnCaptureOverlayStateChanged(VideoCaptureOverlayState.Stopped);
            listener?.OnCaptureOverlayStateChanged(VideoCaptureOverlayState.Dismissed);
        }

        public void RegisterCaptureOverlayStateChangedListener(CaptureOverlayStateListener l) => listener = l;
        public void UnregisterCaptureOverlayStateChangedListener() => listener = null;
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus { Success = 1, SuccessWithStale = 2, NotAuthorized = -3, InternalError = -2 }

    public static class CommonTypesUtil
    {
        public static bool StatusIsSuccess(ResponseStatus status) => status > 0;
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    // The game imports this namespace and uses none of it; a namespace needs one type to exist.
    public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Video
{
    public enum VideoCaptureMode { File, Stream }
    public enum VideoQualityLevel { SD, HD, XHD, FullHD }
    public enum VideoCaptureOverlayState { Unknown, Shown, Started, Stopped, Dismissed }

    public interface CaptureOverlayStateListener
    {
        void OnCaptureOverlayStateChanged(VideoCaptureOverlayState overlayState);
    }

    /// <summary>What the device can record: all of it, or nothing.</summary>
    public class VideoCapabilities
    {
        readonly bool all;
        public VideoCapabilities(bool all) { this.all = all; }
        public bool IsCameraSupported => all;
        public bool IsMicSupported => all;
        public bool IsWriteStorageSupported => all;
        public bool SupportsCaptureMode(VideoCaptureMode mode) => all;
        public bool SupportsQualityLevel(VideoQualityLevel level) => all;
    }
}
