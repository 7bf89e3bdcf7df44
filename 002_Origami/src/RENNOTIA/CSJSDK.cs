/*
 * Wraps a mobile ad SDK for a Unity game. Every piece of state is static, so any script can call
 * it without an instance. Each Load method releases older ads, builds an AdSlot from the Android
 * slot id and the sizes given, and hands the request to the shared AdNative with a listener
 * object. On load, each listener stores the ad in a static field and shows it at once, so a Load
 * call in practice also displays the ad. Express feed, banner and interstitial ads share one
 * listener type, which reads the static type field when it is created. That field must therefore
 * be set before each request. Dispose methods clear the stored ads and ask the native manager to
 * destroy express ads by their handle.
 */
using System;
using System.Collections.Generic;
using ByteDance.Union;
using UnityEngine;

namespace RENNOTIA
{
    /// <summary>
    /// The MonoBehaviour instance holds nothing. All ads, the activity and the native manager live
    /// in static fields shared by every caller.
    /// </summary>
    public sealed class CSJSDK : MonoBehaviour
    {
        [SerializeField]
        public static int type;
        /// <summary>
        /// Backing field for the AdNative property, which creates it on first read.
        /// </summary>
        public static AdNative adNative;
        /// <summary>
        /// Set by a reward listener when a video loads and cleared by the Show methods. A non-null
        /// value means the video is loaded and not yet shown.
        /// </summary>
        public static RewardVideoAd rewardAd;
        /// <summary>
        /// Set by a full-screen listener when a video loads and cleared again once shown.
        /// </summary>
        public static FullScreenVideoAd fullScreenVideoAd;
        public static NativeAd bannerAd;
        public static NativeAd intersititialAd;
        /// <summary>
        /// Element 0 of the Java list returned for a native banner request, passed back to Java to
        /// be shown.
        /// </summary>
        public static AndroidJavaObject mBannerAd;
        /// <summary>
        /// Element 0 of the Java list returned for a native interaction request.
        /// </summary>
        public static AndroidJavaObject mIntersititialAd;
        /// <summary>
        /// The current Unity activity, cached by GetActivity or by GetNativeAdManager the first
        /// time either needs it.
        /// </summary>
        public static AndroidJavaObject activity = null;
        /// <summary>
        /// Java-side manager returned by GetNativeAdManager and cached so the static lookup runs
        /// once.
        /// </summary>
        public static AndroidJavaObject mNativeAdManager;
        public static NativeAdManager NManager;
        /// <summary>
        /// First express feed ad of the last feed load. Its handle is used both to show and to
        /// destroy it.
        /// </summary>
        public static ExpressAd mExpressFeedad;
        /// <summary>
        /// First express banner ad of the last banner load.
        /// </summary>
        public static ExpressAd mExpressBannerAd;
        /// <summary>
        /// First express interstitial ad of the last interstitial load.
        /// </summary>
        public static ExpressAd mExpressInterstitialAd;
        /// <summary>
        /// Written only by SetReceivePanelName. It is kept apart from the type field that drives
        /// the express listeners.
        /// </summary>
        public static int AdType;
        public static string PanelName = string.Empty;



        public void Awake()
        {
        }

        /// <summary>
        /// Records which panel asked for an ad and with what ad type, then logs both at error level
        /// so they show in device logs.
        /// </summary>
        public static void SetReceivePanelName(string name, int adtype)
        {
            PanelName = name;
            AdType = adtype;
            Debug.LogError("PanelName=====" + name + "类型AdType====" + AdType);
        }

        /// <summary>
        /// Lazily creates the SDK's AdNative on first access and returns the same object
        /// afterwards. Every Load method goes through this property.
        /// </summary>
        public static AdNative AdNative
        {
            get 
            {
                if (adNative == null)
                {
                    adNative = SDK.CreateAdNative();
                }
                return adNative;
            }
        }

        #region 自渲染

        /// <summary>
        /// Drops any held reward video, then requests a new one. Orientation 0 maps to Vertical and
        /// any other value to Horizontal. The extra string goes to the slot as media extra and is
        /// "None" when omitted. The listener used here shows the video as soon as it loads, and it
        /// calls onEnd first.
        /// </summary>
        public static void LoadExpressRewardAd(string SlotID_Android, string SlotID_IOS,
                            int w, int h, string RewardName, int RewardAmount, string UserID, int Orientation,
                            string extra = "None", Action onEnd = null)
        {
            DisposeRewardAd();

            if (rewardAd != null)
            {
                UnityEngine.Debug.LogError("广告已经加载");
                return;
            }
            // Example: Orientation 0 gives Vertical, while 1 or 2 or -1 all give Horizontal.
            AdOrientation Opt_Orientation;
            if (Orientation == 0) Opt_Orientation = AdOrientation.Vertical;
            else Opt_Orientation = AdOrientation.Horizontal;

            AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(SlotID_Android)
            .SetSupportDeepLink(true)
            .SetImageAcceptedSize(w, h)
            .SetRewardName(RewardName)
            .SetRewardAmount(RewardAmount)
            .SetUserID(UserID)
            .SetMediaExtra(extra)
            .SetOrientation(Opt_Orientation)
            .Build();
            // RewardVideoAdListener, not the express variant, so a loaded video is shown through
            // ShowRewardAd.
            AdNative.LoadRewardVideoAd(adSlot, new RewardVideoAdListener(onEnd));
        }

