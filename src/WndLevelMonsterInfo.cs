/*
 * Shows the detail page for one monster. Init stores the monster ID, builds a rotatable 3D model
 * of it and fills the name, quality sprite, stat stars, descriptions and kill-bonus display from
 * the MONSTER table. The kill counter and the claim button are driven by GameDataManager's
 * handbook lists at the position of this ID. Claiming grants each configured bonus item and lists
 * them in WndGetGoods. Hiding destroys the model and releases ArcBall, and showing again rebuilds
 * the model from the stored ID, so the ID outlives a hide while the unit does not.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BeldeVia.Deploy;

namespace BeldeVia
{
    /// <summary>
    /// 怪物图鉴页面WndLevelMonsterInfo
    /// </summary>
    public class WndLevelMonsterInfo : Window<WndLevelMonsterInfo>
    {
        #region 常量定义
        /// <summary>
        /// Spawn position handed to CreateUnit; GenerateModle then moves the model to the monster's
        /// configured ShowPos.
        /// </summary>
        public static readonly Vector3 mPosition = new Vector3(-4.85f, -0.7319881f, -2.79f);
        private readonly string MONSTERQUALITYSPRITENAME_EPIC = "ui_weapon_role_quality_epic";//当前怪物阶级
        private readonly string MONSTERQUALITYSPRITENAME_LEGENDARY = "ui_weapon_role_quality_legendary";
        private readonly string MONSTERQUALITYSPRITENAME_NORMAL = "ui_weapon_role_quality_normal";
        private readonly string MONSTERQUALITYSPRITENAME_RARE = "ui_weapon_role_quality_rare";
        private readonly string MONSTERQUALITYSPRITENAME_UNCOMMON = "ui_weapon_role_quality_uncommon";
        /// <summary>
        /// Kill count over required kills, e.g. "8/10".
        /// </summary>
        private readonly string FORMATMONSTERKILLAMOUNT = "{0}/{1}";
        #endregion

        #region 成员变量
        /// <summary>
        /// The displayed model unit; it is null whenever no model exists, and OnShow uses that to
        /// decide whether to rebuild.
        /// </summary>
        private Unit mCurUnit;
        private UISprite mSpriteQuality;//怪物品阶
        private UISprite mSpriteImportant;
        private UISprite mSpriteKillBonusDiamond;
        private UILabel mLabelName;//怪物名
        private UILabel mLabelSkillDes;//技能描述
        private UILabel mLabelStoryDes;//背景描述s
        private UILabel mLabelMonsterFrom;//描述
        private UILabel mLabelMonsterKillAmount;//怪物击杀数量
        private UILabel mLabelKillBonus;
        private UILabel mLabelGet;//领取标签
        private UIGrid mGridHP;//怪物属性面板
        private UIGrid mGridATK;
        private UIGrid mGridSpeed;
        private UIGrid mGridRange;
        private UIButton mButtonGet;//领取按钮
        /// <summary>
        /// Stays empty until Init runs; OnShow rebuilds nothing while it is empty.
        /// </summary>
        private string mMonsterResId = string.Empty;//当前怪物ID
        private MONSTER mMonster;//当前怪物资源
        #endregion

        #region Window必须函数
        public WndLevelMonsterInfo() { }
        public override string PrefabName { get { return "WndLevelMonsterInfo"; } }
        protected override bool OnOpen()
        {
           
                // Runs before the controls are looked up, since it touches only UnitManager.
                PreparePanel();
                RegisterControl();
                
            
            return true;
        }
        /// <summary>
        /// 预加载角色
        /// </summary>
        private void PreparePanel()
        {
            // The monster unit with ID "1" is created and destroyed at once, and no reference to
            // it is kept; only the side effects of creating it remain.
            mCurUnit = Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_Monster, ECampType.EFT_Friend, "1", mPosition);//创建一个怪物加载资源
            Singleton<UnitManager>.Instance.DestroyUnit(mCurUnit);
            mCurUnit = null;
        }

        protected override bool OnShow()
        {
            //该界面隐藏人物
            Message msg = new Message("UI_HideRole");
            // Sent on every show, before any model is rebuilt.
            Singleton<MsgManager>.Instance.SendMessage(msg);
            if (mMonsterResId != string.Empty)
            {
                // OnHide destroys the unit but keeps mMonsterResId, so a later show calls Init
                // again with the same ID and rebuilds both the model and the page.
                if (mCurUnit == null)
                {
                    Init(mMonsterResId);
                }
            }
            return base.OnShow();
        }
        private void RegisterControl()
        {
            mSpriteImportant = Sprite("Sprite_Important");
            mSpriteQuality = Sprite("Sprite_Quality");
            mLabelName = Label("Label_Name");
            mLabelSkillDes = Label("Label_SkillDes");
            mLabelStoryDes = Label("Label_StoryDes");
            mLabelMonsterFrom = Label("Label_MonsterFrom");
            mGridHP = Grid("Grid_HP");
            mGridATK = Grid("Grid_ATK");
            mGridSpeed = Grid("Grid_Speed");
            mGridRange = Grid("Grid_Range");
            mLabelMonsterKillAmount = Label("Label_KillAmount");
            mButtonGet = UButton("Button_Get");
            mLabelKillBonus = Label("Label_KillBonus");
            mLabelGet = Label("Label_Get");
            mSpriteKillBonusDiamond = Sprite("Sprite_KillBonus_Diamond");
        }
        protected override bool OnClose()
        {
            return false;
        }
        protected override bool OnHide()
        {
            //物体销毁
            if (mCurUnit != null)
            {
                // The model is destroyed on hide and ArcBall is unbound, so no rotation binding
                // stays on a destroyed object.
                Singleton<UnitManager>.Instance.DestroyUnit(mCurUnit);
                mCurUnit = null;
            }
            Singleton<ArcBall>.Instance.Unbind();
            return base.OnHide();
        }
        #endregion

        #region 事件
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Return":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn");
                    Hide();
                    // Returning goes back to the handbook, whose OnShow refreshes its lock flags
                    // and unlocked count.
                    Window<WndLevelMonsterHandbook>.Instance.Show();
                    break;
                case "Button_Get":
                    OnGetClick();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 领取按钮按下
        /// </summary>
        private void OnGetClick()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True");
            // Rewards are granted only when GetKillBonus returns true; the button and counter are
            // refreshed in either case.
            if (Singleton<GameDataManager>.Instance.GetKillBonus(mMonsterResId))
            {
                //领取
                List<string> id = new List<string>();
                List<int> count = new List<int>();
                // KillBonusIdList and KillBonusAmountList are read as parallel lists, so entry i
                // of one pairs with entry i of the other.
                for (int i = 0; i < mMonster.KillBonusIdList.Count; i++)
                {
                    string bonusid = mMonster.KillBonusIdList[i];
                    uint amount = mMonster.KillBonusAmountList[i];
                    ITEM_MAP bonus = DataContainer<string, ITEM_MAP>.Instance[bonusid];
                    Singleton<GameDataManager>.Instance.AddItemMap(bonusid, amount);
                    id.Add(bonusid);
                    // Amounts are stored as uint and cast to int for the goods popup.
                    count.Add((int)amount);
                }
                // One popup lists every bonus granted in this claim.
                Window<WndGetGoods>.Instance.Push(id, count, false);
            }
            UpdateGetButton();
        }
        #endregion

        #region 数据处理
        /// <summary>
        /// 初始化页面
        /// </summary>
        /// <param name="id">怪物ID</param>
        public void Init(string id)
        {
            // The ID is stored first because GenerateModle and DataBinding both read it.
            mMonsterResId = id;
            //生成模型
            GenerateModle();
            //显示配置表
            DataBinding();
        }
        private void DataBinding()
        {
            // Items is indexed directly, so the ID must exist in the MONSTER table.
            mMonster = DataContainer<string, MONSTER>.Instance.Items[mMonsterResId];
            string spriteName = string.Empty;
            // Quality 1 to 5 picks a sprite from normal up to legendary; any other value leaves
            // the sprite name empty.
            switch (mMonster.Quality)
            {
                case 1:
                    spriteName = MONSTERQUALITYSPRITENAME_NORMAL;
                    break;
                case 2:
                    spriteName = MONSTERQUALITYSPRITENAME_UNCOMMON;
                    break;
                case 3:
                    spriteName = MONSTERQUALITYSPRITENAME_RARE;
                    break;
                case 4:
                    spriteName = MONSTERQUALITYSPRITENAME_EPIC;
                    break;
                case 5:
                    spriteName = MONSTERQUALITYSPRITENAME_LEGENDARY;
                    break;
                default:
                    break;
            }
            mSpriteQuality.spriteName = spriteName;
            mLabelName.text = Localization.Get(mMonster.Name);
            ShowStar(mGridHP, mMonster.HPLevel);
            ShowStar(mGridATK, mMonster.ATKLevel);
            ShowStar(mGridRange, mMonster.RangeLevel);
            ShowStar(mGridSpeed, mMonster.SpeedLevel);
            // A missing description shows the literal text NONE instead of a localization lookup.
            mLabelSkillDes.text = string.IsNullOrEmpty(mMonster.SkillDesc) ? "NONE" : Localization.Get(mMonster.SkillDesc);
            mLabelStoryDes.text = string.IsNullOrEmpty(mMonster.StoryDesc) ? "NONE" : Localization.Get(mMonster.StoryDesc);
            string diamondAmount = string.Empty;
            // Only a bonus entry with ID "2" is shown here, as "x" followed by its amount, e.g.
            // "x50". Without such an entry the label is empty and the diamond sprite is hidden.
            if (mMonster.KillBonusIdList.Contains("2"))
            {
                int index = mMonster.KillBonusIdList.FindIndex(_id => _id.Equals("2"));
                uint amount = mMonster.KillBonusAmountList[index];
                diamondAmount = string.Format("x{0}", amount);
            }
            mLabelKillBonus.text = diamondAmount;
            mSpriteKillBonusDiamond.gameObject.SetActive(mMonster.KillBonusIdList.Contains("2"));
            mLabelMonsterFrom.text = Localization.Get(mMonster.From);
            // Runs last because it reads mMonster, which is set at the top of this method.
            UpdateGetButton();
        }
        /// <summary>
        /// 更新领取按钮
        /// </summary>
        private void UpdateGetButton()
        {
            // The ID's position in MonsterHandbook indexes the kill-amount and kill-bonus lists,
            // so those must run parallel to it.
            int index = Singleton<GameDataManager>.Instance.MonsterHandbook.IndexOf(mMonsterResId);
            mLabelMonsterKillAmount.text = string.Format(FORMATMONSTERKILLAMOUNT, Singleton<GameDataManager>.Instance.MonsterHandbookKillAmount[index], mMonster.KillBonusAmount);
            // Enabled only while the bonus is unclaimed and kills have reached the target: 8 of 10
            // leaves it disabled, 10 of 10 enables it, and after claiming it stays disabled.
            mButtonGet.isEnabled = (!Singleton<GameDataManager>.Instance.MonsterHandbookKillBonus[index]) && (Singleton<GameDataManager>.Instance.MonsterHandbookKillAmount[index] >= mMonster.KillBonusAmount);
            // Chooses one localization key before the bonus is claimed and another after.
            mLabelGet.text = !Singleton<GameDataManager>.Instance.MonsterHandbookKillBonus[index] ? Localization.Get("1150008") : Localization.Get("1150009");
            //如果领取了则隐藏溶图
            mSpriteImportant.gameObject.SetActive(!Singleton<GameDataManager>.Instance.MonsterHandbookKillBonus[index]);
        }
        /// <summary>
        /// Turns the first showcount children on and the rest off: with 5 stars and showcount 3,
        /// children 0 to 2 are shown. A value above the child count shows them all.
        /// </summary>
        private void ShowStar(UIGrid parent, uint showcount)
        {
            for (int i = 0; i < parent.transform.childCount; i++)
            {
                parent.transform.GetChild(i).gameObject.SetActive(showcount > i);
            }
            // Repositioning with animation off lays the visible stars out at once.
            parent.animateSmoothly = false;
            parent.Reposition();
            parent.animateSmoothly = true;
        }
        /// <summary>
        /// 生成怪物模型
        /// </summary>
        private void GenerateModle()
        {
            // Any earlier model is destroyed and ArcBall released before a new one is made, so
            // only one model exists at a time.
            if (mCurUnit != null)
            {
                Singleton<UnitManager>.Instance.DestroyUnit(mCurUnit);
                mCurUnit = null;
            }
            Singleton<ArcBall>.Instance.Unbind();
            mCurUnit = Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_ShowMonster, ECampType.EFT_Friend, mMonsterResId, mPosition);
            MONSTER monster = DataContainer<string, MONSTER>.Instance.Items[mMonsterResId];
            // Position and scale come from the monster's ShowPos and ShowScale, replacing
            // mPosition.
            mCurUnit.UObject.position = new Vector3(monster.ShowPos.X, monster.ShowPos.Y, monster.ShowPos.Z);
            mCurUnit.UObject.localScale = new Vector3(monster.ShowScale.X, monster.ShowScale.Y, monster.ShowScale.Z);

            // A collider is added only when the model has none; its radius is then set to 4 in
            // both cases.
            if (mCurUnit.UObject.GetComponent<CapsuleCollider>() == null)
            {
                mCurUnit.UObject.gameObject.AddComponent<CapsuleCollider>();
            }
            mCurUnit.UObject.GetComponent<CapsuleCollider>().radius = 4;

            // The model is bound for rotation about Y, using the main camera and the Role layer
            // mask.
            Singleton<ArcBall>.Instance.Bind(mCurUnit.UObject, ArcBall.ERotateType.ERT_Y, Camera.main, LayerMask.GetMask(new string[] { "Role" }), 0.5f, 0.9f);
            //关闭阴影
            Transform shadow = Helper.Find(mCurUnit.UObject, "Shadow");
            // The Unity object check is false for a missing child, so the shadow is turned off
            // only when a child named Shadow was found.
            if (shadow)
            {
                shadow.gameObject.SetActive(false);
            }
        }
        #endregion
    }
}
