// Stand-in for the ad network's kit: no ad is fetched or shown. A video prints its placement and
// reports that it was watched to the end; a banner prints when it is shown and hidden.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public static class Advertisement
    {
        public static void Show(string placementId, Action<ShowResult> resultCallback)
        {
            Console.WriteLine("ad video " + placementId);
            resultCallback?.Invoke(ShowResult.Finished);
        }

        public static void ShowBanner(string placementId) => Console.WriteLine("ad banner " + placementId + " shown");
        public static void HideBanner() => Console.WriteLine("ad banner hidden");
    }
}
