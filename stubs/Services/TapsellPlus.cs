// Stands in for the Tapsell Plus ad SDK (namespace TapsellPlusSDK), in test mode: requests are filled at once,
// a shown ad opens, rewards and closes; NextAnswerError makes the next request or show fail instead.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TapsellPlusSDK
{
    public class TapsellError
    {
        public string message;
    }

    public class TapsellPlusNativeBannerAd
    {
        public string zoneId;

        /// <summary>
        /// This stub always returns a blank 1×1 texture, where the real SDK returns the ad's
        /// downloaded image.
        /// </summary>
        public Texture2D getLandscapeBannerImage() { return new Texture2D(1, 1); }
        public Texture2D getIcon() { return new Texture2D(1, 1); }
        public string getTitle() { return "Test ad " + zoneId; }
        public void clicked() { TapsellPlus.Record("clicked:" + zoneId); }
    }

    public static class TapsellPlus
    {
        public static bool NextAnswerError;
        public static bool BannerShown;
        public static List<string> Calls = new List<string>();

        public static void initialize(string key) { Record("initialize:" + key); }

        public static void showBannerAd(string zoneId, int bannerType, int horizontalGravity, int verticalGravity,
            Action<string> onResponse, Action<TapsellError> onError)
        {
            Record("showBannerAd:" + zoneId);
            if (Failed(onError)) return;
            BannerShown = true;
            onResponse(zoneId);
        }

        public static void hideBanner()
        {
            Record("hideBanner");
            BannerShown = false;
        }

        public static void requestInterstitial(string zoneId, Action<string> onResponse, Action<TapsellError> onError)
        {
            Record("requestInterstitial:" + zoneId);
            if (!Failed(onError)) onResponse(zoneId);
        }

        public static void requestRewardedVideo(string zoneId, Action<string> onResponse, Action<TapsellError> onError)
        {
            Record("requestRewardedVideo:" + zoneId);
            if (!Failed(onError)) onResponse(zoneId);
        }

        /// <summary>
        /// Open, reward and close all run in that order before this call returns. The real SDK
        /// calls them later, as the user watches and closes the ad.
        /// </summary>
        public static void showAd(string zoneId, Action<string> onOpen, Action<string> onClose, Action<string> onReward,
            Action<TapsellError> onError)
        {
            Record("showAd:" + zoneId);
            if (Failed(onError)) return;
            onOpen(zoneId);
            onReward(zoneId);
            onClose(zoneId);
        }

        public static void requestNativeBanner(MonoBehaviour caller, string zoneId,
            Action<TapsellPlusNativeBannerAd> onResponse, Action<TapsellError> onError)
        {
            Record("requestNativeBanner:" + zoneId);
            if (!Failed(onError)) onResponse(new TapsellPlusNativeBannerAd { zoneId = zoneId });
        }

        // Answers with an error, once, when a test has set NextAnswerError.
        static bool Failed(Action<TapsellError> onError)
        {
            if (!NextAnswerError) return false;
            NextAnswerError = false;
            onError(new TapsellError { message = "test error: no ad available" });
            return true;
        }

        internal static void Record(string call)
        {
            Calls.Add(call);
            Console.WriteLine("[TapsellPlus] " + call);
        }
    }
}