        /// <summary>
        /// Shows the stored reward video once. It only logs if nothing is loaded.
        /// </summary>
        public static void ShowExpressRewardAd()
        {
            if (rewardAd == null)
            {
                UnityEngine.Debug.LogError("请先加载广告");
                return;
            }
            // 单次使用: 显示后清空, 缓存完成的回调不会再显示一次
            rewardAd.ShowRewardVideoAd();
            rewardAd = null;
        }

        /// <summary>
        /// Replaces only the banner ads, leaving feed and interstitial ads alone. It then requests
        /// an express banner of ViewW × ViewH with AdCount ads. The listener shows the first
        /// returned ad and then calls onEnd.
        /// </summary>
        public static void LoadExpressBannerAd(string SlotID_Android, string SlotID_IOS,
                            int w, int h, int ViewW, int ViewH, int AdCount, int Orientation, Action onEnd = null)
        {
            DisposeBannerAd();

            // Must precede the ExpressAdListener created below. The listener copies type when
            // built and uses it to pick the banner branch.
            type = 1;
            AdOrientation Opt_Orientation;
            if (Orientation == 0) Opt_Orientation = AdOrientation.Vertical;
            else Opt_Orientation = AdOrientation.Horizontal;

            AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(SlotID_Android)
            .SetExpressViewAcceptedSize(ViewW, ViewH)
            .SetSupportDeepLink(true)
            .SetImageAcceptedSize(w, h)
            .SetAdCount(AdCount)
            .SetOrientation(Opt_Orientation)
            .Build();
            AdNative.LoadExpressBannerAd(adSlot, new ExpressAdListener(onEnd));
           
        }

        /// <summary>
        /// Shows the stored express banner. onEnd runs on both paths: after logging if no banner is
        /// stored, or right after the show request is handed off. It does not wait for the banner
        /// to close.
        /// </summary>
        public static void ShowExpressBannerAd(Action onEnd = null)
        {
            
            if (mExpressBannerAd == null)
            {
                UnityEngine.Debug.LogError("请先加载广告");
                if (onEnd != null) onEnd();
                return;
            }
            type = 1;
            // 30 * 1000 = 30000 is passed as the banner's slide interval.
            mExpressBannerAd.SetSlideIntervalTime(30 * 1000);
            mExpressBannerAd.SetDownloadListener(new AppDownloadListener());
            // The dislike callback created here copies type 1, so choosing a dislike reason later
            // destroys this banner.
            NativeAdManager.Instance().ShowExpressBannerAd(GetActivity(), mExpressBannerAd.handle, new ExpressAdInteractionListener(), new ExpressAdDislikeCallback());
            if (onEnd != null) onEnd();
           
        }

        /// <summary>
        /// Replaces only interstitial ads, sets type to 2 and requests an express interstitial. The
        /// listener shows the first returned ad and then calls onEnd.
        /// </summary>
        public static void LoadExpressInterstitialAd(string SlotID_Android, string SlotID_IOS,
                            int w, int h, int ViewW, int ViewH, int AdCount, int Orientation, Action onEnd = null)
        {
            DisposeInterstitialAd();
            type = 2;
            AdOrientation Opt_Orientation;
            if (Orientation == 0) Opt_Orientation = AdOrientation.Vertical;
            else Opt_Orientation = AdOrientation.Horizontal;
            AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(SlotID_Android)
            .SetExpressViewAcceptedSize(ViewW, ViewH)
            .SetSupportDeepLink(true)
            .SetAdCount(AdCount)
            .SetImageAcceptedSize(w, h)
            .SetOrientation(Opt_Orientation)
            .Build();
            AdNative.LoadExpressInterstitialAd(adSlot, new ExpressAdListener(onEnd));
        }

        /// <summary>
        /// Shows the stored express interstitial, then calls onEnd. If none is stored it logs and
        /// calls onEnd anyway.
        /// </summary>
        public static void ShowExpressInterstitialAd(Action onEnd = null)
        {
            if (mExpressInterstitialAd == null)
            {
                UnityEngine.Debug.LogError("请先加载广告");
                if (onEnd != null) onEnd();
                return;
            }
            type = 2;
            mExpressInterstitialAd.SetDownloadListener(new AppDownloadListener());
            // No dislike callback is passed for interstitials, matching the dislike handler, which
            // has no case for type 2.
            NativeAdManager.Instance().ShowExpressInterstitialAd(GetActivity(), mExpressInterstitialAd.handle, new ExpressAdInteractionListener());
            if (onEnd != null) onEnd();
        }

