/*
 * Tests the ad wrapper CSJSDK through its static load, show and dispose calls. Results are read
 * from the inherited _log, from the CSJSDK slot fields, and from whether NativeAdManager still
 * lists an express ad's handle as live. The constructor resets every public static of CSJSDK so
 * that slots filled by one test start empty in the next. Reward and full-screen tests expect a
 * load to show the ad once and to fire the end callback during the load. Express tests expect each
 * load to replace only its own slot, and native tests read the calls recorded on the
 * AndroidJavaObject stub.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ByteDance.Union;
using RENNOTIA;
using UnityEngine;
using Xunit;

public class AdSdkTests : TestBase
{
    public AdSdkTests()
    {
        // CSJSDK 的静态字段跨测试保留
        foreach (FieldInfo f in typeof(CSJSDK).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            // Value-type fields are set to their default through Activator.CreateInstance (0,
            // false or an empty struct) and reference fields to null, so flags, type and every ad
            // slot start as if nothing was loaded.
            f.SetValue(null, f.FieldType.IsValueType ? System.Activator.CreateInstance(f.FieldType) : null);
        }
    }

    /// <summary>
    /// True while the manager's Live map still holds the ad's handle; an ad that was disposed,
    /// replaced or disliked is expected to be gone from it.
    /// </summary>
    static bool Live(ExpressAd ad) { return NativeAdManager.Instance().Live.ContainsKey(ad.handle); }

    [Fact]
    public void RewardVideoLoadsShowsAndEndsOnLoad()
    {
        // Showing before any load only logs the load-first prompt, once for each call, and shows
        // nothing.
        CSJSDK.ShowExpressRewardAd();
        CSJSDK.ShowRewardAd();
        Assert.Equal(new[] { "请先加载广告", "请先加载广告" }, _log);

        int ends = 0;
        // The callback both counts and logs "end", so its position in _log can be compared with
        // the show entry.
        CSJSDK.LoadExpressRewardAd("r1", "r1", 720, 1280, "金币", 5, "u", 0, "x", () => { ends++; _log.Add("end"); });
        Assert.Equal(1, ends);
        // 加载时显示一次, 缓存完成后不再显示
        Assert.Equal(1, _log.Count(l => l == "rewardVideoAd show"));
        // 回调在加载时, 先于显示
        Assert.True(_log.IndexOf("end") < _log.IndexOf("rewardVideoAd show"));
        // The verify entry carries the amount and name passed to the load (5 and the given name),
        // so they reach the reward callback unchanged.
        Assert.Contains("verify:True amount:5 name:金币", _log);
        Assert.Contains("rewardVideoAd close", _log);

        // A banner is loaded first so that the plain reward load below can be seen to dispose it:
        // afterwards its handle is no longer live and the banner slot is null.
        CSJSDK.LoadExpressBannerAd("b", "b", 720, 1280, 720, 120, 1, 0);
        ExpressAd banner = CSJSDK.mExpressBannerAd;
        _log.Clear();
        CSJSDK.LoadRewardAd("r2", "r2", 720, 1280, "钻石", 2, "u", 1);
        Assert.Equal(1, _log.Count(l => l == "rewardVideoAd show"));
        Assert.Contains("verify:True amount:2 name:钻石", _log);
        Assert.False(Live(banner));
        Assert.Null(CSJSDK.mExpressBannerAd);
    }

    [Fact]
    public void RewardSlotWithoutCodeIdErrorsAndEnds()
    {
        int ends = 0;
        // A null code id takes the reward error path: the end callback still runs exactly once, no
        // reward ad is kept, and the error listener's message is logged.
        CSJSDK.LoadExpressRewardAd(null, null, 720, 1280, "金币", 1, "u", 0, "x", () => ends++);
        Assert.Equal(1, ends);
        Assert.Null(CSJSDK.rewardAd);
        Assert.Contains(_log, l => l.StartsWith("OnRewardError: "));
    }

    [Fact]
    public void FullScreenVideoIsShownOnce()
    {
        int ends = 0;
        // The express full-screen load shows the ad and then clears fullScreenVideoAd, so a later
        // explicit show only logs the load-first prompt.
        CSJSDK.LoadExpressFullScreenVideoAd("f", "f", 720, 1280, 0, () => ends++);
        Assert.Equal(1, ends);
        Assert.Contains("fullScreenVideoAd show", _log);
        Assert.Null(CSJSDK.fullScreenVideoAd);
        _log.Clear();
        CSJSDK.ShowExpressFullScreenVideoAd();
        Assert.Equal(new[] { "请先加载广告" }, _log);

        _log.Clear();
        CSJSDK.LoadFullScreenVideoAd("f", "f", 720, 1280, 1);
        // The plain load logs load, show and close in that order and nothing else, and again
        // leaves nothing to show afterwards.
        Assert.Equal(new[] { "OnFullScreenAdLoad", "fullScreenVideoAd show", "fullScreenVideoAd close" }, _log);
        CSJSDK.ShowFullScreenVideoAd();
        Assert.Equal("请先加载广告", _log.Last());
    }

    [Fact]
    public void ExpressAdsRouteByTypeShowAndDispose()
    {
        int ends = 0;
        // A feed load with count 2 still fills one slot and makes one end call; its show log
        // reports type 0.
        CSJSDK.LoadExpressFeedAd("fd", "fd", 720, 1280, 720, 400, 2, 0, () => ends++);
        ExpressAd feed = CSJSDK.mExpressFeedad;
        Assert.NotNull(feed);
        Assert.Equal(1, ends);
        Assert.Contains("express OnAdShow,type:0", _log);

        CSJSDK.LoadExpressBannerAd("b", "b", 720, 1280, 720, 120, 1, 0, () => ends++);
        ExpressAd banner = CSJSDK.mExpressBannerAd;
        Assert.Equal(2, ends);
        // HasBannerAd and HasInterstitialAd are each expected to reflect only their own slot.
        Assert.True(CSJSDK.HasBannerAd);
        Assert.False(CSJSDK.HasInterstitialAd);

        CSJSDK.LoadExpressInterstitialAd("i", "i", 720, 1280, 720, 400, 1, 0, () => ends++);
        ExpressAd inter = CSJSDK.mExpressInterstitialAd;
        Assert.Equal(3, ends);
        // The interstitial load leaves CSJSDK.type at 2, which is the value the concurrency test
        // below relies on.
        Assert.Equal(2, CSJSDK.type);
        Assert.True(CSJSDK.HasInterstitialAd);
        // 插屏与横幅各自只释放自己
        Assert.Same(feed, CSJSDK.mExpressFeedad);
        Assert.Same(banner, CSJSDK.mExpressBannerAd);

        // Loading a banner again disposes only the previous banner; the feed and the interstitial
        // stay live.
        CSJSDK.LoadExpressBannerAd("b", "b", 720, 1280, 720, 120, 1, 0);
        Assert.False(Live(banner));
        Assert.True(Live(feed) && Live(inter));
        CSJSDK.DisposeInterstitialAd();
        Assert.False(Live(inter));
        Assert.False(CSJSDK.HasInterstitialAd);
        banner = CSJSDK.mExpressBannerAd;
        CSJSDK.DisposeBannerAd();
        Assert.False(Live(banner) || CSJSDK.HasBannerAd);
        // DisposeAds releases the feed, the only ad still loaded at this point, and nulls its
        // slot.
        CSJSDK.DisposeAds();
        Assert.False(Live(feed));
        Assert.Null(CSJSDK.mExpressFeedad);

        // 信息流加载先释放全部
        CSJSDK.LoadExpressInterstitialAd("i", "i", 720, 1280, 720, 400, 1, 0);
        inter = CSJSDK.mExpressInterstitialAd;
        CSJSDK.LoadExpressFeedAd("fd", "fd", 720, 1280, 720, 400, 1, 0);
        Assert.False(Live(inter));
    }

    [Fact]
    public void ExpressLoadKeepsItsSlotWhenInterstitialStartsMeanwhile()
    {
        // 横幅请求发出前 (设备上结果异步才到) 开始插屏加载, 它把 type 设为 2
        Application.LogCallback startInter = null;
        // When the banner load logs "ExpressAdListener", its listener exists but its result has
        // not arrived yet. The handler first unsubscribes itself, so that the nested load cannot
        // trigger it again, and then starts an interstitial load.
        startInter = (text, stack, t) =>
        {
            if (text != "ExpressAdListener") return;
            Application.logMessageReceived -= startInter;
            CSJSDK.LoadExpressInterstitialAd("i", "i", 720, 1280, 720, 400, 1, 0);
        };
        Application.logMessageReceived += startInter;
        CSJSDK.LoadExpressBannerAd("b", "b", 720, 1280, 720, 120, 1, 0);
        // Unsubscribed again in case that text was never logged, so the handler cannot leak into
        // later tests.
        Application.logMessageReceived -= startInter;
        // Both slots filled with different ads shows that the banner's listener kept its own slot
        // instead of following the type that the interstitial load changed.
        Assert.True(CSJSDK.HasBannerAd && CSJSDK.HasInterstitialAd);
        Assert.NotSame(CSJSDK.mExpressBannerAd, CSJSDK.mExpressInterstitialAd);
    }

    [Fact]
    public void ExpressErrorOrEmptyLoadEndsAsCommented()
    {
        int ends = 0;
        // An empty code id goes through the express error path: one end call and one error log
        // entry.
        CSJSDK.LoadExpressBannerAd("", "", 720, 1280, 720, 120, 1, 0, () => ends++);
        Assert.Equal(1, ends);
        Assert.Contains(_log, l => l.StartsWith("onExpressAdError: "));
        // A feed load with count 0 yields no ad: the slot stays null and the counter stays at 1,
        // so no end callback fires for the empty result.
        CSJSDK.LoadExpressFeedAd("fd", "fd", 720, 1280, 720, 400, 0, 0, () => ends++);
        Assert.Equal(1, ends);
        Assert.Null(CSJSDK.mExpressFeedad);
    }

    [Fact]
    public void DislikeRemovesFeedAndBanner()
    {
        CSJSDK.LoadExpressFeedAd("fd", "fd", 720, 1280, 720, 400, 1, 0);
        ExpressAd feed = CSJSDK.mExpressFeedad;
        // Disliking through the manager with the feed's handle clears the feed slot and drops the
        // handle from Live; the same happens below for the banner.
        NativeAdManager.Instance().Dislike(feed.handle, 0, "不感兴趣");
        Assert.Null(CSJSDK.mExpressFeedad);
        Assert.False(Live(feed));

        CSJSDK.LoadExpressBannerAd("b", "b", 720, 1280, 720, 120, 1, 0);
        ExpressAd banner = CSJSDK.mExpressBannerAd;
        NativeAdManager.Instance().Dislike(banner.handle, 1, "重复");
        Assert.False(CSJSDK.HasBannerAd);
        Assert.False(Live(banner));
    }

    [Fact]
    public void NativeLoadsFillOwnSlotAndShowThroughBridge()
    {
        // The native banner load fills only the banner slot, so showing an interstitial right
        // after finds nothing and logs the prompt.
        CSJSDK.LoadNativeNannerAd("nb", "nb", 600, 300, 2);
        Assert.True(CSJSDK.HasBannerAd && !CSJSDK.HasInterstitialAd);
        CSJSDK.ShowNativeNannerAd();
        CSJSDK.ShowNativeIntersititialAd();
        Assert.Equal("请先加载广告", _log.Last());

        // 插屏加载只填插屏
        CSJSDK.LoadNativeIntersititialAd("ni", "ni", 600, 300, 1);
        Assert.True(CSJSDK.HasInterstitialAd && !CSJSDK.HasBannerAd);
        CSJSDK.ShowNativeIntersititialAd();
        // Only bridge calls whose method starts with "show" are kept. Expected are exactly the
        // banner show and then the interstitial show, each passed the current activity and a
        // NativeAd, and the two NativeAd arguments must be different objects.
        var shows = AndroidJavaObject.Calls.Where(c => c.Method.StartsWith("show")).ToList();
        Assert.Equal(new[] { "showNativeBannerAd", "showNativeIntersititialAd" }, shows.Select(c => c.Method));
        Assert.Same(com.unity3d.player.UnityPlayer.currentActivity, shows[0].Args[0]);
        Assert.Same(com.unity3d.player.UnityPlayer.currentActivity, shows[1].Args[0]);
        Assert.IsType<NativeAd>(shows[0].Args[1]);
        Assert.NotSame(shows[0].Args[1], shows[1].Args[1]);
    }

    [Fact]
    public void NativeEmptyOrErrorLoadSetsNothing()
    {
        // A count of 0 and a null code id both leave both native slots empty; only the null id
        // logs a native error, and no show call ever reaches the bridge.
        CSJSDK.LoadNativeIntersititialAd("ni", "ni", 600, 300, 0);
        CSJSDK.LoadNativeNannerAd(null, null, 600, 300, 1);
        Assert.False(CSJSDK.HasBannerAd || CSJSDK.HasInterstitialAd);
        Assert.Contains(_log, l => l.StartsWith("OnNativeAdError: "));
        CSJSDK.ShowNativeNannerAd();
        Assert.Equal("请先加载广告", _log.Last());
        Assert.DoesNotContain(AndroidJavaObject.Calls, c => c.Method.StartsWith("show"));
    }
}
