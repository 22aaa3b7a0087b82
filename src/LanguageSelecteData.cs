/*
 * Serializable language entry that builds its font and button sprite names from a language code.
 * For example, the code en gives font_en and Button_Language_en.
 */
using System;
using UnityEngine;

namespace BeldeVia
{
    [Serializable]
    public class LanguageSelecteData
    {
        public SystemLanguage eLanguage;
        public string sLanguage;
        public string sFontName;
        public string sButtonSpriteName;

        public LanguageSelecteData(SystemLanguage language, string code)
        {
            eLanguage = language;
            sLanguage = code;
            sFontName = "font_" + code;
            sButtonSpriteName = "Button_Language_" + code;
        }
    }
}