        /// <summary>
        /// Unlike the banner and interstitial loads, this clears every held ad first, banners
        /// included. It then requests a full-screen video. The listener calls onEnd when loading
        /// ends and shows the video.
        /// </summary>
        public static void LoadExpressFullScreenVideoAd(string SlotID_Android, string SlotID_IOS,
                            int w, int h, int Orientation, Action onEnd = null)
        {
            DisposeAds();
            AdOrientation Opt_Orientation;
            if (Orientation == 0) Opt_Orientation = AdOrientation.Vertical;
            else Opt_Orientation = AdOrientation.Horizontal;
            AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(SlotID_Android)
            .SetSupportDeepLink(true)
            .SetImageAcceptedSize(w, h)
            .SetOrientation(Opt_Orientation)
            .Build();
            AdNative.LoadFullScreenVideoAd(adSlot, new FullScreenVideoAdListener(onEnd));
        }

        /// <summary>
        /// Shows the stored full-screen video once, clearing the field so a later cached callback
        /// finds nothing to show.
        /// </summary>
        public static void ShowExpressFullScreenVideoAd()
        {
            if (fullScreenVideoAd == null)
            {
                UnityEngine.Debug.LogError("请先加载广告");
                return;
            }

            fullScreenVideoAd.ShowFullScreenVideoAd();
            fullScreenVideoAd = null;
        }

        /// <summary>
        /// Clears every held ad, sets type to 0 and requests express feed ads. The listener shows
        /// the first one and calls onEnd.
        /// </summary>
        public static void LoadExpressFeedAd(string SlotID_Android, string SlotID_IOS,
                            int w, int h, int ViewW, int ViewH, int AdCount, int Orientation, Action onEnd = null)
        {
            DisposeAds();
            type = 0;
            AdOrientation Opt_Orientation;
            if (Orientation == 0) Opt_Orientation = AdOrientation.Vertical;
            else Opt_Orientation = AdOrientation.Horizontal;
            AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(SlotID_Android)
            .SetExpressViewAcceptedSize(ViewW, ViewH)
            .SetSupportDeepLink(true)
            .SetImageAcceptedSize(w, h)
            .SetAdCount(AdCount)
            .SetOrientation(Opt_Orientation)
            .Build();
            AdNative.LoadNativeExpressAd(adSlot, new ExpressAdListener(onEnd));
            
        }

        /// <summary>
        /// Shows the stored express feed ad with an interaction listener, a download listener and a
        /// dislike callback. onEnd runs after the show request, or after the log when nothing is
        /// stored.
        /// </summary>
        public static void ShowExpressFeedAd(Action onEnd = null)
        {
           
            if (mExpressFeedad == null)
            {
                UnityEngine.Debug.LogError("请先加载广告");
                if (onEnd != null) onEnd();
                return;
            }
            type = 0;
            // One interaction listener instance is both set on the ad and passed to the manager,
            // so both routes report to the same object.
            ExpressAdInteractionListener expressInteractionListener = new ExpressAdInteractionListener();
            ExpressAdDislikeCallback dislikeCallback = new ExpressAdDislikeCallback();
            mExpressFeedad.SetExpressInteractionListener(expressInteractionListener);
            mExpressFeedad.SetDownloadListener(new AppDownloadListener());
            NativeAdManager.Instance().ShowExpressFeedAd(GetActivity(), mExpressFeedad.handle, expressInteractionListener, dislikeCallback);
            if (onEnd != null) onEnd();
        }

        /// <summary>
        /// Load callbacks for RewardVideoAd requests. MyAction runs once loading ends, whether it
        /// succeeded or failed.
        /// </summary>
        private sealed class RewardVideoAdListener : IRewardVideoAdListener
        {
            public Action MyAction;
            public RewardVideoAdListener(Action onEnd = null)
            {
                MyAction = onEnd;
            }
            public void OnError(int code, string message)
            {
                Debug.LogError("OnRewardError: " + message);
                if (MyAction != null) MyAction();
            }

            /// <summary>
            /// Order matters here: the caller's action runs first, then listeners are attached, the
            /// ad is stored and shown. The action therefore marks the end of loading, not of
            /// viewing.
            /// </summary>
            public void OnRewardVideoAdLoad(RewardVideoAd ad)
            {
                Debug.Log("OnRewardVideoAdLoad");
                if (MyAction != null) MyAction();
                // Built without an action, so the close event only logs.
                ad.SetRewardAdInteractionListener(new RewardAdInteractionListener());
                ad.SetDownloadListener(new AppDownloadListener());
                rewardAd = ad;
                ShowRewardAd();
            }

            public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
            {
            }

