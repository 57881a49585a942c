namespace Framework
{
    public static class AppConfig
    {
        /// <summary>
        /// Stem of the data pack files: game.data, game.txt, game_hotfix.data.
        /// </summary>
        public static string DataDirectoryName { get; } = "game";

        /// <summary>
        /// Localisation switch: ResManager.Translate looks texts up only while it is on.
        /// </summary>
        public static bool IsEnabledByDefault { get; } = true;

        /// <summary>
        /// Servers on this machine until the game (or UIDebugView's host switch) sets others.
        /// </summary>
        public static string ApiUrl { get; set; } = "http://127.0.0.1/api.php";
        public static string ReportUrl { get; set; } = "http://127.0.0.1/report.php";
        public static string HotfixUrl { get; set; } = "http://127.0.0.1/hotfix/com.example.cardgame";

        /// <summary>
        /// The online host UIDebugView's host switch goes to when the game starts on the internal one.
        /// </summary>
        public static string OnlineHost { get; } = "127.0.0.1";

        /// <summary>
        /// Lets UIDebugView download a hot fix.
        /// </summary>
        public static bool DebugMode { get; } = true;
    }
}
