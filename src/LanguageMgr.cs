/*
 * Loads the font prefab named by the current localization setting and returns its UIFont, or null
 * when loading yields nothing.
 */
using UnityEngine;

namespace BeldeVia
{
    public class LanguageMgr : Singleton<LanguageMgr>
    {
        public UIFont GetUIFont()
        {
            GameObject font = Singleton<ResourceManager>.Instance.LoadGameObject(Localization.font) as GameObject;
            return font != null ? font.GetComponent<UIFont>() : null;
        }
    }
}