            /// <summary>
            /// If the video was already shown at load, ShowRewardAd finds rewardAd null and only
            /// logs. If the load has not been seen yet, nothing is stored and the same log appears.
            /// </summary>
            public void OnRewardVideoCached()
            {
                Debug.Log("OnRewardVideoCached");
                ShowRewardAd();
            }
        }

        /// <summary>
        /// Same flow as RewardVideoAdListener, except it shows through ShowExpressRewardAd.
        /// </summary>
        private sealed class ExpressRewardVideoAdListener : IRewardVideoAdListener
        {
            public Action MyAction;
            public ExpressRewardVideoAdListener(Action onEnd = null)
            {
                MyAction = onEnd;
            }

            public void OnError(int code, string message)
            {
                Debug.LogError("OnRewardError: " + message);
                if (MyAction != null) MyAction();
            }

            public void OnRewardVideoAdLoad(RewardVideoAd ad)
            {
                Debug.Log("OnRewardVideoAdLoad");
                if (MyAction != null) MyAction();
                ad.SetRewardAdInteractionListener(new RewardAdInteractionListener());
                ad.SetDownloadListener(new AppDownloadListener());
                rewardAd = ad;
                ShowExpressRewardAd();
            }

            public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
            {
            }

            public void OnRewardVideoCached()
            {
                Debug.Log("OnExpressRewardVideoCached");
                ShowExpressRewardAd();
            }
        }

        /// <summary>
        /// Load callbacks for full-screen video. MyAction runs on error and on a successful load,
        /// before the video is shown.
        /// </summary>
        private sealed class FullScreenVideoAdListener : IFullScreenVideoAdListener
        {
            public Action MyAction;
            public FullScreenVideoAdListener(Action onEnd = null)
            {
                MyAction = onEnd;
            }

            public void OnError(int code, string message)
            {
                Debug.LogError("OnFullScreenError: " + message);
                if (MyAction != null) MyAction();
            }

            /// <summary>
            /// The ad is stored before ShowFullScreenVideoAd, which needs the field set and clears
            /// it after showing.
            /// </summary>
            public void OnFullScreenVideoAdLoad(FullScreenVideoAd ad)
            {
                Debug.Log("OnFullScreenAdLoad");
                if (MyAction != null) MyAction();
                ad.SetFullScreenVideoAdInteractionListener(new FullScreenAdInteractionListener());
                ad.SetDownloadListener(new AppDownloadListener());
                fullScreenVideoAd = ad;
                ShowFullScreenVideoAd();
            }

            public void OnExpressFullScreenVideoAdLoad(ExpressFullScreenVideoAd ad)
            {
            }

            /// <summary>
            /// Shows again if the load callback has not yet done so. Otherwise
            /// ShowFullScreenVideoAd finds null and logs.
            /// </summary>
            public void OnFullScreenVideoCached()
            {
                Debug.Log("OnFullScreenVideoCached");
                ShowFullScreenVideoAd();
            }
        }

        /// <summary>
        /// Like FullScreenVideoAdListener, but MyAction runs only on error. A successful load shows
        /// the video without calling it.
        /// </summary>
        private sealed class ExpressFullScreenVideoAdListener : IFullScreenVideoAdListener
        {
            public Action MyAction;
            public ExpressFullScreenVideoAdListener(Action onEnd = null)
            {
                MyAction = onEnd;
            }
            public void OnError(int code, string message)
            {
                Debug.LogError("OnFullScreenError: " + message);
                if (MyAction != null) MyAction();
            }

            public void OnFullScreenVideoAdLoad(FullScreenVideoAd ad)
            {
                Debug.Log("OnFullScreenAdLoad");
                ad.SetFullScreenVideoAdInteractionListener(new FullScreenAdInteractionListener());
                ad.SetDownloadListener(new AppDownloadListener());
                fullScreenVideoAd = ad;
                ShowExpressFullScreenVideoAd();
            }

            public void OnExpressFullScreenVideoAdLoad(ExpressFullScreenVideoAd ad)
            {
            }

            public void OnFullScreenVideoCached()
            {
                Debug.Log("OnFullScreenVideoCached");
                ShowExpressFullScreenVideoAd();
            }
        }

        /// <summary>
        /// One listener type serves feed, banner and interstitial. The kind is the static type
        /// field as set for this request, kept when the listener is made.
        /// </summary>
        private sealed class ExpressAdListener : IExpressAdListener
        {
            public Action MyAction;
            public int MyType = type;
            public ExpressAdListener(Action onEnd = null)
            {
                Debug.LogError("ExpressAdListener");
                MyAction = onEnd;
            }

            public void OnError(int code, string message)
            {
                Debug.LogError("onExpressAdError: " + message);
                if (MyAction != null) MyAction();
            }

