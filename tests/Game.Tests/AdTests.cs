/*
 * Checks which ad network adapters actually show ads by watching Unity log messages shaped like
 * "[Network] ... shown" or "... hidden", while the tests drive the AdManager singleton through its
 * public calls. Each test starts from a cleared singleton, so Init or the splash in StartToMenu
 * builds fresh adapters. Tests make networks fail through the static Failing flags, or go offline
 * through an environment variable, and Dispose restores both. Some tests click through the "Ads"
 * test scene with Play.Program commands, so the same log filter covers both the manager and that
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PluginManager;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The ads as the splash starts them (the shipped ad configuration and ad IDs).</summary>
    public class AdTests : GameTest
    {
        /// <summary>
        /// Captured log lines in arrival order; tests clear the list after StartToMenu so only the
        /// ads caused by the action under test are compared.
        /// </summary>
        readonly List<string> shown = new List<string>();
        /// <summary>
        /// The delegate is kept so Dispose can remove the same instance; a new lambda would not
        /// match, and the handler would stay attached after the test.
        /// </summary>
        readonly Application.LogCallback onLog;

        public AdTests()
        {
            // Sets AdManager's private static "instance" to null so AdManager.Instance builds a
            // new manager here instead of reusing one from an earlier test; if the field is
            // renamed, GetField returns null and the constructor throws.
            typeof(AdManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Only messages starting with "[" and containing " shown" or " hidden" are kept, e.g.
            // "[InMobi] banner shown: inmobi-banner"; all other log output is ignored.
            onLog = (text, stack, type) => { if (text.StartsWith("[") && (text.Contains(" shown") || text.Contains(" hidden"))) shown.Add(text); };
            Application.logMessageReceived += onLog;
        }

        public override void Dispose()
        {
            Application.logMessageReceived -= onLog;
            // The Failing flags and the variable are static process state, so without this reset a
            // failing network or offline state would carry into later tests; setting the variable
            // to null removes it.
            IronSource.Failing = false;
            Mobvista.Failing = false;
            Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", null);
            base.Dispose();
        }

        [Fact]
        public void InitBuildsOneAdapterPerNamedNetworkInListedOrderAndSkipsUnknownNames()
        {
            // "facebookads" is listed for both ad kinds but only one NormetixFbAds component may
            // exist, so adapters are per network and shared across lists; "nosuch" must produce an
            // error naming it and be skipped.
            AdManager.Instance.Init("{\"Interstitial\":[\"facebookads\",\"nosuch\",\"inmobi\"],\"VideoAds\":[\"facebookads\"]}");
            Assert.Single(UnityEngine.Object.FindObjectsOfType<NormetixFbAds>());
            Assert.Contains(errors, e => e.Contains("nosuch"));

            AdManager.Instance.ShowInterstitial();
            // The first listed network shows the interstitial, and the adapter built for
            // "facebookads" logs under the AudienceNetwork tag.
            Assert.Equal(new[] { "[AudienceNetwork] interstitial shown: facebook-interstitial" }, shown);
        }

        [Fact]
        public void InterstitialShowsTheFirstReadyNetworkAndReportsTheClose()
        {
            // With the splash's configuration, IronSource is the first ready interstitial network,
            // as the next assertion expects.
            StartToMenu();
            shown.Clear();
            int closed = 0;
            AdManager.Instance.OnInterstitialClosed += () => closed++;

            Assert.True(AdManager.Instance.IsInterstitialAvailable());
            AdManager.Instance.ShowInterstitial();
            Assert.Equal(new[] { "[IronSource] interstitial shown" }, shown);
            Assert.Equal(1, closed);

            // The next interstitial, requested again after the close, reports its close once.
            Host.Run(0.2f);
            AdManager.Instance.ShowInterstitial();
            // Two, not three: the first show's close is not reported again when the second
            // interstitial closes.
            Assert.Equal(2, closed);
        }

        [Fact]
        public void WhenTheFirstNetworkFailsTheNextReadyOneShows()
        {
            // Set before the splash, so IronSource is already failing when ads are first loaded;
            // the interstitial then falls through to InMobi and the video to Mobvista.
            IronSource.Failing = true;
            StartToMenu();
            shown.Clear();
            // Nullable so that True later proves the event fired with true, and not only that
            // nothing went wrong.
            bool? rewarded = null;
            AdManager.Instance.OnVideoComplete += r => rewarded = r;
            int closed = 0;
            AdManager.Instance.OnInterstitialClosed += () => closed++;

            AdManager.Instance.ShowInterstitial();
            Assert.True(AdManager.Instance.IsVideoAdAvailable());
            AdManager.Instance.ShowVideoAd();
            Assert.Equal(new[] { "[InMobi] interstitial shown: inmobi-interstitial", "[Mobvista] rewarded video shown: mobvista-reward-unit" }, shown);
            Assert.Equal(1, closed);
            Assert.True(rewarded);
        }

        [Fact]
        public void RewardedVideoReportsTheRewardOnceAndFalseWhenTheShowFails()
        {
            StartToMenu();
            shown.Clear();
            List<bool> results = new List<bool>();
            AdManager.Instance.OnVideoComplete += results.Add;
            AdManager.Instance.ShowVideoAd();
            Assert.Equal(new[] { true }, results);
            // The manager clears OnVideoComplete after reporting, so one subscription gets exactly
            // one result and the test must subscribe again before the next show.
            Assert.Null(AdManager.Instance.OnVideoComplete);

            // Now the show fails, and the fresh subscriber still gets an answer: false.
            IronSource.Failing = true;
            AdManager.Instance.OnVideoComplete += results.Add;
            AdManager.Instance.ShowVideoAd();
            Assert.Equal(new[] { true, false }, results);
        }

        [Fact]
        public void NoVideoIsOfferedWhileOffline()
        {
            StartToMenu();
            shown.Clear();
            Assert.True(AdManager.Instance.IsVideoAdAvailable());
            // "0" marks the internet unreachable; the manager that offered a video one line
            // earlier now refuses, so availability is judged at call time.
            Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", "0");
            Assert.False(AdManager.Instance.IsVideoAdAvailable());
        }

        [Fact]
        public void StopShowingAdsStopsEveryAd()
        {
            StartToMenu();
            shown.Clear();
            // With this flag set, both availability checks are false and none of the three show
            // calls writes a line.
            AdManager.Instance.StopShowingAds = true;
            Assert.False(AdManager.Instance.IsInterstitialAvailable());
            Assert.False(AdManager.Instance.IsVideoAdAvailable());
            AdManager.Instance.ShowBanner();
            AdManager.Instance.ShowInterstitial();
            AdManager.Instance.ShowVideoAd();
            Assert.Empty(shown);
        }

        [Fact]
        public void BannersShowAndHide()
        {
            StartToMenu();
            shown.Clear();
            AdManager.Instance.ShowBanner();
            AdManager.Instance.HideBanner();
            // Showing again after a hide logs a second "shown", so a banner can be brought back
            // after it is hidden.
            AdManager.Instance.ShowBanner();
            Assert.Equal(new[] { "[InMobi] banner shown: inmobi-banner", "[InMobi] banner hidden: inmobi-banner", "[InMobi] banner shown: inmobi-banner" }, shown);
        }

        [Fact]
        public void MobvistaKeepsItsVideoAndInterstitialUnitsApart()
        {
            // Failing is true only while Init runs, so the first loads of both Mobvista units fail
            // and later reloads succeed.
            Mobvista.Failing = true;
            AdManager.Instance.Init("{\"Interstitial\":[\"mobvista\"],\"VideoAds\":[\"mobvista\"]}");
            Mobvista.Failing = false;
            int closed = 0;
            List<bool> results = new List<bool>();
            AdManager.Instance.OnInterstitialClosed += () => closed++;
            // The result is ignored; the call is made for its side effect before the interstitial
            // is checked.
            AdManager.Instance.IsVideoAdAvailable();
            // The video loads again; the interstitial, whose load failed, is still not ready.
            Assert.False(AdManager.Instance.IsInterstitialAvailable());
            AdManager.Instance.OnVideoComplete += results.Add;
            AdManager.Instance.ShowVideoAd();
            // Showing the video must not count as an interstitial close.
            Assert.Equal(0, closed);
            AdManager.Instance.OnVideoComplete += results.Add;
            AdManager.Instance.ShowInterstitial();
            // The interstitial uses its own unit, mobvista-video-interstitial-unit, so the video
            // and interstitial loads do not share one unit.
            Assert.Equal(new[] { "[Mobvista] rewarded video shown: mobvista-reward-unit", "[Mobvista] rewarded video shown: mobvista-video-interstitial-unit" }, shown);
            Assert.Equal(1, closed);
            // Only one true: the interstitial's show reports its close but nothing to the
            // OnVideoComplete subscriber added at 150.
            Assert.Equal(new[] { true }, results);
        }

        [Fact]
        public void TheTestScreenActsOnTheNetworkItsToggleSelects()
        {
            StartToMenu();
            shown.Clear();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Ads");
            // Clicked before any network is chosen, so it must log nothing; the expected list
            // starts only with IronSource lines.
            Play.Program.Execute("click ShowBanner");
            Play.Program.Execute("click IronSource");
            foreach (string button in new[] { "RequestBanner", "ShowBanner", "HideBanner", "RequestInterstitial", "ShowInterstitial", "ShowVideo" })
            {
                Play.Program.Execute("click " + button);
            }
            // Request clicks add no lines, and IronSource's lines carry no unit name.
            Assert.Equal(new[] { "[IronSource] banner shown", "[IronSource] banner hidden", "[IronSource] interstitial shown", "[IronSource] rewarded video shown" }, shown);
        }

        [Fact]
        public void TheTestScreenSelectsZedoShowsInMobiVideosAgainAndTakesAFailedShowWithoutAnError()
        {
            StartToMenu();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Ads");
            shown.Clear();
            // InMobi's video is requested and shown twice; Zedo is then chosen and its request and
            // show add no lines; the final click returns to IronSource.
            foreach (string button in new[] { "InMobi", "RequestVideo", "ShowVideo", "RequestVideo", "ShowVideo", "IronSource", "Zedo", "RequestVideo", "ShowVideo", "IronSource" })
            {
                Play.Program.Execute("click " + button);
            }
            Assert.Equal(new[] { "[InMobi] rewarded video shown: inmobi-rewarded-video", "[InMobi] rewarded video shown: inmobi-rewarded-video" }, shown);

            // The network drops after IronSource's video has loaded.
            IronSource.Failing = true;
            Play.Program.Execute("click ShowVideo");
            // The show fails, but the error list stays empty, so the screen handles the failure
            // without logging an error.
            Assert.Empty(errors);
        }

        [Fact]
        public void TheTestScreenClosesEachInMobiAndFacebookAdWithoutAnError()
        {
            StartToMenu();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Ads");
            shown.Clear();
            foreach (string network in new[] { "InMobi", "FacebookAds" })
            {
                // Each network's toggle is clicked first and again last; four lines means one
                // interstitial and one video for each of the two networks.
                foreach (string button in new[] { network, "RequestInterstitial", "ShowInterstitial", "RequestVideo", "ShowVideo", network })
                {
                    Play.Program.Execute("click " + button);
                }
            }
            Assert.Equal(4, shown.Count);
            Assert.Empty(errors);
        }

        [Fact]
        public void TheRewardedInterstitialShowsTheVideoAndReportsItWatched()
        {
            StartToMenu();
            shown.Clear();
            bool? watched = null;
            // The rewarded interstitial is served as an IronSource rewarded video and its callback
            // gets true.
            PrivadorIntertitial.GetInstance().Show_InterstitialRewardVideoAd(w => watched = w);
            Assert.Equal(new[] { "[IronSource] rewarded video shown" }, shown);
            Assert.True(watched);
        }

        [Fact]
        public void RemoveAdsStopsTheAdsWhenGrantedAndAtTheNextStart()
        {
            // Purchases answer as paid only inside the try; finally resets it so a failed
            // assertion cannot leave later tests with paid purchases.
            UnityEngine.Purchasing.UnityPurchasing.AnswerPaid = true;
            try
            {
                StartToMenu();
                // The splash showed a banner, so the purchase has one to hide, and its hide must
                // be the last line logged.
                Assert.Contains(shown, s => s.Contains("banner shown"));
                foreach (string command in new[] { "click Store", "click COINS", "click RemoveAds" })
                    Play.Program.Execute(command);
                Assert.Contains("banner hidden", shown.Last());
            }
            finally
            {
                UnityEngine.Purchasing.UnityPurchasing.AnswerPaid = false;
            }
            shown.Clear();
            Play.Program.Execute("key Escape");
            // Opening and closing Options four times gives the menu chances to show ads; shown
            // must stay empty.
            for (int i = 0; i < 4; i++)
            {
                Play.Program.Execute("click Options");
                Play.Program.Execute("key Escape");
            }
            Assert.Empty(shown);

            // A second start in the same test: the purchase must hold across it, with no
            // interstitial, a hidden banner and DisplayAds false.
            Host.Reset();
            ResetChecks();
            StartToMenu();
            Assert.DoesNotContain(shown, s => s.Contains("interstitial"));
            Assert.Contains("banner hidden", shown.Last());
            Assert.False(Privador.GameManager.Instance.DisplayAds);
        }
    }
}
