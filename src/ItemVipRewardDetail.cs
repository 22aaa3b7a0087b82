/*
 * Shows one VIP level: its name and head sprite, up to six privilege entries and a progress bar
 * toward its score. The constructor binds the static parts once; RefreshDynamicData recomputes the
 * score text and bar from the player's current VIP score and level, and can be called again as
 * those change. Setting Data later does not rebuild the title, head or privileges.
 */
using System;
using System.Collections.Generic;
using BeldeVia.Deploy;
using UnityEngine;
namespace BeldeVia
{
    public class ItemVipRewardDetail : WindowItem
    {
        readonly int maxitemcount = 6;
        private UILabel mLabelHeadTitle;
        private UILabel mLabelNextLevelScore;
        private UILabel mLabelExpVal;
        private UICenterOnChild mCenter;
        private UISprite mSpriteExpFill;
        private UISprite mSpriteVipIcon;
        private UISprite mSpriteHead;        
        private UIGrid mGridAdditions;
        private List<ItemVipRewardDetailAddtion> mAddtionsList;
        private VipConfig data;        
        private int mIdx;
        private int mOffsetScore;
        public ItemVipRewardDetail(int idx,VipConfig data,WindowBase owner, GameObject parent, string rename = null)
            : base(owner, parent, rename)
        {
            mIdx = idx;
            this.data = data;
            RegisterControl();
            DataBinding();
        }

        public int Idx
        {
            get { return mIdx; }
            set { mIdx = value; }
        }
        public VipConfig Data
        {
            get { return data; }
            set { data = value; }
        }
        public override string PrefabName
        {
            get
            {
                return "ItemVipRewardDetail";
            }
        }
        private void DataBinding()
        {
            mLabelHeadTitle.text = data.Name;
            // The head sprite is named after the level, e.g. level 3 gives "ui_vip_item_head_3".
            mSpriteHead.spriteName = string.Format("ui_vip_item_head_{0}", data.Level);
            ShowAddtions();
        }
        private void ShowAddtions()
        {
            mAddtionsList = new List<ItemVipRewardDetailAddtion>();
            int itemcount = 0;
            // Stops at the first id 0 or after six ids, e.g. {4,9,0,7} adds two entries; an id
            // with no config still counts toward the six but adds nothing.
            foreach(uint privilegeid in data.PrivilegeIDList)
            {
                if(privilegeid.Equals(0u))
                {
                    break;
                }
                AddAddtion(privilegeid);
                itemcount ++;
                if(maxitemcount.Equals(itemcount))
                {
                    break;
                }
            }
        }
        private void AddAddtion(uint privilegeID)
        {
            VipConfig_Privilege configpri = DataContainer<uint,VipConfig_Privilege>.Instance[privilegeID];
            if (null != configpri)
            {
                ItemVipRewardDetailAddtion addtion = GenerateAddtionItem();
                addtion.Init(configpri.Icon, Localization.Get(configpri.Desc));
                // Moving each new entry to the last sibling keeps the grid's child order the same
                // as the privilege list.
                addtion.WndObject.transform.SetAsLastSibling();
                mAddtionsList.Add(addtion);
            }
        }
        private ItemVipRewardDetailAddtion GenerateAddtionItem()
        {
            return new ItemVipRewardDetailAddtion(this, mGridAdditions.gameObject, null);
        }
        private void RegisterControl()
        {
            mLabelHeadTitle = Label("Label_HeadTitle");
            mLabelNextLevelScore = Label("Label_NextLevelScore");
            mLabelExpVal=Label("Label_ExpVal");
            mSpriteExpFill = Sprite("Sprite_ExpFill");
            mGridAdditions = Grid("Grid_Additions");
            mSpriteHead = Sprite("Sprite_Head");
        }
        public void RefreshDynamicData()
        {
            mOffsetScore = (int)data.Score - Singleton<GameDataManager>.Instance.CurVipScore;
            DynamicDataBinding();
        }
        private void DynamicDataBinding()
        {
            mLabelNextLevelScore.text = data.Score.ToString();
            // Levels below the player's current VIP id read "Max" with a full bar. The player's
            // own level, and level 2 while the player is at 1, show the current score over this
            // level's score; higher levels show 0. For example at id 1 with 150 points, level 2
            // with Score 300 shows "150/300" and fills half, while level 3 shows 0 over its score
            // and an empty bar.
            mLabelExpVal.text = data.ID < Singleton<GameDataManager>.Instance.VipInfo.ID ? "Max" :
                string.Format("{0}/{1}",(Singleton<GameDataManager>.Instance.VipInfo.ID.Equals(data.ID) || (data.ID == 2 && Singleton<GameDataManager>.Instance.VipInfo.ID.Equals(1U))) 
                ? Singleton<GameDataManager>.Instance.CurVipScore : 0,data.Score);
            mSpriteExpFill.fillAmount = data.ID < Singleton<GameDataManager>.Instance.VipInfo.ID ? 1.0f :
                ((Singleton<GameDataManager>.Instance.VipInfo.ID.Equals(data.ID) || (data.ID == 2 && Singleton<GameDataManager>.Instance.VipInfo.ID.Equals(1U)))
                ? Singleton<GameDataManager>.Instance.CurVipScore : 0f)/(float)data.Score;
        }

        protected override void OnDestroy()
        {
            // Privilege items are created by the constructor, so the list is never null by the
            // time this runs.
            base.OnDestroy();
            ReleaseAll();
        }
        private void ReleaseAll()
        {
            foreach(ItemVipRewardDetailAddtion itm in mAddtionsList)
            {
                itm.Destroy();
            }
        }
    }
}
