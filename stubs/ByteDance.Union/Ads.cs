// Stand-in for the ByteDance.Union ad SDK's ad objects and native ad manager (the ad service is not on this machine).
// Showing an ad raises its interaction callbacks at once: show, (reward verify,) close.
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public sealed class RewardVideoAd
    {
        readonly AdSlot _slot;
        IRewardAdInteractionListener _listener;
        public IAppDownloadListener DownloadListener;

        internal RewardVideoAd(AdSlot slot) { _slot = slot; }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener l) { _listener = l; }
        public void SetDownloadListener(IAppDownloadListener l) { DownloadListener = l; }

        public void ShowRewardVideoAd()
        {
            if (_listener == null) return;
            _listener.OnAdShow();
            // Always reports a verified reward with the slot's amount and name, whereas the real
            // SDK verifies a reward only after the video has played far enough.
            _listener.OnRewardVerify(true, _slot.RewardAmount, _slot.RewardName);
            _listener.OnAdClose();
        }
    }

    public sealed class FullScreenVideoAd
    {
        IFullScreenVideoAdInteractionListener _listener;
        public IAppDownloadListener DownloadListener;

        public void SetFullScreenVideoAdInteractionListener(IFullScreenVideoAdInteractionListener l) { _listener = l; }
        public void SetDownloadListener(IAppDownloadListener l) { DownloadListener = l; }

        public void ShowFullScreenVideoAd()
        {
            if (_listener == null) return;
            _listener.OnAdShow();
            _listener.OnAdClose();
        }
    }

    public sealed class ExpressRewardVideoAd { }

    public sealed class ExpressFullScreenVideoAd { }

    // 自渲染广告 (Java 列表里的元素)
    public sealed class NativeAd { }

    public sealed class ExpressAd
    {
        public int handle;
        public int SlideIntervalTime;
        public IAppDownloadListener DownloadListener;
        public IExpressAdInteractionListener InteractionListener;
        internal IDislikeInteractionListener Dislike;

        public void SetSlideIntervalTime(int ms) { SlideIntervalTime = ms; }
        public void SetDownloadListener(IAppDownloadListener l) { DownloadListener = l; }
        public void SetExpressInteractionListener(IExpressAdInteractionListener l) { InteractionListener = l; }
    }

    // 按 handle 管理模板广告
    public sealed class NativeAdManager
    {
        static NativeAdManager _i;
        // 未销毁的模板广告
        public readonly Dictionary<int, ExpressAd> Live = new Dictionary<int, ExpressAd>();
        int _next;

        static NativeAdManager() { FrameDriver.Resetting += () => _i = null; }

        public static NativeAdManager Instance() { return _i ?? (_i = new NativeAdManager()); }

        internal ExpressAd Add(ExpressAd ad)
        {
            ad.handle = ++_next;
            Live[ad.handle] = ad;
            return ad;
        }

        public void ShowExpressFeedAd(AndroidJavaObject activity, int handle, IExpressAdInteractionListener l, IDislikeInteractionListener d) { Show(handle, l, d); }
        public void ShowExpressBannerAd(AndroidJavaObject activity, int handle, IExpressAdInteractionListener l, IDislikeInteractionListener d) { Show(handle, l, d); }
        public void ShowExpressInterstitialAd(AndroidJavaObject activity, int handle, IExpressAdInteractionListener l) { Show(handle, l, null); }

        public void DestoryExpressAd(int handle) { Live.Remove(handle); }

        // Stand-in only: the player picks a reason in the dislike dialog of a shown ad.
        public void Dislike(int handle, int index, string reason) { Live[handle].Dislike.OnSelected(index, reason); }

        void Show(int handle, IExpressAdInteractionListener l, IDislikeInteractionListener d)
        {
            ExpressAd ad = Live[handle];
            ad.Dislike = d;
            l.OnAdShow(ad);
            l.OnAdClose(ad);
        }
    }
}

namespace com.bytedance.android
{
    // The ad SDK's Java-side native ad manager, reached through the Android bridge
    public class NativeAdManager
    {
        static readonly NativeAdManager _i = new NativeAdManager();

        public static NativeAdManager getNativeAdManager() { return _i; }
        // 在设备上显示; 这里只有桥记下的调用
        public void showNativeBannerAd(object activity, object ad) { }
        public void showNativeIntersititialAd(object activity, object ad) { }
    }
}
