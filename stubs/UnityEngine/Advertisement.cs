// Stand-in for Unity's ad service: ready for any placement once initialized, and says which ad
// it shows.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        private static bool initialized;

        public static bool isSupported => true;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId) => initialized;

        public static void Show(string placementId)
        {
            Console.WriteLine("ad: " + placementId);
        }
    }
}
