/*
 * Drives one backpack grid slot that shows either an equipment entity or an item map entry given
 * as an "id|amount" string. When its detail button is clicked, it opens the detail window with
 * sell, batch-sell or compose actions. The two SetItemData overloads fill the same sprites and
 * labels from different sources and set isProp, which later picks the branch in OnClicked and
 * decides whether item or mEntity is read. The row calls SetVisible after SetItemData; it toggles
 * every widget together with mVisible, which gates clicks. Selling and composing change game data
 * through GameDataManager and refresh the backpack only while WndBackpack exists.
 */
using System;
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class ItemBackpack : WindowItem, IBaseDataItem, IBagItem, IEquipable, IGrowableLevel, IGrowableStarLevel
    {
        private UISprite mSpriteIcon;

        private UISprite mSpriteQuality;

        private UISprite mSpriteSubscript;

        private UISprite mSpriteChip;

        private UILabel mLabelLevel;

        private UILabel mLabelAmount;

        private UILabel mLabelStar;

        private string saleTitleFormat = Localization.Get("1380005") + "[{0}]";
        private string levelFormat = "LV:{0}";

        /// <summary>
        /// True after either SetItemData call and false after SetVisible(false); OnClicked ignores
        /// the detail button while it is false, so hidden empty slots do nothing.
        /// </summary>
        private bool mVisible;


        public ItemBackpack(WindowBase wnd, GameObject parent, string rename)
            : base(wnd, parent, rename)
        {
            mSpriteQuality = Sprite("Sprite_quality");
            mSpriteIcon = Sprite("Sprite_icon");
            mLabelLevel = Label("Label_level");
            mLabelAmount = Label("Label_amount");
            mLabelStar = Label("Label_star");
            mSpriteSubscript = Sprite("Sprite_Subscript");
            mSpriteChip = Sprite("Sprite_Chip");

        }
        /// <summary>
        /// Cached count shown in mLabelAmount. The sell and compose callbacks read it when they
        /// run, not when they were created.
        /// </summary>
        private int itemAmount = 0;

        public int ItemAmount
        {
            get { return itemAmount; }
        }

        private EquipmentDataEntity mEntity;

        public EquipmentDataEntity Entity
        {
            get { return mEntity; }
        }

        public override string PrefabName
        {
            get
            {
                return "ItemBackpack";
            }
        }

        /// <summary>
        /// Selects the live data source. True means item holds the entry and mEntity is null; false
        /// means mEntity holds it. OnClicked and SetVisible branch on it.
        /// </summary>
        private bool isProp = false;

        /// <summary>
        /// Fills the slot from an equipment entity. It hides the chip sprite only for types other
        /// than "3"; a type "3" entry leaves it as SetVisible last set it. The amount label is
        /// blank for 0 or 1 and shows "4" for 4. The level label shows "+7" for IntensifyLevel "7"
        /// and is blank for an empty level.
        /// </summary>
        public void SetItemData(EquipmentDataEntity data)
        {
            isProp = false;
            mEntity = data;

            itemAmount = data.Amount;

            if (data.Type != "3")
            {
                mSpriteChip.gameObject.SetActive(false);
            }
            
            mSpriteIcon.spriteName = mEntity.BagIcon;
            mSpriteQuality.spriteName = WndLuckDraw.GetQualitySpriteName(mEntity._Equipment);
            if (data.IntensifyLevel != string.Empty)
            {
                mLabelLevel.text = "+" + data.IntensifyLevel;
            }
            else
            {
                mLabelLevel.text = string.Empty;
            }
            

            mLabelAmount.text = itemAmount > 1 ? itemAmount.ToString() : string.Empty;
            mLabelStar.text = string.Empty;
            mSpriteSubscript.spriteName = data.Part + "";
            mVisible = true;
        }

        /// <summary>
        /// Item map row looked up by the string overload; it only means something while isProp is
        /// true.
        /// </summary>
        private BeldeVia.Deploy.ITEM_MAP item;

        /// <summary>
        /// required string format "item_id|item_amount"
        /// </summary>
        /// <param name="data"></param>
        public void SetItemData(string data)
        {
            isProp = true;
            mEntity = null;

            // For "1001|5" the split gives ["1001","5"]: the first part indexes DataContainer's
            // Items and the second is parsed as the amount. Without a '|', split[1] is out of
            // range, and a non-numeric amount makes int.Parse throw.
            string[] split = data.Split(new char[] { '|' });
            item = DataContainer<string, ITEM_MAP>.Instance.Items[split[0]];
            itemAmount = int.Parse(split[1]);

            mSpriteChip.gameObject.SetActive(false);
            mSpriteIcon.spriteName = item.IconValue;
            mSpriteQuality.spriteName = WndLuckDraw.GetQualitySpriteName(item);
            mLabelLevel.text = string.Empty;
            // Unlike the entity overload, this shows the amount even when it is 1 or 0.
            mLabelAmount.text = itemAmount.ToString();
            mLabelStar.text = string.Empty;
            mSpriteSubscript.spriteName = string.Empty;
            mVisible = true;
        }

        /// <summary>
        /// Applies a delta through UpdateAmount, re-reads the resulting Amount, shows it and
        /// returns whether any remain, so the caller can tell when the slot has emptied. It needs
        /// mEntity, so it applies only to equipment slots.
        /// </summary>
        public bool UpdateItemCount(int updateAmount)
        {
            mEntity.UpdateAmount(updateAmount);
            itemAmount = mEntity.Amount;
            mLabelAmount.text = itemAmount.ToString();
            return (itemAmount > 0);
        }

        protected override void OnClicked(GameObject go)
        {
            base.OnClicked(go);
            switch (go.name)
            {
                case "Button_detail":
                    {
                        // SetVisible(false) clears mVisible, so clicks on hidden slots stop here.
                        if (!mVisible)
                        {
                            return;
                        }
                        if (isProp)
                        {
                            if (Window<WndEquipDetail>.Exist)
                            {
                                Window<WndEquipDetail>.Instance.Show();
                                // A CanSale of 0 uses the InitPanel overload with no sell action;
                                // any other value adds one that sells the whole current stack
                                // through SaleProp.
                                if (item.CanSale == 0) {
                                    Window<WndEquipDetail>.Instance.InitPanel(item, this.mWndObject.transform.position, new Vector2(80f, 80f), (uint)itemAmount);
                                }
                                else
                                {
                                    Window<WndEquipDetail>.Instance.InitPanel(item, Localization.Get("1000072"), () =>
                                    {
                                        SaleProp(itemAmount);
                                    }, this.mWndObject.transform.position, new Vector2(80f, 80f), (uint)itemAmount);
                                }
                            }
                        }
                        else if (Entity.Type == "1" || Entity.Type == "4" || Entity.Type == "5")
                        {
                            // Entity types "1", "4" and "5" get a sell action and a batch-sell
                            // action. The batch action only posts CMD_WNDBACKPACKSHOWBATCHSALE
                            // with the entity's Type as SaleType and leaves the rest to whoever
                            // handles that message.
                            if (Window<WndEquipDetail>.Exist)
                            {
                                Window<WndEquipDetail>.Instance.Show();
                                // The lambdas read itemAmount and mEntity when the button fires,
                                // so they use the slot's data at that moment, not at click time.
                                System.Action sellAction = () =>
                                {
                                    SaleItem(itemAmount);
                                };
                                System.Action batchSellAction = () =>
                                {
                                    var m = new BeldeVia.Message("CMD_WNDBACKPACKSHOWBATCHSALE");
                                    m.AddArg("SaleType", mEntity.Type);
                                    Singleton<MsgManager>.Instance.PostMessage(m);
                                };
                                Window<WndEquipDetail>.Instance.InitPanel(mEntity.ID, mEntity._Equipment_Groth_Lv.ID, Localization.Get("1000072"), Localization.Get("1000073"), sellAction, batchSellAction, this.mWndObject.transform.position, new Vector2(90f, 84f), (uint)ItemAmount);
                            }
                        }
                        else if (Entity.Type == "3")
                        {
                            // Type "3" entries offer composing. The label reads "(7/10)" for 7
                            // held of ChipNumber 10. The last argument is ItemAmount >=
                            // ChipNumber, false in that example and true from 10 held.
                            if (Window<WndEquipDetail>.Exist)
                            {
                                Window<WndEquipDetail>.Instance.Show();
                                System.Action cAction = () =>
                                {
                                    ComposeEuaip();
                                };
                                Window<WndEquipDetail>.Instance.InitPanel(mEntity.ID, mEntity._Equipment_Groth_Lv.ID, Localization.Get("1350011"), string.Format("({0}/{1})", ItemAmount, this.Entity.ChipNumber), cAction, this.mWndObject.transform.position, new Vector2(90f, 84f), (uint)ItemAmount, (ItemAmount >= Entity.ChipNumber));
                            }
                        }

                    }
                    break;
            }
        }


        /// <summary>
        /// Acts only while WndBackpack exists. It pushes one ChipEquipID to WndGetGoods and removes
        /// ChipNumber of this entity (a delta of -10 when ChipNumber is 10). It then adds one
        /// ChipEquipID through AddItemMap.
        /// </summary>
        private void ComposeEuaip()
        {
            if (WndBackpack.Exist)
            {
                Window<WndGetGoods>.Instance.Push(Entity.ChipEquipID, 1);
                string equipid = Entity.ChipEquipID;
                Singleton<GameDataManager>.Instance.AddEquipment(mEntity.ID, mEntity._Equipment_Groth_Lv.ID, -(int)Entity.ChipNumber, 0, true);
                Singleton<GameDataManager>.Instance.AddItemMap(equipid, 1);
            }
        }

        /// <summary>
        /// Sells saleNum of the item map entry at item.Price each; Price 20 and 3 sold give 60. The
        /// stock is reduced before and regardless of the WndBackpack check. Gold, the WndGetGoods
        /// entry with id "1" and the Prop tab refresh happen only while the backpack window exists.
        /// The sell sound plays in either case.
        /// </summary>
        private void SaleProp(int saleNum)
        {
            uint price = item.Price * (uint)saleNum;
            Singleton<GameDataManager>.Instance.AddItemMap(this.item.ID, (uint)(-saleNum));

            if (WndBackpack.Exist)
            {
                Singleton<GameDataManager>.Instance.AddGold(price);
                Window<WndGetGoods>.Instance.Push("1", (int)price);
                WndBackpack.Instance.UpdateTabState(WndBackpack.EBackpackTabType.Prop, true);
            }
            Singleton<AudioManager>.Instance.Play("Audio_Sell", (int)AudioType.Button);
        }

        /// <summary>
        /// Sells saleNum of the equipment at its growth-level Price; Price 50 times 2 gives 100.
        /// Gold, the goods popup and removal of the entity through a negative AddEquipment delta
        /// happen only while WndBackpack exists. The sound always plays.
        /// </summary>
        private void SaleItem(int saleNum)
        {
            uint price = (uint)mEntity._Equipment_Groth_Lv.Price * (uint)saleNum;
            if (WndBackpack.Exist)
            {
                Singleton<GameDataManager>.Instance.AddGold(price);
                Window<WndGetGoods>.Instance.Push("1", (int)price);
                Singleton<GameDataManager>.Instance.AddEquipment(mEntity.ID, mEntity._Equipment_Groth_Lv.ID, -saleNum, 0, true);
            }
            Singleton<AudioManager>.Instance.Play("Audio_Sell", (int)AudioType.Button);
        }


        /// <summary>
        /// Turns every widget on or off together, then re-hides the chip sprite when showing. The
        /// condition groups as (Entity != null &amp;&amp; Entity.Type != "3") || isProp. So a prop
        /// slot always hides it, while a type "3" entity or a slot with no entity keeps it shown.
        /// </summary>
        public void SetVisible(bool status)
        {
            mSpriteIcon.gameObject.SetActive(status);
            mSpriteQuality.gameObject.SetActive(status);
            mSpriteSubscript.gameObject.SetActive(status);
            mLabelLevel.gameObject.SetActive(status);
            mLabelAmount.gameObject.SetActive(status);
            mLabelStar.gameObject.SetActive(status);
            mSpriteChip.gameObject.SetActive(status);

            if (status)
            {
                if (Entity != null && Entity.Type != "3" || isProp)
                {
                    mSpriteChip.gameObject.SetActive(false);
                }
            }
            mVisible = status;
        }

        #region IBagItem Members

        /// <summary>
        /// The IBagItem members below mostly return constant defaults. Only Quality and
        /// CurrentNumber read mEntity, so those two need an equipment slot.
        /// </summary>
        public ulong BagID
        {
            get { return 0; }
        }

        public BeldeVia.QualityType Quality
        {
            get
            {
                // QualityValue is narrowed to int before the enum cast.
                return (BeldeVia.QualityType)(int)mEntity.QualityValue;
            }
        }

        public BeldeVia.DataType ItemType
        {
            get { return default(BeldeVia.DataType); }
        }

        public string Name
        {
            get { return null; }
        }

        public string BagIcon
        {
            get { return null; }
        }

        public string Description
        {
            get { return null; }
        }

        public uint StackNumber
        {
            get { return 0; }
        }

        public uint CurrentNumber
        {
            get { return (uint)mEntity.Amount; }
        }

        public uint GetExpOfProvide(BeldeVia.DataType targetType)
        {
            return 0;
        }

        public uint Price
        {
            get { return 0; }
        }

        #endregion

        #region IBaseDataItem Members

        public string ResID
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        #endregion

        #region IGrowableStarLevel Members

        /// <summary>
        /// Only CurrentStarLevel reads the entity; the initial, limit and max star levels are
        /// constant 0.
        /// </summary>
        public uint InitialStarLevel
        {
            get { return 0; }
        }

        public uint CurrentStarLevel
        {
            get { return mEntity.StarLevel; }
        }

        public uint CurrentStarLevelLimit
        {
            get { return 0; }
        }

        public uint MaxStarLevel
        {
            get { return 0; }
        }

        #endregion

        #region IGrowableLevel Members

        /// <summary>
        /// Likewise only CurrentLevel comes from mEntity; the other level members return 0.
        /// </summary>
        public uint InitialLevel
        {
            get { return 0; }
        }

        public uint CurrentLevel
        {
            get { return mEntity.Level; }
        }

        public uint CurrentLevelLimit
        {
            get { return 0; }
        }

        public uint MaxLevel
        {
            get { return 0; }
        }

        #endregion
        #region IEquipable Members

        /// <summary>
        /// Always reports not equipped; FightPoint is the only member in this group read from
        /// mEntity.
        /// </summary>
        public bool isEquiped
        {
            get { return false; }
        }

        public uint FightPoint
        {
            get { return mEntity.FightPoint; }
        }

        #endregion
    }
}
