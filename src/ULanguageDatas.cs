/*
 * Holds the language choices as a public array, each entry pairing a Unity SystemLanguage with a
 * short code string; the field initialiser supplies four defaults.
 */
using UnityEngine;

namespace BeldeVia
{
    // the language list the WndLanguage prefab carries
    public class ULanguageDatas : MonoBehaviour
    {
        public LanguageSelecteData[] data = new LanguageSelecteData[]
        {
            new LanguageSelecteData(SystemLanguage.English, "en"),
            new LanguageSelecteData(SystemLanguage.ChineseTraditional, "ch"),
            new LanguageSelecteData(SystemLanguage.Japanese, "jp"),
            new LanguageSelecteData(SystemLanguage.Korean, "kr"),
        };
    }
}