            /// <summary>
            /// Only the first ad of the list is used, and any further ads are ignored. An empty
            /// list stores nothing and never calls MyAction. So does a MyType outside 0 to 2.
            /// </summary>
            public void OnExpressAdLoad(List<ExpressAd> ads)
            {
                 Debug.LogError("OnExpressAdLoad   type=" + MyType);
                IEnumerator<ExpressAd> enumerator = ads.GetEnumerator();
                if (enumerator.MoveNext())
                {
                    // Each branch stores the ad before calling its Show method, which reads the
                    // field and then calls MyAction. The caller's action runs once here, through
                    // Show.
                    switch (MyType)
                    {
                        case 0:
                            mExpressFeedad = enumerator.Current;
                            ShowExpressFeedAd(MyAction);
                            break;
                        case 1:
                            mExpressBannerAd = enumerator.Current;
                            ShowExpressBannerAd(MyAction);
                            break;
                        case 2:
                            mExpressInterstitialAd = enumerator.Current;
                            ShowExpressInterstitialAd(MyAction);
                            break;
                    }

                }
            }
        }

        /// <summary>
        /// Each event logs the static type as it is when the event fires. A later load may have
        /// changed it, so the logged kind can differ from the ad that raised the event.
        /// </summary>
        private sealed class ExpressAdInteractionListener : IExpressAdInteractionListener
        {
            public void OnAdClicked(ExpressAd ad)
            {
                Debug.LogError("express OnAdClicked,type:" + type);
            }

            public void OnAdShow(ExpressAd ad)
            {
                Debug.LogError("express OnAdShow,type:" + type);
            }

            public void OnAdViewRenderError(ExpressAd ad, int code, string message)
            {
                Debug.LogError("express OnAdViewRenderError,type:" + type);
            }

            public void OnAdViewRenderSucc(ExpressAd ad, float width, float height)
            {

            }

            public void OnAdClose(ExpressAd ad)
            {
                Debug.LogError("express OnAdClose,type:" + type);
            }
        }

        /// <summary>
        /// Handles the user dismissing an express ad through a dislike reason. Only feed and banner
        /// ads are given this callback.
        /// </summary>
        private sealed class ExpressAdDislikeCallback : IDislikeInteractionListener
        {
            // 显示时的类型
            public int MyType = type;

            public void OnCancel()
            {
                Debug.LogError("express dislike OnCancel");
            }

            /// <summary>
            /// A selected reason destroys the ad of the kind copied at creation and clears its
            /// field. For example, a banner shown with type 1 lands in case 1 and frees
            /// mExpressBannerAd. Type 2 has no case, so nothing happens. Cancel only logs.
            /// </summary>
            public void OnSelected(int index, string reason)
            {
                switch (MyType)
                {
                    case 0:
                        if (mExpressFeedad != null)
                        {
                            NativeAdManager.Instance().DestoryExpressAd(mExpressFeedad.handle);
                            mExpressFeedad = null;
                        }
                        break;
                    case 1:
                        if (mExpressBannerAd != null)
                        {
                            NativeAdManager.Instance().DestoryExpressAd(mExpressBannerAd.handle);
                            mExpressBannerAd = null;
                        }
                        break;                   
                }
            }
        }

        #endregion

        #region 自制
        /// <summary>
        /// For native interaction ads: MyAction runs when the ad is dismissed. Show and click only
        /// log.
        /// </summary>
        private sealed class NativeAdInteractionListener : IInteractionAdInteractionListener
        {
            public Action MyAction;
            public NativeAdInteractionListener(Action onEnd = null)
            {
                MyAction = onEnd;
            }

            public void OnAdShow()
            {
                Debug.Log("NativeAd show");
            }

            public void OnAdClicked()
            {
                Debug.Log("NativeAd click");
            }

            public void OnAdDismiss()
            {
                Debug.Log("NativeAd close");
                if (MyAction != null) MyAction();
            }
        }

        /// <summary>
        /// Load callbacks for native ads requested as Java objects. MyType is set by the caller's
        /// object initializer and picks which field receives the result. OnError only logs and
        /// calls nothing back.
        /// </summary>
        private sealed class NativeAdListener : INativeAdListener
        {
            public AdSlotType MyType;
            public void OnError(int code, string message)
            {
                Debug.LogError("OnNativeAdError: " + message);
            }
            /// <summary>
            /// Element 0 of the list goes to the field of the slot type that made the request. An
            /// empty list sets neither, and no caller callback exists on this path.
            /// </summary>
            public void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad)
            {
                // The Java List's size() and get(0) are called over JNI. Only element 0 is kept,
                // even when AdCount asked for more.
                int size = list.Call<int>("size");
                if (size > 0)
                {
                    if (MyType == AdSlotType.Banner) mBannerAd = list.Call<AndroidJavaObject>("get", 0);
                    else mIntersititialAd = list.Call<AndroidJavaObject>("get", 0);
                }

                Debug.Log("OnNativeAdLoad");
            }
        }

