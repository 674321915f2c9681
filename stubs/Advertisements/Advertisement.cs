// Stand-in for Unity Ads (UnityEngine.Advertisements): no ads are shown; Show answers at once with a host-chosen result. Not the library.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool s_initialized;

        /// <summary>HOST: the result every later Show reports (default Finished; not reset by Show).</summary>
        public static ShowResult StandInNextResult { get; set; } = ShowResult.Finished;

        /// <summary>HOST: forgets Initialize and sets StandInNextResult back to Finished.</summary>
        public static void StandInReset()
        {
            s_initialized = false;
            StandInNextResult = ShowResult.Finished;
        }

        public static bool isSupported { get { return true; } }

        public static void Initialize(string gameId, bool testMode)
        {
            s_initialized = true;
        }

        /// <summary>True once Initialize was called.</summary>
        public static bool IsReady(string placementId) { return s_initialized; }

        /// <summary>Calls options.resultCallback at once with StandInNextResult (Failed before Initialize).</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            var result = s_initialized ? StandInNextResult : ShowResult.Failed;
            Debug.Log("[Advertisement] stand-in ad '" + placementId + "': " + result);
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}
