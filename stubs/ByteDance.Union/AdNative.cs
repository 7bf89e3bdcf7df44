// Stand-in for the ByteDance.Union ad SDK's entry, slot and loader (the ad service is not on this machine).
// A load answers its listener at once: ads for a slot with a code id (a reward video then reports it is cached),
// OnError for one without.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public static class SDK
    {
        public static AdNative CreateAdNative() { return new AdNative(); }
    }

    public enum AdOrientation { Vertical, Horizontal }

    public enum AdSlotType { Banner, InteractionAd }

    public sealed class AdSlot
    {
        public string CodeId, RewardName, UserID, MediaExtra;
        public bool SupportDeepLink;
        public int ImageWidth, ImageHeight, RewardAmount, AdCount = 1;
        public float ExpressViewWidth, ExpressViewHeight;
        public AdOrientation Orientation;
        public AdSlotType NativeAdType;

        public sealed class Builder
        {
            readonly AdSlot _s = new AdSlot();
            public Builder SetCodeId(string id) { _s.CodeId = id; return this; }
            public Builder SetSupportDeepLink(bool b) { _s.SupportDeepLink = b; return this; }
            public Builder SetImageAcceptedSize(int w, int h) { _s.ImageWidth = w; _s.ImageHeight = h; return this; }
            public Builder SetExpressViewAcceptedSize(float w, float h) { _s.ExpressViewWidth = w; _s.ExpressViewHeight = h; return this; }
            public Builder SetRewardName(string name) { _s.RewardName = name; return this; }
            public Builder SetRewardAmount(int amount) { _s.RewardAmount = amount; return this; }
            public Builder SetUserID(string id) { _s.UserID = id; return this; }
            public Builder SetMediaExtra(string extra) { _s.MediaExtra = extra; return this; }
            public Builder SetOrientation(AdOrientation o) { _s.Orientation = o; return this; }
            public Builder SetAdCount(int n) { _s.AdCount = n; return this; }
            public Builder SetNativeAdType(AdSlotType t) { _s.NativeAdType = t; return this; }
            public AdSlot Build() { return _s; }
        }
    }

    public sealed class AdNative
    {
        /// <summary>
        /// Answers before returning, whereas the real SDK delivers load results later, once its
        /// network request completes.
        /// </summary>
        public void LoadRewardVideoAd(AdSlot slot, IRewardVideoAdListener listener)
        {
            if (NoCodeId(slot, listener.OnError)) return;
            listener.OnRewardVideoAdLoad(new RewardVideoAd(slot));
            listener.OnRewardVideoCached();
        }

        public void LoadFullScreenVideoAd(AdSlot slot, IFullScreenVideoAdListener listener)
        {
            if (!NoCodeId(slot, listener.OnError)) listener.OnFullScreenVideoAdLoad(new FullScreenVideoAd());
        }

        public void LoadNativeExpressAd(AdSlot slot, IExpressAdListener listener) { LoadExpress(slot, listener); }
        public void LoadExpressBannerAd(AdSlot slot, IExpressAdListener listener) { LoadExpress(slot, listener); }
        public void LoadExpressInterstitialAd(AdSlot slot, IExpressAdListener listener) { LoadExpress(slot, listener); }

        void LoadExpress(AdSlot slot, IExpressAdListener listener)
        {
            if (NoCodeId(slot, listener.OnError)) return;
            List<ExpressAd> ads = new List<ExpressAd>();
            for (int i = 0; i < slot.AdCount; i++) ads.Add(NativeAdManager.Instance().Add(new ExpressAd()));
            listener.OnExpressAdLoad(ads);
        }

        // 自渲染广告以 Java 列表交给监听者
        public void LoadNativeAd(AdSlot slot, INativeAdListener listener)
        {
            if (NoCodeId(slot, listener.OnError)) return;
            java.util.ArrayList list = new java.util.ArrayList();
            for (int i = 0; i < slot.AdCount; i++) list.Add(new NativeAd());
            listener.OnNativeAdLoad(new AndroidJavaObject(list.GetType(), list), list.Count > 0 ? (NativeAd)list[0] : null);
        }

        static bool NoCodeId(AdSlot slot, Action<int, string> onError)
        {
            if (!string.IsNullOrEmpty(slot.CodeId)) return false;
            onError(-1, "no code id in the ad slot");
            return true;
        }
    }
}
