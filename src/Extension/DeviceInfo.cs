using UnityEngine;

namespace Extension
{
    public static class DeviceInfo
    {
        /// <summary>
        /// The game has texts in English and Indonesian; any other device language gets English.
        /// </summary>
        public static string GetLanguageCode()
        {
            return Application.systemLanguage == SystemLanguage.Indonesian ? "id" : "en";
        }
    }
}