        /// <summary>
        /// Clears every held ad and requests a native banner. There is no callback: the Java object
        /// is only stored, and ShowNativeNannerAd must be called afterwards to display it.
        /// </summary>
        public static void LoadNativeNannerAd(string SlotID_Android, string SlotID_IOS, int w, int h, int AdCount)
        {
            DisposeAds();
            if (mBannerAd != null)
            {
                UnityEngine.Debug.LogError("广告已经加载");
                return;
            }
            AdSlot adSlot = new AdSlot.Builder()
                .SetCodeId(SlotID_Android)
            .SetSupportDeepLink(true)
            .SetImageAcceptedSize(w, h)
            .SetNativeAdType(AdSlotType.Banner)
            .SetAdCount(AdCount)
            .Build();
            // The listener's MyType of Banner routes the result into mBannerAd.
            AdNative.LoadNativeAd(adSlot, new NativeAdListener { MyType = AdSlotType.Banner });
        }

        /// <summary>
        /// Passes the stored Java banner and the cached activity to the Java manager's
        /// showNativeBannerAd. It only logs if nothing has loaded.
        /// </summary>
        public static void ShowNativeNannerAd()
        {
            if (mBannerAd == null)
            {
                UnityEngine.Debug.LogError("请先加载广告");
                return;
            }
            // On first creation GetNativeAdManager also fills activity, which the call on the next
            // line passes to Java.
            if (mNativeAdManager == null) mNativeAdManager = GetNativeAdManager();
            mNativeAdManager.Call("showNativeBannerAd", activity, mBannerAd);
        }
        /// <summary>
        /// Clears every held ad and requests a native interaction ad. The result is stored in
        /// mIntersititialAd, and display needs a separate call to ShowNativeIntersititialAd.
        /// </summary>
        public static void LoadNativeIntersititialAd(string SlotID_Android, string SlotID_IOS, int w, int h, int AdCount)
        {
            DisposeAds();
            if (mIntersititialAd != null)
            {
                UnityEngine.Debug.LogError("广告已经加载");
                return;
            }
            AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(SlotID_Android)
            .SetSupportDeepLink(true)
            .SetImageAcceptedSize(w, h)
            .SetNativeAdType(AdSlotType.InteractionAd)
            .SetAdCount(AdCount)
            .Build();
            AdNative.LoadNativeAd(adSlot, new NativeAdListener { MyType = AdSlotType.InteractionAd });
        }

        /// <summary>
        /// Passes the stored Java interaction ad to showNativeIntersititialAd on the Java manager,
        /// creating that manager if needed.
        /// </summary>
        public static void ShowNativeIntersititialAd()
        {
            if (mIntersititialAd == null)
            {
                UnityEngine.Debug.LogError("请先加载广告");
                return;
            }
            if (mNativeAdManager == null) mNativeAdManager = GetNativeAdManager();
            mNativeAdManager.Call("showNativeIntersititialAd", activity, mIntersititialAd);
        }

        /// <summary>
        /// Like LoadExpressRewardAd, but it clears every held ad, sends the fixed media extra
        /// "media_extra" and has no completion action. The video is still shown as soon as it
        /// loads.
        /// </summary>
        public static void LoadRewardAd(string SlotID_Android, string SlotID_IOS,
                            int w, int h, string RewardName, int RewardAmount, string UserID, int Orientation)
        {
            DisposeAds();
            if (rewardAd != null)
            {
                UnityEngine.Debug.LogError("广告已经加载");
                return;
            }
            AdOrientation Opt_Orientation;
            if (Orientation == 0) Opt_Orientation = AdOrientation.Vertical;
            else Opt_Orientation = AdOrientation.Horizontal;

            AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(SlotID_Android)
            .SetSupportDeepLink(true)
            .SetImageAcceptedSize(w, h)
            .SetRewardName(RewardName)
            .SetRewardAmount(RewardAmount)
            .SetUserID(UserID)
            .SetMediaExtra("media_extra")
            .SetOrientation(Opt_Orientation)
            .Build();
            AdNative.LoadRewardVideoAd(adSlot, new RewardVideoAdListener());
        }

        public static void ShowRewardAd()
        {
            if (rewardAd == null)
            {
                UnityEngine.Debug.LogError("请先加载广告");
                return;
            }
            // 单次使用: 显示后清空, 缓存完成的回调不会再显示一次
            rewardAd.ShowRewardVideoAd();
            rewardAd = null;
        }

        /// <summary>
        /// Clears every held ad and requests a full-screen video with no caller action. The
        /// listener shows the video when it loads.
        /// </summary>
        public static void LoadFullScreenVideoAd(string SlotID_Android, string SlotID_IOS,
                            int w, int h, int Orientation)
        {
            DisposeAds();
            AdOrientation Opt_Orientation;
            if (Orientation == 0) Opt_Orientation = AdOrientation.Vertical;
            else Opt_Orientation = AdOrientation.Horizontal;
            AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(SlotID_Android)
            .SetSupportDeepLink(true)
            .SetImageAcceptedSize(w, h)
            .SetOrientation(Opt_Orientation)
            .Build();
            AdNative.LoadFullScreenVideoAd(adSlot, new FullScreenVideoAdListener());
        }

