/*
 * Shows an equipment upgrade success panel with the item's icon and quality frame as a
 * before-and-after pair, its old and new level, and rows for the buffs gained. OnOpen caches the
 * sprites and labels once. Each show resets them through Init and replays the fade tween on
 * Widget_Upsuccess. SetShowInfo fills the panel and has to run after the window is shown, since
 * OnShow's Init clears the text. Closing runs tweenfinishaction once and then clears it.
 */
namespace BeldeVia
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class WndEquipUpSuccess : Window<WndEquipUpSuccess>
    {
        public Action tweenfinishaction;
        private UILabel mlabeltext1;
        private UILabel mlabeltext2;
        private UILabel mlabeltext3;
        private UILabel mlabeltext4;
        private UISprite mSpriteObeject;
        private UILabel mSpriteOrgLevel;
        private UISprite mSpriteOrgObeject;
        private UISprite mSpriteOrgQuality;
        private UILabel mSpriteLevel;
        private UISprite mSpriteQuality;
        private UISprite mSpriteup1;
        private UISprite mSpriteup2;
        private UISprite mSpriteup3;
        private UISprite mSpriteup4;
        private List<TweemPRA> mTweemPRAList = new List<TweemPRA>();
        private UIWidget mWidgetSuccess;
        /// <summary>
        /// Last row slot filled. Row 1 carries the level text, so buffs start from row 2.
        /// </summary>
        private int index = 1;

        public override string PrefabName
        {
            get
            {
                return "WndEquipUpSuccess";
            }
        }

        protected override bool OnClose()
        {
            if (this.tweenfinishaction != null)
            {
                this.tweenfinishaction();
                this.tweenfinishaction = null;
            }
            this.mTweemPRAList.Clear();
            return false;
        }

        protected override void OnClicked(GameObject go)
        {
            if (go.name == "Button_black")
            {
                this.Close();
            }
        }

        protected override bool OnOpen()
        {
            this.mSpriteup1 = this.Sprite("Sprite_Up1");
            this.mSpriteup2 = this.Sprite("Sprite_Up2");
            this.mSpriteup3 = this.Sprite("Sprite_Up3");
            this.mSpriteup4 = this.Sprite("Sprite_Up4");
            this.mlabeltext1 = this.Label("Label_text1");
            this.mlabeltext2 = this.Label("Label_text2");
            this.mlabeltext3 = this.Label("Label_text3");
            this.mlabeltext4 = this.Label("Label_text4");
            this.mSpriteObeject = this.Sprite("Sprite_Object");
            this.mSpriteQuality = this.Sprite("Sprite_Quality");
            this.mSpriteLevel = this.Label("Label_Level");
            this.mSpriteOrgObeject = this.Sprite("Sprite_OrgObject");
            this.mSpriteOrgQuality = this.Sprite("Sprite_OrgQuality");
            this.mSpriteOrgLevel = this.Label("Label_OrgLevel");
            this.Init();
            this.mWidgetSuccess = this.UWidget("Widget_Upsuccess");
            return true;
        }

        protected override void OnTweenFinished(GameObject go, UITweener t)
        {
        }

        /// <summary>
        /// Clears all four labels and hides rows 2 to 4, so buffs left over from a previous showing
        /// disappear. Row 1's sprite alpha is left untouched.
        /// </summary>
        private void Init()
        {
            this.index = 1;
            this.mlabeltext1.text = string.Empty;
            this.mlabeltext2.text = string.Empty;
            this.mlabeltext3.text = string.Empty;
            this.mlabeltext4.text = string.Empty;
            this.mSpriteup2.alpha = 0f;
            this.mSpriteup3.alpha = 0f;
            this.mSpriteup4.alpha = 0f;
        }

        public void PlayAnim()
        {
        }

        /// <summary>
        /// The passed level is one above the level shown as the result. For level 5, the new label
        /// reads 4, the original label reads 3, and row 1 reads the 1040007 text with 4. At level 2
        /// or below, the original label is left blank. Icon and quality are the same on both sides,
        /// with the quality value indexing GameDataManager.QualityIconStr.
        /// </summary>
        public void SetShowInfo(List<string> buffs, uint level, string iconname, uint qualityvalue)
        {
            this.mSpriteObeject.spriteName = iconname;
            this.mSpriteOrgObeject.spriteName = iconname;
            this.mSpriteOrgQuality.spriteName = GameDataManager.QualityIconStr[(int) qualityvalue];
            this.mSpriteQuality.spriteName = GameDataManager.QualityIconStr[(int) qualityvalue];
            this.mSpriteOrgLevel.text = (level <= 2) ? string.Empty : (string.Empty + (level - 2));
            this.mSpriteLevel.text = string.Empty + (level - 1);
            this.mlabeltext1.text = string.Format("{0}：{1}", Localization.Get("1040007", true), level - 1);
            // Each buff pre-increments index, so two buffs fill rows 2 and 3. Rows are found by
            // name on every pass.
            foreach (string str in buffs)
            {
                this.index++;
                BuffDataEntity entity = new BuffDataEntity(str);
                this.Sprite(string.Format("Sprite_Up{0}", this.index)).alpha = 1f;
                this.Label(string.Format("Label_text{0}", this.index)).text = Localization.Get(entity.Name, true);
            }
        }

        public void SetShowInfo(string s)
        {
            this.Sprite(string.Format("Sprite_Up{0}", 1)).alpha = 1f;
            this.Label(string.Format("Label_text{0}", 1)).text = s;
        }

        /// <summary>
        /// Activates the widget at full alpha and rewinds its TweenAlpha before playing it forward,
        /// so every show replays the fade from the start rather than resuming a finished tween.
        /// </summary>
        public void ShowUpSuccess()
        {
            this.mWidgetSuccess.gameObject.SetActive(true);
            this.mWidgetSuccess.alpha = 1f;
            this.mWidgetSuccess.GetComponent<TweenAlpha>().ResetToBeginning();
            this.mWidgetSuccess.GetComponent<TweenAlpha>().PlayForward();
        }

        protected override bool OnShow()
        {
            this.Init();
            this.ShowUpSuccess();
            return base.OnShow();
        }
    }
}
