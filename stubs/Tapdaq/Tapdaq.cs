// Stand-in for the Tapdaq ads SDK (Tapdaq Unity plugin): no ad is ever ready, calls are recorded, no callback fires by itself.
using System;
using System.Collections.Generic;

namespace Tapdaq
{
    public enum TDStatus { TRUE, FALSE, UNKNOWN }

    public class TDAdEvent
    {
        public string adType;

        public bool IsVideoEvent()
        {
            return adType == "VIDEO";
        }
    }

    public class TDVideoReward
    {
        public bool RewardValid;
    }

    public class TDAdError
    {
    }

#pragma warning disable 67
    public static class TDCallbacks
    {
        public static event Action<TDAdEvent> AdClosed;
        public static event Action<TDVideoReward> RewardVideoValidated;
        public static event Action TapdaqConfigLoaded;
        public static event Action<TDAdError> TapdaqConfigFailedToLoad;
    }
#pragma warning restore 67

    public static class AdManager
    {
        public static List<string> Calls = new List<string>();

        static void Record(string call)
        {
            Calls.Add(call);
            Console.WriteLine("Tapdaq: " + call);
        }

        public static void Init() { Record("Init"); }
        public static bool IsRewardedVideoReady(string tag) { Record("IsRewardedVideoReady " + tag); return false; }
        public static void LoadRewardedVideo(string tag) { Record("LoadRewardedVideo " + tag); }
        public static bool IsVideoReady(string tag) { Record("IsVideoReady " + tag); return false; }
        public static void LoadVideo(string tag) { Record("LoadVideo " + tag); }
        /// <summary>
        /// This stub only records the call, unlike the SDK, which displays the rewarded video;
        /// ShowVideo below likewise shows nothing.
        /// </summary>
        public static void ShowRewardVideo(string tag, string hashedUserId) { Record(("ShowRewardVideo " + tag + " " + hashedUserId).TrimEnd()); }
        public static void ShowVideo(string tag) { Record("ShowVideo " + tag); }
        public static void SetUserSubjectToGDPR(TDStatus status) { Record("SetUserSubjectToGDPR " + status); }
        public static void SetConsentGiven(bool consent) { Record("SetConsentGiven " + consent); }
        public static void SetIsAgeRestrictedUser(bool restricted) { Record("SetIsAgeRestrictedUser " + restricted); }
        public static void OnApplicationPause(bool paused) { Record("OnApplicationPause " + paused); }
    }
}
