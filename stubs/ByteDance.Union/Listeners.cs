// Stand-in for the ByteDance.Union ad SDK's listener interfaces: the callbacks the stand-in SDK raises.
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// Listener interfaces of the ad SDK; the download listener declares no callbacks here, unlike
    /// the SDK's, which reports download progress.
    /// </summary>
    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(RewardVideoAd ad);
        void OnRewardVideoCached();
    }

    public interface IFullScreenVideoAdListener
    {
        void OnError(int code, string message);
        void OnFullScreenVideoAdLoad(FullScreenVideoAd ad);
    }

    public interface IExpressAdListener
    {
        void OnError(int code, string message);
        void OnExpressAdLoad(List<ExpressAd> ads);
    }

    public interface INativeAdListener
    {
        void OnError(int code, string message);
        void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad);
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
        void OnAdClose();
    }

    public interface IFullScreenVideoAdInteractionListener
    {
        void OnAdShow();
        void OnAdClose();
    }

    public interface IExpressAdInteractionListener
    {
        void OnAdShow(ExpressAd ad);
        void OnAdClose(ExpressAd ad);
    }

    public interface IDislikeInteractionListener
    {
        void OnSelected(int index, string reason);
    }

    // 没有下载发生, 故无回调
    public interface IAppDownloadListener { }

    public interface IInteractionAdInteractionListener { }
}
