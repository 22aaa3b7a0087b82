/*
 * Runs a window for picking the interface language. On first open or show, it reads the language
 * entries from a component on the window object. It clones a hidden template button once per entry
 * into a two-column grid and marks the stored language by moving a flag under that language's
 * button. Clicking a language button only moves the flag and records the pending choice. Apply
 * hides the window, stores the choice, sets the localization font and language, then reapplies
 * fonts to labels and relocalizes texts, with each pass broadcasting a message.
 */
using UnityEngine;
using BeldeVia;

namespace BeldeVia
{
    /// <summary>
    /// 语言选择窗口，切换界面语言并刷新所有文本
    /// </summary>
    public class WndLanguage : Window<WndLanguage>
    {
		/// <summary>
		/// Language entries filled by Init; empty before then and set to null by OnClose, so
		/// lookups here check for both.
		/// </summary>
		private LanguageSelecteData[] data = new LanguageSelecteData[0];

		/// <summary>
		/// Hidden template button; its local position gives the first column's x and the first
		/// row's y for every clone.
		/// </summary>
		private UIButton Button_Language;


		private Transform theAnchor;
		private Transform theSelected_Flag;
		private UIButton[] language_Buttons;


		/// <summary>
		/// Language picked but not yet applied; Apply compares it with the language stored in the
		/// game data manager.
		/// </summary>
		private SystemLanguage  thetheSelected_Language;

		/// <summary>
		/// Ensures the template lookups and button cloning run once per window instance, although
		/// both OnOpen and OnShow call Init.
		/// </summary>
		private bool hasInit = false;

        public WndLanguage()
        {

        }
        public override string PrefabName
        {
            get { return "WndLanguage"; }
        }

		public void Init()
		{
			if(!hasInit)
			{
				theSelected_Flag = mWndObject.transform.FindChild("Selected_Flag");
				theAnchor = mWndObject.transform.FindChild("Anchor");
				Button_Language = UButton("Button_Language");
                                
                // Requires a ULanguageDatas component on the window object; if it is absent,
                // GetComponent returns null and reading data throws.
                data = mWndObject.GetComponent<ULanguageDatas>().data;
                InitLanguageBtns();
                // The template is hidden only after cloning, so the clones start active while the
                // template itself stays out of view.
                Button_Language.gameObject.SetActive(false);
                
                hasInit = true;

			}
		}
		
		private void InitLanguageBtns()
		{

			// Destroys clones from any earlier call before rebuilding, so repeated calls do not
			// stack buttons.
			if(language_Buttons != null && language_Buttons.Length > 0)
			{
				for(int i = 0;i < language_Buttons.Length;i++)
				{
					if(language_Buttons[i] != null)
					{
						GameObject.Destroy(language_Buttons[i].gameObject);
					}
				}
			}

			language_Buttons = new UIButton[data.Length];

            GameObject obj = null;
			for(int i = 0;i < data.Length;i++)
			{
                obj = GameObject.Instantiate(Button_Language.gameObject) as GameObject;
							
				obj.transform.parent = theAnchor;
				obj.SetActive(true);
				// The index suffix is what OnClicked parses back to find the matching entry and
				// button.
				obj.name = "Button_Language_"+i;
				language_Buttons[i] = obj.GetComponent<UIButton>();
				language_Buttons[i].normalSprite = data[i].sButtonSpriteName;
				language_Buttons[i].hoverSprite =  data[i].sButtonSpriteName;
				language_Buttons[i].pressedSprite = data[i].sButtonSpriteName;
				language_Buttons[i].disabledSprite = data[i].sButtonSpriteName;
				obj.GetComponent<UISprite>().MakePixelPerfect();

				Vector3 pos = Button_Language.transform.localPosition;
				
				// Even indices use the template's x and odd ones mirror it; i/2 picks the row, 100
				// units apart. With the template at (150, 80), index 0 lands at (150, 80), index 1
				// at (-150, 80) and index 2 at (150, -20).
				if(i % 2 == 0)
				{
					obj.transform.localPosition = new Vector3(pos.x,pos.y - (i/2)*100,0);
				}
				else
				{
					obj.transform.localPosition = new Vector3(-1 * pos.x,pos.y - (i/2)*100,0);
				}
				// Routes clone clicks to OnClicked, which recognises them by the name prefix.
				obj.GetComponent<UIEventListener>().onClick += OnClicked;
			}
		}

