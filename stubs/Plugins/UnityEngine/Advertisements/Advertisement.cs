// Stand-in for Unity Ads' Advertisement (engine-built-in API of Unity 5): initialized a moment
// after Initialize, every zone ready once initialized; a shown ad is printed and finishes after a
// moment of game time.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public enum DebugLevel
        {
            None
        }

        private const float InitializeSeconds = 0.5f;
        private const float ShowSeconds = 1.5f;

        private static bool s_testMode;

        public static DebugLevel debugLevel { get; set; }

        // what the next shown ad reports, when a test's own call sets it: Skipped is a user closing it early
        public static ShowResult? nextResult;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string appId, bool testMode)
        {
            if (isInitialized)
                return;
            s_testMode = testMode;
            PluginDelay.after(InitializeSeconds, () =>
            {
                isInitialized = true;
                Debug.Log("[Unity Ads] initialized game " + appId + (testMode ? " in test mode" : ""));
            });
        }

        public static bool IsReady(string zoneId)
        {
            return isInitialized;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            bool ready = IsReady(zoneId);
            ShowResult result = ready ? nextResult ?? ShowResult.Finished : ShowResult.Failed;
            nextResult = null;
            if (ready)
                Debug.Log("[Unity Ads] showing " + (zoneId ?? "default zone") + (s_testMode ? " (test ad)" : ""));
            PluginDelay.after(ready ? ShowSeconds : 0f, () =>
            {
                if (options != null && options.resultCallback != null)
                    options.resultCallback(result);
            });
        }
    }
}
