// Stand-in for Unity Ads (UnityEngine.Advertisements): no network; it keeps its state and prints what
// would be shown.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isSupported = true;
        public static bool isInitialized;

        public static void Initialize(string gameId, bool testMode)
        {
            // Initialized at once; Unity Ads initializes asynchronously.
            isInitialized = true;
            Console.WriteLine("ad: unity ads initialized for " + gameId);
        }

        public static bool IsReady() => isInitialized;

        public static void Show() => Console.WriteLine("ad: unity ad shown");
    }
}
