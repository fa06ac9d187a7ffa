// Heyzap ads SDK (HeyzapAds, HZIncentivizedAd, HZBannerAd): plain stand-in that prints and plays a watched ad at once.
using System;
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        internal static bool started;

        // Start makes ads available, as the SDK does once it has fetched.
        public static void Start(string publisherId, int options)
        {
            started = true;
            EngineHost.Print("Heyzap: started (publisher " + publisherId + ")");
        }

        public static void ShowMediationTestSuite()
        {
            EngineHost.Print("Heyzap: mediation test suite shown");
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        // Test switch: AdAvailable = false makes IsAvailable false (no ad to show).
        public static bool AdAvailable = true;

        static bool fetched;
        static AdDisplayListener listener;

        public static void Fetch(string tag)
        {
            fetched = true;
            EngineHost.Print("Heyzap: incentivized ad fetched (" + tag + ")");
        }

        public static bool IsAvailable()
        {
            return (fetched || HeyzapAds.started) && AdAvailable;
        }

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        // A watched ad: "show", then the result, then "hide", all at once.
        public static void Show()
        {
            if (!IsAvailable())
            {
                EngineHost.Print("Heyzap: incentivized ad not available");
                Report("failed");
                return;
            }
            EngineHost.Print("Heyzap: incentivized ad shown (watched)");
            Report("show");
            Report("incentivized_result_complete");
            Report("hide");
        }

        // Each state is its own callback, as from the SDK: a listener that throws does not stop the next.
        static void Report(string state)
        {
            if (listener == null)
                return;
            try
            {
                listener(state, "");
            }
            catch (Exception e)
            {
                EngineHost.Print("Heyzap: ad listener failed on \"" + state + "\": " + e.GetType().Name + ": " + e.Message);
            }
        }
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_BOTTOM = "bottom";

        public string Position = POSITION_BOTTOM;
    }

    public static class HZBannerAd
    {
        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            EngineHost.Print("Heyzap: banner shown (" + (options != null ? options.Position : HZBannerShowOptions.POSITION_BOTTOM) + ")");
        }

        public static void Hide()
        {
            EngineHost.Print("Heyzap: banner hidden");
        }

        public static void Destroy()
        {
            EngineHost.Print("Heyzap: banner destroyed");
        }
    }
}
