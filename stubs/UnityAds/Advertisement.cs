// Stand-in for the Unity Ads service (UnityEngine.Advertisements): every placement is ready, and a
// shown ad plays to its end at once; it prints what it shows.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions options = null)
        {
            Console.WriteLine("[ads] unity video " + placementId + " shown");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
