// Each of the game's calls through Adunion4Unity.Instance and the callback objects, over the stand-ins in stubs/, read from what they print.
using System;
using System.IO;
using pay.unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// All tests share one Adunion4Unity singleton, the Engine clock, PlayerPrefs and the stub flags.
/// The constructor therefore resets this state before each test, and the tests run one at a time.
/// </summary>
public class AdunionTests {
    private static readonly string start;
    private readonly Adunion4Unity ads = Adunion4Unity.Instance;
    private int calls;

    /// <summary>
    /// The SDK setup output appears only when Instance is first read, so it is captured once here.
    /// Later tests would see nothing.
    /// </summary>
    static AdunionTests() {
        start = Run(() => _ = Adunion4Unity.Instance);
    }

    public AdunionTests() {
        // Ten seconds of frames let any pause (5 s) or finish (2 s) ad left by an earlier test
        // fire. Running it inside Run discards that output instead of mixing it into this test.
        Run(() => Engine.Play(10));
        PlayerPrefs.SetInt("is_ad_free", 0);
        UnityPayNovAcceptable.answersPaid = false;
        // Both callbacks bump the same counter, so calls counts video and pay answers together.
        AdVedioCallBack.Instance.SetCallback(done => calls++);
        AdPayCallback.Instance.SetCallback(paid => calls++);
    }

    /// <summary>
    /// Console.Out is restored in finally even if the action throws. The output is trimmed so
    /// single-line results compare exactly, without a trailing newline.
    /// </summary>
    private static string Run(Action action) {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try {
            action();
        } finally {
            Console.SetOut(console);
        }
        return output.ToString().Trim();
    }

    // Nothing shows until a tenth of a second before the delay ends, then the ad of that type.
    private void AssertAdComesAfter(string type, float seconds) {
        Assert.DoesNotContain("full-screen", Run(() => {
            ads.ShowFullScreenAd(type);
            Engine.Play(seconds - 0.1f);
        }));
        Assert.Contains("ad SDK: full-screen ad " + type, Run(() => Engine.Play(0.1f)));
    }

    [Fact]
    public void StartSetsUpBothSdksAndTheCallbackObjects() {
        Assert.Contains("ad SDK: init android.app.Activity", start);
        Assert.Contains("pay SDK: onCreate android.app.Activity", start);
        Assert.Contains("ad SDK: handle name AdVedioCallBack", start);
        Assert.Contains("pay SDK: handle name PayCallback", start);
        Assert.Same(GameObject.Find("AdVedioCallBack"), AdVedioCallBack.Instance.gameObject);
        Assert.Same(GameObject.Find("PayCallback"), AdPayCallback.Instance.gameObject);
    }

    [Fact]
    public void BannerShowsAndCloses() {
        // The banner call prints only this one line, so the whole output is compared.
        Assert.Equal("+++ ShowFakeBanner: 2", Run(() => ads.ShowBanner(2)));
        Assert.Contains("ad SDK: close banner", Run(ads.CloseBanner));
    }

    [Fact]
    public void FullScreenAdShowsAtOnce() {
        Assert.Contains("ad SDK: full-screen ad 4", Run(() => ads.ShowFullScreenAd("4")));
    }

    [Fact]
    public void PauseAdComesFiveSecondsLater() {
        AssertAdComesAfter("11", 5);
    }

    [Fact]
    public void PauseAdIsCancelledByStopAndWaitsAgainAfterRestart() {
        // The first pause ad is stopped, so 5 seconds pass with no ad. The second request has
        // waited 3 seconds when the restart happens, and the ad must then take the full 5 seconds
        // again: 4.9 quiet seconds, then the ad in the last 0.1.
        Assert.DoesNotContain("full-screen", Run(() => {
            ads.ShowFullScreenAd("11");
            AdVedioCallBack.Instance.StopShowPauseAd();
            Engine.Play(5);
            ads.ShowFullScreenAd("11");
            Engine.Play(3);
            AdVedioCallBack.Instance.RestartShowPauseAd();
            Engine.Play(4.9f);
        }));
        Assert.Contains("ad SDK: full-screen ad 11", Run(() => Engine.Play(0.1f)));
    }

