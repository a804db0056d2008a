using UnityEngine;

namespace Localization
{
    public class LTLocalization
    {
        /// <summary>
        /// The game language's code in lower case, from the system language; "en" for a language
        /// the game has no texts for.
        /// </summary>
        public static string GetLanguage()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean: return "kr";
                case SystemLanguage.Japanese: return "ja";
                case SystemLanguage.ChineseTraditional: return "tw";
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified: return "cn";
                case SystemLanguage.French: return "fr";
                case SystemLanguage.German: return "de";
                case SystemLanguage.Indonesian: return "id";
                case SystemLanguage.Thai: return "th";
                default: return "en";
            }
        }
    }
}