		///////////////////////////////////////////////////函数///////////////////////////////////////////////////
		protected override bool OnOpen()
        {
			Init();
			RefreshLanguageInfo();
            return true;
        }
        protected override bool OnShow()
        {
			Init();
			RefreshLanguageInfo();
            return true;
        }
        protected override bool OnClose()
        {
            data = null;
			return true;
        }
        protected override void OnClicked(GameObject go)
        {
			// Plays for every click, before any button is told apart.
			Singleton<AudioManager>.Instance.Play("Audio_Button_True",3);
			
            switch (go.name)
            {
			case "Button_Close":
				Hide();

				break;
			case "Button_Apply":
			{
				Hide();
				
				// Applying the language already stored returns early, so no refresh happens and no
				// message is sent.
				if((int)thetheSelected_Language == Singleton<GameDataManager>.Instance.LanguageEnum)
				{
					return;
				}
	
                // Each case sets the font and language key directly; unlisted languages fall back
                // to English, and Unknown also logs a warning.
                switch (thetheSelected_Language)
                {
                    case SystemLanguage.Korean:
                    {
                        Localization.font = "font_kr";
                        Localization.language = "kr";
                        Singleton<GameDataManager>.Instance.LanguageEnum = (int)SystemLanguage.Korean;
                    }
                        break;
                    case SystemLanguage.Japanese:
                    {
                        Localization.font = "font_jp";
                        Localization.language = "jp";
                        Singleton<GameDataManager>.Instance.LanguageEnum = (int)SystemLanguage.Japanese;
                    }
                        break;
                    case SystemLanguage.ChineseTraditional:
                    {
                        Localization.font = "font_ch";
                        Localization.language = "ch";
                        Singleton<GameDataManager>.Instance.LanguageEnum = (int)SystemLanguage.ChineseTraditional;
                    }
                        break;
                    case SystemLanguage.English:
                    {
                        Localization.font = "font_en";
                        Localization.language = "en";
                        Singleton<GameDataManager>.Instance.LanguageEnum = (int)SystemLanguage.English;
                    }
                        break;
                    case SystemLanguage.Unknown:
                    {
                        Localization.font = "font_en";
                        Localization.language = "en";
                        Singleton<LogManager>.Instance.Log("Unknown system language!!!", LogManager.ELogLevel.ELL_Core, LogManager.ELogType.ELT_Warning, "Default");
                        Singleton<GameDataManager>.Instance.LanguageEnum = (int)SystemLanguage.English;
                    }
                        break;
                    default:
                    {
                        Localization.font = "font_en";
                        Localization.language = "en";
                        Singleton<GameDataManager>.Instance.LanguageEnum = (int)SystemLanguage.English;
                    }
                        break;
                }
					
				// If an entry matches the new language, RefreshLanguageInfo then overrides the
				// font and key with that entry's values.
				RefreshLanguageInfo();
				ResetAllUILabelActiveTrue();
				ResetAllUILocalizeActiveTrue();

				}
			   break;
                  
            }
			
			// Checked after the switch; 16 is the length of "Button_Language_", so
			// "Button_Language_3" gives index 3.
			if(go.name.StartsWith("Button_Language_"))
			{
				int index = int.Parse( go.name.Substring(16));
				SetParentStandard(theSelected_Flag,language_Buttons[index].transform);
				thetheSelected_Language = data[index].eLanguage;
			}


        }

		//刷新当前一些界面显示数据，主要是按钮
		public void RefreshLanguageInfo()
		{
			// A result of -1 (no matching entry, or data empty or null) leaves the flag and
			// localization unchanged.
			int tempIndex = GetDataIndexBySystemLanguage((SystemLanguage)Singleton<GameDataManager>.Instance.LanguageEnum);
			
			if(tempIndex >= 0)
			{
				// Indexes line up because the buttons were built from the same data array.
				SetParentStandard(theSelected_Flag,language_Buttons[tempIndex].transform);
				thetheSelected_Language = (SystemLanguage)Singleton<GameDataManager>.Instance.LanguageEnum;
				Localization.language = data[tempIndex].sLanguage;
				Localization.font = data[tempIndex].sFontName;
			}
		}

		/// <summary>
		/// Returns the first match, so with duplicate languages the earlier entry wins.
		/// </summary>
		private int GetDataIndexBySystemLanguage(SystemLanguage theSystemLanguage)
		{
			if(data != null && data.Length > 0)
			{
				for(int i = 0 ; i < data.Length ; i++)
				{
					if(data[i] != null && data[i].eLanguage == theSystemLanguage)
					{
						return i;
					}
				}
			}
                        
			return -1;
                            
		}
                    

		//把原先的挂到指定的节点下，并且坐标置0
		private void SetParentStandard( Transform tempT, Transform tParent)
		{
			// Unity's bool conversion also treats destroyed objects as missing.
			if(!tempT || !tParent)
			{
				return;
			}

			// Resetting local position and scale after reparenting makes the flag sit at its
			// button's origin at unit scale.
			tempT.parent = tParent;
			tempT.localPosition = Vector3.zero;
			tempT.localScale = Vector3.one;
		}

		/*刷新所有UILocalize***/
		public static void ResetAllUILocalizeActiveTrue()
		{
			// FindObjectsOfType returns only active objects, so inactive localized texts are not
			// refreshed here.
			object[] theLabels = GameObject.FindObjectsOfType(typeof(UILocalize));
			
			UILocalize tempLabel = null;
			
			for(int i = 0 ; i < theLabels.Length ; i++)
			{
				if(theLabels[i]!= null)
				{
					tempLabel = theLabels[i] as UILocalize;

					if(tempLabel != null)
					{
						tempLabel.OnLocalize();
					}
				}
			}

			// Both reset methods send this message, so a single Apply broadcasts it twice.
			Message msg = new Message("SelectedAnothorLanguage");
			Singleton<MsgManager>.Instance.SendMessage(msg);
		}
		/*刷新所有Label的字体，FontAttack除外***/
		public static void ResetAllUILabelActiveTrue()
		{
			object[] theLabels = GameObject.FindObjectsOfType(typeof(UILabel));
			
			UILabel tempLabel = null;
			
			for(int i = 0 ; i < theLabels.Length ; i++)
			{
				if(theLabels[i]!= null)
				{
					tempLabel = theLabels[i] as UILabel;
					if(tempLabel != null)
					{
						// Labels with no font, or a font not named "FontAttack", get the current
						// language font; FontAttack labels keep theirs.
						if(tempLabel.bitmapFont == null)
						{
							tempLabel.bitmapFont = LanguageMgr.Instance.GetUIFont();
						}
						else if( tempLabel.bitmapFont!= null && tempLabel.bitmapFont.name != "FontAttack")
						{
							tempLabel.bitmapFont = LanguageMgr.Instance.GetUIFont();
						}
					}
				}
			}

			Message msg = new Message("SelectedAnothorLanguage");
			Singleton<MsgManager>.Instance.SendMessage(msg);
		}
    }
}
