/*
 * Builds one handbook entry for an equipment suit: eight slots for equipment parts 1 to 8, each
 * lit or darkened by whether the player owns that piece, plus the suit's collection reward and its
 * claim buttons. The constructor finds the controls, then InitItem stores the suit and runs
 * RefreshData, which reads the claim state from GameDataManager, checks ownership through
 * ExistThisEquip and sets HaveCompleteSuit, the buttons and the red point. Pressing an icon shows
 * the equipment detail window until release, and Button_Get claims the reward through OnGetClick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class ItemEquipSuitHandbook : WindowItem 
    {
        readonly Color EQUIPEXISTCOLOR = new Color(1,1,1,1);
        readonly Color EQUIPNOTEXISTCOLOR = new Color(0.125f,0.125f,0.125f,1);
        private UISprite mSpritePoint;
        /// <summary>
        /// Slot i of these three parallel arrays shows the piece whose Part is i + 1, so the length
        /// 8 limits the parts that can appear to 1 through 8.
        /// </summary>
        private UIWidget[] mWidgetsSuitItem = new UIWidget[8];
        private UISprite[] mSpritesQuality = new UISprite[8];
        private UISprite[] mSpritesIcon = new UISprite[8];
        private UILocalize mLabelEquipSuitName;
        private UILabel mLabelRewarAmount;
        private UITable mTableEquipSuit;
        private UIButton mButtonGet;
        private UIButton mButtonGeted;
        private UISprite mSpriteRewardDiamond;
        private List<Equipment> mSuitEquipList;
        private Suit mSuit;
        private bool mHaveCompleteSuit = false;
        public bool HaveCompleteSuit
        {
            get { return mHaveCompleteSuit; }
        }
        public ItemEquipSuitHandbook(KeyValuePair<Suit, List<Equipment>> suitinfo,
            WindowBase owner, GameObject parent, string rename = null)
            : base(owner, parent, rename)
        {
            RigisterControl();
            InitItem(suitinfo);
        }
        public override string PrefabName
        {
            get
            {
                return "ItemEquipSuitHandbook";
            }
        }
        private void RigisterControl()
        {
            mSpritePoint = Sprite("Sprite_Point");
            mTableEquipSuit = Table("Table_SuitList");
            mLabelEquipSuitName = Label("Label_SuitName").GetComponent<UILocalize>();
            mButtonGet = UButton("Button_Get");
            mButtonGeted = UButton("Button_Geted");
            mLabelRewarAmount = Label("Label_RewardAmount");
            mSpriteRewardDiamond = Sprite("Sprite_RewardDiamond");
            for (int i = 0; i < mWidgetsSuitItem.Length; i++)
            {
                mWidgetsSuitItem[i] = UWidget("Widget_SuitItem_" + i);
                mSpritesQuality[i] = Sprite("Sprite_Quality_" + i);
                mSpritesIcon[i] = Sprite("Sprite_Icon_" + i);
            }
        }
        public void InitItem(KeyValuePair<Suit,List<Equipment>> suitinfo)
        {
            this.mSuit = suitinfo.Key;
            this.mSuitEquipList = suitinfo.Value;
            RefreshData();
        }
        public void RefreshData()
        {
            // The dictionary holds true while the suit reward can still be claimed, so geted is
            // true once it has been taken; a claimed suit then shows every displayed piece as
            // owned.
            bool geted = !Singleton<GameDataManager>.Instance.EquipSuitCanGetDir[mSuit.ID];
            int cancompletecount = 0;
            for (int i = 0; i < mWidgetsSuitItem.Length; i++)
            {
                int partidx = i + 1;
                // Find returns the first piece with this part, so two pieces sharing a part fill
                // one slot and count once; a part with no piece hides its slot.
                Equipment equip = mSuitEquipList.Find((Equipment _equip)=>{
                    return (uint)_equip.Part == partidx;
                });
                mWidgetsSuitItem[i].gameObject.SetActive(equip!=null);
                if (equip != null)
                {
                    mSpritesQuality[i].spriteName = WndLuckDraw.GetQualitySpriteName(equip);
                    mSpritesIcon[i].spriteName = equip.BagIcon;
                    Color color = new Color();
                    // Worked example: a suit of three pieces in parts 1, 2 and 5, with parts 1 and
                    // 2 owned and the reward unclaimed, lights slots 0 and 1, darkens slot 4,
                    // hides the other five and leaves cancompletecount at 2.
                    if (geted||ExistThisEquip(equip))
                    {
                        cancompletecount++;
                        color = EQUIPEXISTCOLOR;
                    }
                    else
                    {
                        color = EQUIPNOTEXISTCOLOR;
                    }
                    mSpritesIcon[i].color = color;
                }
            }
            if (mSuit.CollectSuitRewardIdList.Count > 0)
            {
                string Text = string.Empty;
                // Only the reward id "2" feeds the amount label and the diamond sprite, its amount
                // taken from the same index in CollectSuitRewardAmountList, e.g. ids {"5","2"}
                // with amounts {10,300} show "x300".
                if (mSuit.CollectSuitRewardIdList.Contains("2"))
                {
                    int index = mSuit.CollectSuitRewardIdList.FindIndex((string _id) => { return _id.Equals("2"); });
                    uint count = mSuit.CollectSuitRewardAmountList[index];
                    Text = string.Format("x{0}", count);
                }
                mLabelRewarAmount.text = Text;
                mSpriteRewardDiamond.gameObject.SetActive(mSuit.CollectSuitRewardIdList.Contains("2"));
            }
            // Counts are compared against the whole list, so in the example above 2 of 3 gives
            // false and Get is shown but disabled; a piece whose Part lies outside 1 to 8 is never
            // counted and keeps the suit from completing.
            mHaveCompleteSuit = cancompletecount == mSuitEquipList.Count;
            mButtonGet.isEnabled = mHaveCompleteSuit && !geted;
            // Get shows only while a reward exists and is unclaimed, Geted only once it is
            // claimed; neither shows for a suit without rewards.
            mButtonGet.gameObject.SetActive(mSuit.CollectSuitRewardIdList.Count > 0 && !geted);
            mButtonGeted.gameObject.SetActive(mSuit.CollectSuitRewardIdList.Count > 0 && geted);
            mSpritePoint.gameObject.SetActive(mHaveCompleteSuit && Singleton<GameDataManager>.Instance.EquipSuitCanGetDir[mSuit.ID] && mSuit.CollectSuitRewardIdList.Count>0);
            mLabelEquipSuitName.ReSetKey(mSuit.Name);
            mTableEquipSuit.Reposition();
        }
        /// <summary>
        /// Returns true when the piece's ID equals the first '|'-separated field of any key in
        /// EquipmentBackpack, e.g. key "E100|7" matches ID "E100", or the ID of any piece listed in
        /// CurEquiped; the worn lists are scanned only when the backpack has no match.
        /// </summary>
        private bool ExistThisEquip(Equipment equipment)
        {
            bool ret = false;
            foreach(string index in Singleton<GameDataManager>.Instance.EquipmentBackpack.Keys)
            {
                string[] keyps = index.Split(new char[]{'|'});
                string keyresid = keyps[0];
                if(keyresid.Equals(equipment.ID))
                {
                    ret = true;
                    break;
                }
            }
            if(!ret)
            {
                List<KeyValuePair<int,EquipmentDataEntity>> equiplist;
                foreach(KeyValuePair<string,List<KeyValuePair<int, EquipmentDataEntity>>> curequipitem in Singleton<GameDataManager>.Instance.CurEquiped)
                {
                    equiplist = curequipitem.Value;
                    foreach(KeyValuePair<int,EquipmentDataEntity> curequipped in equiplist)
                    {
                        if(curequipped.Value._Equipment.ID.Equals(equipment.ID))
                        {
                            ret = true;
                            break;
                        }
                    }
                }
            }
            return ret;
        }

        protected override void OnClicked (GameObject go)
        {
            string objname = go.name;
            switch(objname)
            {
                case "Button_Get":
                {
                    OnGetClick();
                    break;
                }
            }
        }
        protected override void OnPressed(GameObject go, bool state)
        {
            if (state)
            {
                string objname = go.name;
                if (objname.Contains("Sprite_Icon_"))
                {
                    string sufix = objname.Replace("Sprite_Icon_", string.Empty);
                    OnIconClick(int.Parse(sufix));
                }
            }
            else
            {
                WndEquipDetail.Instance.Hide();
            }
        }
        private void OnIconClick(int idx)
        {
            int partidx = idx + 1; 
            Equipment equipment = mSuitEquipList.Find((Equipment equip) =>
            {
                return (uint)equip.Part == partidx;
            });
            if (equipment != null)
            {
                Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
				uint equiptypeval=1;
                // Copies every ITEM_MAP into a list and searches linearly for the entry with type
                // value 1 whose BagItemResID is this piece's ID; with no match no panel opens,
                // though the click sound has already played.
                ITEM_MAP mitem_Map = new List<ITEM_MAP>(DataContainer<string,ITEM_MAP>.Instance.Items.Values)
					.Find((ITEM_MAP _itemmap) => { return _itemmap.TypeValue.Equals(equiptypeval) && _itemmap.BagItemResID.Equals(equipment.ID); });
                if (mitem_Map != null)
                {
                    WndEquipDetail.Instance.InitPanel(mitem_Map, mSpritesIcon[idx].gameObject.transform.position, new Vector2(86, 86), 0);
                    WndEquipDetail.Instance.Show();
                }
            }
           
        }
        private void OnGetClick()
        {
            // Reads the claim state fresh instead of trusting the last refresh, and returns
            // silently unless the suit is complete, unclaimed and has rewards.
            if (!mHaveCompleteSuit || !Singleton<GameDataManager>.Instance.EquipSuitCanGetDir[mSuit.ID]) { return; }
            if (mSuit.CollectSuitRewardIdList.Count <= 0) { return; }
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
            if(Singleton<GameDataManager>.Instance.GetCollectEquipSuitReward(mSuit.ID))
            {
                List<string> ids = new List<string>();
                List<int> nums = new List<int>();
                // Ids and amounts are parallel lists read by the same index, so the amount list
                // must be at least as long as the id list; each pair is added to the player's
                // items and gathered for the reward popup.
                for (int j = 0; j < mSuit.CollectSuitRewardIdList.Count; j++)
                {
                    string id = mSuit.CollectSuitRewardIdList[j];
                    uint val = mSuit.CollectSuitRewardAmountList[j];
                    ITEM_MAP item = DataContainer<string,ITEM_MAP>.Instance[id];
                    Singleton<GameDataManager>.Instance.AddItemMap(id, val);
                    ids.Add(id);
                    nums.Add((int)val);
                }
                Window<WndGetGoods>.Instance.Push(ids, nums,false);
                mButtonGet.isEnabled = false;
                mButtonGet.gameObject.SetActive(false);
                mButtonGeted.gameObject.SetActive(true);
                WndEquipSuitHandbook.HaveCanGetRewardEquipSuit();
                mSpritePoint.gameObject.SetActive(false);
            }
        }
		
    }
}