        public static void ShowFullScreenVideoAd()
        {
            if (fullScreenVideoAd == null)
            {
                UnityEngine.Debug.LogError("请先加载广告");
                return;
            }

            fullScreenVideoAd.ShowFullScreenVideoAd();
            fullScreenVideoAd = null;
        }

        /// <summary>
        /// Watches a shown reward video. MyAction runs on close, and the other events only log.
        /// </summary>
        private sealed class RewardAdInteractionListener : IRewardAdInteractionListener
        {
            public Action MyAction;
            public RewardAdInteractionListener(Action onEnd = null)
            {
                MyAction = onEnd;
            }

            public void OnAdShow()
            {
                Debug.Log("rewardVideoAd show");
            }

            public void OnAdVideoBarClick()
            {
                Debug.Log("rewardVideoAd bar click");
            }

            public void OnAdClose()
            {
                Debug.Log("rewardVideoAd close");
                if (MyAction != null) MyAction();
            }

            public void OnVideoComplete()
            {
                Debug.Log("rewardVideoAd complete");
            }

            public void OnVideoError()
            {
                Debug.LogError("rewardVideoAd error");
            }

            /// <summary>
            /// Only logs the verification result and the reward name and amount. Nothing here
            /// grants the reward.
            /// </summary>
            public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
            {
                Debug.Log("verify:" + rewardVerify + " amount:" + rewardAmount +
                                " name:" + rewardName);
            }
        }


        /// <summary>
        /// Returns the cached Java manager, or looks it up once. The lookup first caches the Unity
        /// activity from UnityPlayer.currentActivity, then calls the static getNativeAdManager of
        /// the Java class.
        /// </summary>
        public static AndroidJavaObject GetNativeAdManager()
        {
            if (mNativeAdManager != null) return mNativeAdManager;

            if (activity == null)
            {
                AndroidJavaClass jc1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                activity = jc1.GetStatic<AndroidJavaObject>("currentActivity");
            }
            AndroidJavaClass jc = new AndroidJavaClass("com.bytedance.android.NativeAdManager");
            mNativeAdManager = jc.CallStatic<AndroidJavaObject>("getNativeAdManager");
            return mNativeAdManager;
        }
        #endregion
        /// <summary>
        /// Lazily reads UnityPlayer.currentActivity once and reuses it for every show call that
        /// needs an activity.
        /// </summary>
        public static AndroidJavaObject GetActivity()
        {
            if (activity == null)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return activity;
        }

        /// <summary>
        /// Releases every ad kind. Reward, full-screen and native Java ads are just dropped from
        /// their fields. Each express ad is first destroyed through the native manager by its
        /// handle, then cleared.
        /// </summary>
        public static void DisposeAds()
        {
            if (rewardAd != null)
            {
                rewardAd = null;
            }
            if (fullScreenVideoAd != null)
            {
                fullScreenVideoAd = null;
            }
            if (mBannerAd != null)
            {
                mBannerAd = null;
            }
            if (mIntersititialAd != null)
            {
                mIntersititialAd = null;
            }

            if (mExpressFeedad != null)
            {
                // The handle is read from the field before the field is cleared, so destroying
                // must come first.
                NativeAdManager.Instance().DestoryExpressAd(mExpressFeedad.handle);
                mExpressFeedad = null;
            }
            if (mExpressBannerAd != null)
            {
                NativeAdManager.Instance().DestoryExpressAd(mExpressBannerAd.handle);
                mExpressBannerAd = null;
            }
            if (mExpressInterstitialAd != null)
            {
                NativeAdManager.Instance().DestoryExpressAd(mExpressInterstitialAd.handle);
                mExpressInterstitialAd = null;
            }

        }
        /// <summary>
        /// Drops the native banner and destroys the express banner. Other ad kinds stay as they
        /// are.
        /// </summary>
        public static void DisposeBannerAd()
        {
            if (mBannerAd != null)
            {
                mBannerAd = null;
            } 
            if (mExpressBannerAd != null)
            {
                NativeAdManager.Instance().DestoryExpressAd(mExpressBannerAd.handle);
                mExpressBannerAd = null;
            }
           

        }

        /// <summary>
        /// True while either banner form is held.
        /// </summary>
        public static bool HasBannerAd
        {
            // Example: after a banner was shown and a dislike reason cleared mExpressBannerAd,
            // this reads false unless a native banner is still held.
            get { return mBannerAd != null || mExpressBannerAd != null; }
        }