    [Fact]
    public void FinishAdComesTwoSecondsLater() {
        AssertAdComesAfter("12", 2);
    }

    [Fact]
    public void WatchedVideoCallsBack() {
        Assert.Contains("ad SDK: video 5", Run(() => ads.ShowVideoAd("5")));
        Assert.Equal(1, calls);
    }

    [Fact]
    public void OnlyTheAnswerOneCallsTheVideoCallbackOnce() {
        // Neither an empty answer nor "0" calls back. A second "1" must not call again either.
        AdVedioCallBack.Instance.handleResult("");
        AdVedioCallBack.Instance.handleResult("0");
        Assert.Equal(0, calls);
        AdVedioCallBack.Instance.handleResult("1");
        AdVedioCallBack.Instance.handleResult("1");
        Assert.Equal(1, calls);
    }

    [Fact]
    public void UnpaidOrEmptyAnswerLeavesTheAdsOn() {
        // Game id 8 charges id 6, and the stub answers "0,6,stub". The empty answer afterwards
        // must neither set the ad-free flag nor call back.
        string output = Run(() => ads.Pay(8));
        AdPayCallback.Instance.handleResult("");
        Assert.Contains("pay SDK: charge 6 pay6", output);
        Assert.Contains("+++AdPayCallback handleResult: 0,6,", output);
        Assert.Equal(0, PlayerPrefs.GetInt("is_ad_free", 0));
        Assert.Equal(0, calls);
    }

    [Fact]
    public void PayMapsTheGameIdsToChargeIds() {
        // The charge id is not the game id: 3 charges 2, while 7 stays 7.
        Assert.Contains("pay SDK: charge 2 pay2", Run(() => ads.Pay(3)));
        Assert.Contains("pay SDK: charge 7 pay7", Run(() => ads.Pay(7)));
    }

    [Fact]
    public void PaidAnswerMakesTheGameAdFree() {
        // With the stub answering "1,..." the game is marked ad-free and the pay callback runs
        // once. After that, banner and full-screen calls together print only "Ads is Free".
        UnityPayNovAcceptable.answersPaid = true;
        Run(() => ads.Pay(1));
        Assert.Equal(1, PlayerPrefs.GetInt("is_ad_free", 0));
        Assert.Equal(1, calls);
        Assert.Equal("Ads is Free", Run(() => {
            ads.ShowBanner(2);
            ads.ShowFullScreenAd("4");
        }));
    }

    [Fact]
    public void ExitAsksForTheDialog() {
        Assert.Contains("ad SDK: exit dialog Are you sure exit game?", Run(ads.ExitGame));
    }

    [Fact]
    public void MaskIsShownOnceAndHiddenOnClose() {
        // Showing twice adds one view and prints one line; closing twice removes it and prints one
        // line.
        Assert.Equal("mask view: shown, views on window: 1", Run(() => {
            ads.ShowMaskLogo();
            ads.ShowMaskLogo();
        }));
        Assert.Equal("mask view: hidden, views on window: 0", Run(() => {
            ads.CloseMaskLogo();
            ads.CloseMaskLogo();
        }));
    }

    [Fact]
    public void ToastReachesTheAdSdk() {
        Assert.Contains("ad SDK: toast hello", Run(() => ads.ShowToast("hello")));
    }

    [Fact]
    public void PricesServerTimeAndLog() {
        Assert.Equal("$2.99", ads.getPrice(9));
        Assert.Equal("", ads.getPrice(10));
        // The zone is switched and the cache cleared so the local-time conversion really changes.
        // The result must still match UTC Unix seconds, read just before, so it may lag by at most
        // one second. TZ is restored in finally for the other tests.
        string zone = Environment.GetEnvironmentVariable("TZ");
        Environment.SetEnvironmentVariable("TZ", "Asia/Shanghai");
        TimeZoneInfo.ClearCachedData();
        try {
            Assert.InRange(ads.getFakeServerTime() - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -1, 0);
        } finally {
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }
        // A null message logs a fixed word instead of failing.
        Assert.Equal("hi" + Environment.NewLine + "kongzhi", Run(() => {
            ads.logInformation("hi");
            ads.logInformation(null);
        }));
    }
}
