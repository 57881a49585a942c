using UnityEngine;

namespace Extension
{
    /// <summary>
    /// The game's log, reached from Lua as XDebug.
    /// </summary>
    public static class Logger
    {
        public static void LogDebug(string message)
        {
            Debug.Log(message);
        }

        public static void LogError(string message)
        {
            Debug.LogError(message);
        }

        /// <summary>
        /// Stops in the debugger when one is attached; otherwise does nothing.
        /// </summary>
        public static void DebugBreak()
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }
        }
    }
}
