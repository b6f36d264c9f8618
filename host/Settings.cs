using System;
using Renvetra.Onyx.Unity.Utils;

namespace Host
{
    /// <summary>
    /// What the host is told at start: where the servers' stand-in listens and the Onyx game id.
    /// Scene files read it for the URL fields they set.
    /// </summary>
    public static class Settings
    {
        public static string ServerUrl = "http://127.0.0.1:18080";
        public static string GameId = "1";

        /// <summary>
        /// The same path on the stand-in server: "https://downloads.example/a/b.xml" becomes
        /// ServerUrl + "/a/b.xml".
        /// </summary>
        public static string OnServer(string url)
        {
            return ServerUrl.TrimEnd('/') + new Uri(url).AbsolutePath;
        }

        /// <summary>
        /// Points the SDK's plain (non-scene) settings at the server.
        /// </summary>
        public static void Apply()
        {
            ServerApiUrl api = ServerApiUrl.Instance;
            api.ServerUrl = OnServer(api.ServerUrl);
            api.ServerLeaderboardUrl = OnServer(api.ServerLeaderboardUrl);
            api.ServerAchievementUrl = OnServer(api.ServerAchievementUrl);
            api.ServerVoucherUrl = OnServer(api.ServerVoucherUrl);
            api.ServerMarketUrl = OnServer(api.ServerMarketUrl);
        }
    }
}