        /// <summary>
        /// Drops the stored reward video without any SDK call.
        /// </summary>
        public static void DisposeRewardAd()
        {
            if (rewardAd != null)
            {
                rewardAd = null;
            }
        }
        /// <summary>
        /// Drops the native interaction ad and destroys the express interstitial by handle. Banners
        /// and feeds are untouched.
        /// </summary>
        public static void DisposeInterstitialAd()
        {
            if (mIntersititialAd != null)
            {
                mIntersititialAd = null;
            }
            if (mExpressInterstitialAd != null)
            {
                NativeAdManager.Instance().DestoryExpressAd(mExpressInterstitialAd.handle);
                mExpressInterstitialAd = null;
            }
        }

        /// <summary>
        /// True while either interstitial form is held.
        /// </summary>
        public static bool HasInterstitialAd
        {
            get { return mIntersititialAd != null || mExpressInterstitialAd != null; }
        }
     
        /// <summary>
        /// Immediate-mode test buttons. Each press starts one express load with fixed slot ids and
        /// sizes, plus a callback that logs.
        /// </summary>
        void OnGUIX()
        {
            // Sets the font size of the shared button skin, which affects every GUI.Button drawn
            // afterwards.
            GUI.skin.button.fontSize = Convert.ToInt32(30);

            if (GUI.Button(new Rect(400, 150, 300, 100), "RewardAd广告"))
            {
                LoadExpressRewardAd("REWARD_SLOT_ID", "REWARD_SLOT_ID", 720, 1280, "金币", 1, "123", 0,string.Empty , () => { Debug.Log("LoadExpressRewardAd"); });
             }
             if (GUI.Button(new Rect(400, 280, 300, 100), "BannerAd广告"))
             {
                 LoadExpressBannerAd("BANNER_SLOT_ID", "BANNER_SLOT_ID", 720, 1280, 720, 120, 1, 0,()=> { Debug.Log("LoadExpressBannerAd");});
             }
            if (GUI.Button(new Rect(400, 400, 300, 100), "插屏广告"))
            {
                LoadExpressInterstitialAd("INTERSTITIAL_SLOT_ID", "INTERSTITIAL_SLOT_ID", 720, 1280, 720, 400, 1, 0, () => { Debug.Log("LoadExpressInterstitialAd"); });
            }

            // Chains two loads. The banner's action runs when its load fails, or after the banner
            // is shown, and only then starts the interstitial load. LoadExpressInterstitialAd
            // disposes only interstitials, so the banner stays on screen. The interstitial still
            // loads after a banner error, since OnError also calls the action.
            if (GUI.Button(new Rect(0, 400, 300, 100), "插屏广告"))
            {
                LoadExpressBannerAd("BANNER_SLOT_ID", "BANNER_SLOT_ID", 720, 1280, 720, 120, 1, 0, () =>
                {
                    Debug.Log("LoadExpressBannerAd");
                    LoadExpressInterstitialAd("INTERSTITIAL_SLOT_ID", "INTERSTITIAL_SLOT_ID", 720, 1280, 720, 400, 1, 0, () => { Debug.Log("LoadExpressInterstitialAd"); });
                });
            }
        }


        #region MyRegion

        /// <summary>
        /// Only logs full-screen playback events. No caller action is attached on this path.
        /// </summary>
        private sealed class FullScreenAdInteractionListener : IFullScreenVideoAdInteractionListener
        {
            public void OnAdShow()
            {
                Debug.Log("fullScreenVideoAd show");
            }

            public void OnAdVideoBarClick()
            {
                Debug.Log("fullScreenVideoAd bar click");
            }

            public void OnAdClose()
            {
                Debug.Log("fullScreenVideoAd close");
            }

            public void OnVideoComplete()
            {
                Debug.Log("fullScreenVideoAd complete");
            }

            public void OnVideoError()
            {
                Debug.Log("fullScreenVideoAd OnVideoError");
            }

            public void OnSkippedVideo()
            {
                Debug.Log("fullScreenVideoAd OnSkippedVideo");
            }
        }

        /// <summary>
        /// Attached to every ad before it is shown. It logs download and install progress. The byte
        /// counts and names are not used, and OnIdle does nothing.
        /// </summary>
        private sealed class AppDownloadListener : IAppDownloadListener
        {
            public AppDownloadListener()
            {
            }

            public void OnIdle()
            {
            }

            public void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.Log("下载中，点击下载区域暂停");
            }

            public void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.Log("下载暂停，点击下载区域继续");
            }

            public void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.LogError("下载失败，点击下载区域重新下载");
            }

            public void OnDownloadFinished(long totalBytes, string fileName, string appName)
            {
                Debug.Log("下载完成，点击下载区域重新下载");
            }

            public void OnInstalled(string fileName, string appName)
            {
                Debug.Log("安装完成，点击下载区域打开");
            }
        }
        #endregion
    }
}
