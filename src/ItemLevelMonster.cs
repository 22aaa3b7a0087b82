/*
 * One monster cell of the monster handbook. SetItemLevelMonster fills it either as locked
 * (placeholder icon, lock background, "????") or as unlocked (quality background, localized name,
 * handbook icon). UpdateTaskStatus then shows at most one of two badges, based on the player's
 * kill counts. Clicking an unlocked cell hides the handbook window and brings up the info window
 * for this monster.
 */
using System;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 怪物图鉴Item类。
    /// </summary>
    public class ItemLevelMonster : WindowItem
    {
        #region 构造函数...

        public ItemLevelMonster(WindowBase owner, GameObject parent, string rename)
            : base(owner, parent, rename)
        {
            this.mSprite_bg = Sprite("Sprite_bg");
            this.mLabel_name = Label("Label_name");
            this.mButton_Select = Button("Button_Select");
            this.mSpriteMark = Sprite("Sprite_Mark");
            this.mSpritePoint = Sprite("Sprite_Point");
            this.mSpriteIcon = Sprite("Sprite_Icon");
            this.mSpriteDefaultIcon = Sprite("Sprite_DefaultIcon");
        }
        #endregion

        #region Method

        public override string PrefabName
        {
            get { return "ItemLevelMonster"; }
        }
        public string ID
        {
            get { return mId; }
        }
        public bool IsLock
        {
            get { return mIsLock; }
        }
        /// <summary>
        /// A click on a locked cell is ignored before any sound plays. The info window is shown if
        /// it already exists, otherwise opened, and only after that is it initialised with this
        /// monster's id.
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Select":
                    if (mIsLock)
                    {
                        return;
                    }
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", (int)AudioChannel.UI);
                    Window<WndLevelMonsterHandbook>.Instance.Hide();
                    if (Window<WndLevelMonsterInfo>.Exist)
                    {
                        Window<WndLevelMonsterInfo>.Instance.Show();
                    }
                    else
                    {
                        Window<WndLevelMonsterInfo>.Instance.Open(true);
                    }
                    Window<WndLevelMonsterInfo>.Instance.Init(mId);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Call this before UpdateTaskStatus or any click, since it sets mId and mMonster. mMonster
        /// is loaded even for locked cells, so the kill target is always known. The unlocked
        /// background name is built from Quality; for example, quality 3 gives
        /// "ui_level_monster_quality_3".
        /// </summary>
        public void SetItemLevelMonster(bool isLock, string id)
        {
            this.mId = id;
            this.mIsLock = isLock;
            this.mMonster = DataContainer<string, Deploy.MONSTER>.Instance[mId];
            this.mSpriteDefaultIcon.gameObject.SetActive(isLock);
            this.mSpriteIcon.gameObject.SetActive(!isLock);
            if (isLock)
            {
                mSprite_bg.spriteName = "ui_level_monster_lock";
                mLabel_name.text = "????";
            }
            else
            {
                Deploy.MONSTER monsterItemMap = DataContainer<string, Deploy.MONSTER>.Instance.Items[mId];
                this.mSprite_bg.spriteName = "ui_level_monster_quality_" + monsterItemMap.Quality;
                this.mLabel_name.text = Localization.Get(monsterItemMap.Name);
                this.mSpriteIcon.spriteName = monsterItemMap.HandbookIcon;
            }
            UpdateTaskStatus();
        }

        /// <summary>
        /// MonsterHandbook, MonsterHandbookKillAmount and MonsterHandbookKillBonus are read as
        /// parallel lists that share mId's index. The mark shows while kills are below
        /// KillBonusAmount. The point shows once kills reach that target and the bonus flag is
        /// still false. For example, with a target of 50: 30 kills shows the mark; 50 kills with
        /// the flag false shows the point; with the flag true, neither shows. Locked cells never
        /// show either badge.
        /// </summary>
        public void UpdateTaskStatus()
        {
            int index = Singleton<GameDataManager>.Instance.MonsterHandbook.IndexOf(mId);
            this.mSpriteMark.gameObject.SetActive(!IsLock && Singleton<GameDataManager>.Instance.MonsterHandbookKillAmount[index] < mMonster.KillBonusAmount);
            this.mSpritePoint.gameObject.SetActive(!IsLock && (!Singleton<GameDataManager>.Instance.MonsterHandbookKillBonus[index]) && (!(Singleton<GameDataManager>.Instance.MonsterHandbookKillAmount[index] < mMonster.KillBonusAmount)));
        }

        #endregion

        #region Field

        // Data
        private UISprite mSpritePoint;
        private UISprite mSpriteMark;
        private UISprite mSpriteDefaultIcon;
        private UISprite mSpriteIcon;
        private UISprite mSprite_bg;
        private UILabel mLabel_name;
        private BoxCollider mButton_Select;
        private Deploy.MONSTER mMonster;
        private string mId;
        private bool mIsLock;

        #endregion
    }
}
