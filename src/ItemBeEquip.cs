/*
 * Displays one equipment entity as a slot whose click behavior depends on the window type set by
 * SetWndType. In the equipment window a click opens WndEquipDetail with intensify and equip or
 * take-off actions, and intensify results come back through UpdateInfo or the backpack callbacks.
 * In the intensify and compose windows a click on a backpack slot toggles it as material. The
 * window's MaterialAction is pointed at OnCheckSuccess or OnCancelCheck, which keep the check
 * mark, CheckState and GameDataManager's needremoveItemFromBackpack in step. OnLongPress and
 * OnClicked share Presstime, so a press of one second or more shows the detail and swallows the
 * click that follows.
 */
using UnityEngine;
using BeldeVia;
using System.Collections.Generic;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class ItemBeEquip : WindowItem, IBaseDataItem, IBagItem
        , IEquipSort
    {
        private UILabel mEquipID;
        private UILabel mLevel;
        private UILabel mNum;
        private UISprite mIcon;
        private UISprite mQuality;
        private UISprite mStar;
        private UISprite mSelect;
        private UISprite mSubscript;
        private UISprite mSpriteCheck;
        private UISprite mSuitEffrct;
        private UISprite mSpriteGray;
        /// <summary>
        /// True when bound as a worn item; in OnClicked it picks the intensify/take-off panel over
        /// the intensify/equip one.
        /// </summary>
        private bool isBeequip;
        /// <summary>
        /// True only when bound through ResetInfo; material toggling in intensify and compose
        /// ignores slots where it is false.
        /// </summary>
        private bool Inbackage = false;
        /// <summary>
        /// Whether this slot is currently chosen as material; it flips between add and cancel on
        /// each click.
        /// </summary>
        public bool CheckState = false;
        /// <summary>
        /// Last reported long-press duration. A value of 1 or more blocks further long presses and
        /// makes the next click reset it and return.
        /// </summary>
        private float Presstime = 0;
        /// <summary>
        /// Defaults to the equipment window, so slots that never get SetWndType behave as
        /// equipment-window slots.
        /// </summary>
        private WndType wndtype = WndType.equipment;

        public void SetWndType(WndType w)
        {
            this.wndtype = w;
        }

        public bool IsBeequip { get { return isBeequip; } }

        private UILabel mStarLevel;
        public UILabel StarLevel
        {
            get { return mStarLevel; }
            set { mStarLevel = value; }
        }
        public UISprite Star
        {
            get { return mStar; }
            set { mStar = value; }
        }

        private int mSlotNum;

        public int SlotNum
        {
            get { return mSlotNum; }
            set { mSlotNum = value; }
        }
        public UISprite Icon
        {
            get { return mIcon; }
            set { mIcon = value; }
        }
        public UILabel Level
        {
            get { return mLevel; }
            set { mLevel = value; }
        }

        public UILabel EquipID
        {
            get { return mEquipID; }
            set { mEquipID = value; }
        }
        /// <summary>
        /// Returns the quality sprite. The IBagItem quality enum is implemented explicitly below
        /// because this public name already returns the widget.
        /// </summary>
        public UISprite Quality
        {
            get
            {
                return mQuality;
            }
        }
        private UIWidget WidgetEquipinfo;
        private EquipmentDataEntity mEquipmentDataEntity;
        QualityType IBagItem.Quality
        {
            get
            {
                return (QualityType)(int)mEquipmentDataEntity.QualityValue;
            }
        }
        public EquipmentDataEntity MEquipmentDataEntity
        {
            get
            {
                return mEquipmentDataEntity;

            }
            // Assigning binds the entity as a worn item with count 1, not in the backpack; the
            // getter returns the field set by that call.
            set
            {
                setBeEquipmentInfo(value, 1, true, false);
            }
        }

        public override string PrefabName
        {
            get
            {
                return "ItemBeEquip";
            }
        }

        public ItemBeEquip(WindowBase Owner, GameObject parent, string rename = null)
            : base(Owner, parent, rename)
        {
            mEquipID = Label("Label_EquipID");
            mLevel = Label("Label_Level");
            mIcon = Sprite("Sprite_Icon");
            mQuality = Sprite("Sprite_Quality");
            mSelect = Sprite("Sprite_Select");
            mSubscript = Sprite("Sprite_Subscript");
            mSpriteCheck = Sprite("Sprite_check");
            mSpriteGray = Sprite("Sprite_Gray");
            mSuitEffrct = Sprite("Sprite_Effect");
            WidgetEquipinfo = UWidget("Widget_EquipInfo");
            // All overlays start hidden; InitState re-hides them each time data is bound.
            mSuitEffrct.gameObject.SetActive(false);
            mSpriteGray.gameObject.SetActive(false);
            mSpriteCheck.gameObject.SetActive(false);
            mSelect.gameObject.SetActive(false);
            mLevel.text = string.Empty;
            mNum = Label("Label_Num");
        }
        /// <summary>
        /// Binds a backpack entry and marks its material state for the current window. In compose,
        /// an entity that is not max level is grayed, as is a max-level one whose Quality differs
        /// from the first chosen material's. Otherwise a UniqueID match in the material list shows
        /// the check mark. In intensify only the UniqueID match is applied.
        /// </summary>
        public void ResetInfo(EquipmentDataEntity ed)
        {

            WidgetEquipinfo.gameObject.SetActive(true);
            // Must come before the checks below, because InitState inside it clears the check
            // mark, the gray overlay and CheckState.
            setBeEquipmentInfo( ed, 1,false, true);
            if (wndtype == WndType.compose)
            {

                if (!ed.IsMaxLevel)
                {
                    SetClickSatate(true);
                }
                else if (WndEquipCompose.Instance.MaterialItem.Count > 0 && WndEquipCompose.Instance.MaterialItem[0].MEquipmentDataEntity.Quality != ed.Quality)
                {
                    SetClickSatate(true);

                }
                else
                {
                    foreach (ItemBeEquip iipe in WndEquipCompose.Instance.MaterialItem)
                    {
                        if (iipe.MEquipmentDataEntity.UniqueID == ed.UniqueID)
                        {
                            mSpriteCheck.gameObject.SetActive(true);
                            CheckState = true;
                        }
                    }
                }
            }
            else if (wndtype == WndType.intensify)
            {
                foreach (ItemBeEquip iipe in WndEquipIntensify.Instance.MaterialItem)
                {
                    if (iipe.MEquipmentDataEntity.UniqueID == ed.UniqueID)
                    {
                        mSpriteCheck.gameObject.SetActive(true);
                        CheckState = true;
                    }
                }
            }


        }
        /// <summary>
        /// Clears every overlay, CheckState, Presstime and the level text, so a reused slot carries
        /// nothing over from its previous entity.
        /// </summary>
        void InitState()
        {
            mSuitEffrct.gameObject.SetActive(false);
            mSpriteGray.gameObject.SetActive(false);
            mSpriteCheck.gameObject.SetActive(false);
            mSelect.gameObject.SetActive(false);
            CheckState = false;
            Presstime = 0;
            mLevel.text = string.Empty;
        }
        public void HideInfo()
        {
            WidgetEquipinfo.gameObject.SetActive(false);
        }
        public void SetSelectStatus(bool status)
        {
            mSelect.gameObject.SetActive(status);

        }

        /// <summary>
        /// Rebinds the slot: it resets state, then copies part, flags, icon and quality.
        /// IntensifyLevel "3" gives "+3", and an empty value leaves the label blank from InitState.
        /// A num of 1 hides the count label; any other value only sets its text. The quality sprite
        /// is QualityIconStr indexed by QualityValue, so that value must be a valid index.
        /// </summary>
        public void setBeEquipmentInfo(EquipmentDataEntity ed, int num, bool beequip = true, bool inbackage = false)
        {
            InitState();
            mSubscript.spriteName = ed.Part + "";
            isBeequip = beequip;
            Inbackage = inbackage;
            mEquipmentDataEntity = ed;
            if (ed.IntensifyLevel != string.Empty)
            {
                mLevel.text = "+" + ed.IntensifyLevel;
            }

            mIcon.spriteName = ed.BagIcon;
            if (num == 1)
            {
                mNum.gameObject.SetActive(false);
            }
            else mNum.text = num + "";

            mQuality.spriteName = GameDataManager.QualityIconStr[(int)mEquipmentDataEntity.QualityValue];
        }


        /// <summary>
        /// Success callback for intensifying a worn item. It refreshes the level text, rebuilds
        /// WndEquipment's worn items and saves every role's current equipment.
        /// </summary>
        public void UpdateInfo()
        {
            if (mEquipmentDataEntity.IntensifyLevel != string.Empty)
            {
                mLevel.text = "+" + mEquipmentDataEntity.IntensifyLevel;
                
            }

            Window<WndEquipment>.Instance.CreateEquipedItem();
            Singleton<GameDataManager>.Instance.SaveAllRoleCurEquiped();

        }

        /// <summary>
        /// Success callback for intensifying a backpack item. It adds one of this entity at its
        /// growth-level id, saves the backpack and rebuilds WndEquipment's backpack list.
        /// </summary>
        public void UpdateBackageItemInfoOnseccess()
        {

            Singleton<GameDataManager>.Instance.AddEquipment(mEquipmentDataEntity.ID, mEquipmentDataEntity.ID__Equipment_Groth_Lv, 1);

            Singleton<GameDataManager>.Instance.SaveEquipmentBackpackData();
            Window<WndEquipment>.Instance.CreateEquipmentItem();

        }
        public void UpdateBackageItemInfoOnfail()
        {
            // Same as the success path, but passes AddIntensifyRate + 2 as the fourth argument,
            // e.g. 5 for a rate of 3.
            Singleton<GameDataManager>.Instance.AddEquipment(mEquipmentDataEntity.ID, mEquipmentDataEntity.ID__Equipment_Groth_Lv, 1, mEquipmentDataEntity.AddIntensifyRate + 2);
            Singleton<GameDataManager>.Instance.SaveEquipmentBackpackData();
            Window<WndEquipment>.Instance.CreateEquipmentItem();
        }

        protected override void OnClicked(GameObject go)
        {
            // A press of one second or more leaves Presstime at 1 or above. The click that ends
            // such a press is consumed here and the counter reset, so it does not also run the
            // short-click action.
            if (Presstime >= 1)
            {
                Presstime = 0;
                return;
            }
            base.OnClicked(go);
            switch (go.name)
            {
                case "Sprite_Icon":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Dress", (int)AudioType.Button);
                    if (wndtype == WndType.equipment)
                    {
                        string leveltitle = Localization.Get("1350015");
                        // Chooses between two localized titles by IsMaxLevel.
                        if (mEquipmentDataEntity.IsMaxLevel)
                        {
                            leveltitle = Localization.Get("1000088");
                        }


                        // Clears the selection on other slots before showing this one's highlight.
                        Window<WndEquipment>.Instance.ResetItemSelectStatus();
                        mSelect.gameObject.SetActive(true);
                        // Both branches pass the same arguments; they differ only in showing an
                        // existing WndEquipDetail or opening it.
                        if (isBeequip)
                        {
                            if (Window<WndEquipDetail>.Exist)
                            {
                                Window<WndEquipDetail>.Instance.Show();
                                Window<WndEquipDetail>.Instance.InitPanel(mEquipmentDataEntity.ID, mEquipmentDataEntity.EquipLvID, leveltitle, Localization.Get("1350028"), () =>
                                {
                                    Window<WndEquipIntensify>.Instance.Open(false);
                                    Window<WndEquipIntensify>.Instance.Intensify(mEquipmentDataEntity);
                                    Window<WndEquipIntensify>.Instance.Show();
                                    Window<WndEquipIntensify>.Instance.OnIntensifySuccess = UpdateInfo;

                                }, () =>
                                {
                                    TakeOffEquipment();
                                }, this.mWndObject.transform.position, new Vector2(86, 78), 0, true);
                            }
                            else
                            {
                                Window<WndEquipDetail>.Instance.Open(true);
                                Window<WndEquipDetail>.Instance.InitPanel(mEquipmentDataEntity.ID, mEquipmentDataEntity.EquipLvID, leveltitle, Localization.Get("1350028"), () =>
                                {
                                    Window<WndEquipIntensify>.Instance.Open(false);
                                    Window<WndEquipIntensify>.Instance.Intensify(mEquipmentDataEntity);
                                    Window<WndEquipIntensify>.Instance.Show();

                                    Window<WndEquipIntensify>.Instance.OnIntensifySuccess = UpdateInfo;

                                }, () =>
                                {
                                    TakeOffEquipment();
                                }, this.mWndObject.transform.position, new Vector2(86, 78), 0, true);
                            }
                        }
                        else
                        {
                            // For a backpack item the detail offers intensify and equip. When the
                            // window is opened fresh, the labels and the actions are both swapped,
                            // so each label stays paired with the same action. The intensify path
                            // hides the detail and hooks the backpack success and fail callbacks.
                            if (Window<WndEquipDetail>.Exist)
                            {
                                Window<WndEquipDetail>.Instance.Show();
                                Window<WndEquipDetail>.Instance.InitPanel(mEquipmentDataEntity.ID, mEquipmentDataEntity.EquipLvID, leveltitle, Localization.Get("1080012"), () =>
                                {
                                    Window<WndEquipDetail>.Instance.Hide();
                                    Window<WndEquipIntensify>.Instance.Open(false);
                                    Window<WndEquipIntensify>.Instance.Intensify(mEquipmentDataEntity);
                                    Window<WndEquipIntensify>.Instance.Show();
                                    Window<WndEquipIntensify>.Instance.OnIntensifySuccess = UpdateBackageItemInfoOnseccess;
                                    Window<WndEquipIntensify>.Instance.OnIntensifyFail = UpdateBackageItemInfoOnfail;


                                }, () =>
                                {
                                    DoEquip();
                                }, this.mWndObject.transform.position, new Vector2(86, 78), 0, false);
                            }
                            else
                            {
                                Window<WndEquipDetail>.Instance.Open(true);
                                Window<WndEquipDetail>.Instance.InitPanel(mEquipmentDataEntity.ID, mEquipmentDataEntity.EquipLvID, Localization.Get("1080012"), leveltitle, () =>
                                {
                                    DoEquip();
                                }, () =>
                                {
                                    Window<WndEquipDetail>.Instance.Hide();
                                    Window<WndEquipIntensify>.Instance.Open(false);
                                    Window<WndEquipIntensify>.Instance.Intensify(mEquipmentDataEntity);
                                    Window<WndEquipIntensify>.Instance.Show();
                                    Window<WndEquipIntensify>.Instance.OnIntensifySuccess = UpdateBackageItemInfoOnseccess;
                                    Window<WndEquipIntensify>.Instance.OnIntensifyFail = UpdateBackageItemInfoOnfail;
                                }, this.mWndObject.transform.position, new Vector2(86, 78), 0, false);
                            }
                        }
                    }
                    else if (wndtype == WndType.intensify)
                    {
                        // Only backpack slots can be toggled as material, and CheckState decides
                        // between adding and cancelling. MaterialAction is set first, so the add
                        // pairs with OnCheckSuccess and the cancel with OnCancelCheck.
                        if (Inbackage)
                        {
                            if (!CheckState)
                            {
                                Window<WndEquipIntensify>.Instance.MaterialAction = OnCheckSuccess;
                                Window<WndEquipIntensify>.Instance.AddMaterial(mEquipmentDataEntity);
                            }

                            else
                            {
                                Window<WndEquipIntensify>.Instance.MaterialAction = OnCancelCheck;
                                Window<WndEquipIntensify>.Instance.CancelMaterial(mEquipmentDataEntity);
                            }
                        }
                    }

                    else if (wndtype == WndType.compose)
                    {
                        // Same toggle, against WndEquipCompose.
                        if (Inbackage)
                        {
                            if (!CheckState)
                            {
                                Window<WndEquipCompose>.Instance.MaterialAction = OnCheckSuccess;
                                Window<WndEquipCompose>.Instance.AddMaterial(mEquipmentDataEntity);
                            }

                            else
                            {
                                Window<WndEquipCompose>.Instance.MaterialAction = OnCancelCheck;
                                Window<WndEquipCompose>.Instance.CancelMaterial(mEquipmentDataEntity);
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Records the duration from each long-press event until it reaches 1; after that, events
        /// are ignored until a click resets Presstime. At 1 or more in the intensify or compose
        /// window it shows an existing WndEquipDetail with empty labels and empty actions. For
        /// example, events at 0.5 and then 1.0 open it once.
        /// </summary>
        protected override void OnLongPress(GameObject go, float presstime)
        {

            if (Presstime >= 1)
            {

                return;
            }
            Presstime = presstime;
            if (go.name == "Sprite_Icon")
            {
                if(presstime >= 1)
                {
                  if (wndtype == WndType.intensify || wndtype == WndType.compose)
                  {

                    if (Window<WndEquipDetail>.Exist)
                    {
                        Window<WndEquipDetail>.Instance.Show();
                        Window<WndEquipDetail>.Instance.InitPanel(mEquipmentDataEntity.ID, mEquipmentDataEntity.EquipLvID, string.Empty, string.Empty, () =>
                        {

                        }, () =>
                        {


                        }, this.mWndObject.transform.position, new Vector2(86, 78), 0, false);
                    }
                  }
                }     
            }
        }
        /// <summary>
        /// Marks the slot as chosen material and adds it to needremoveItemFromBackpack;
        /// OnCancelCheck undoes both.
        /// </summary>
        public void OnCheckSuccess()
        {
            mSpriteCheck.gameObject.SetActive(true);
            CheckState = true;

            Singleton<GameDataManager>.Instance.needremoveItemFromBackpack.Add(this);


        }
        /// <summary>
        /// Shows or hides the gray overlay; ResetInfo uses it for compose entries that fail its
        /// level or quality checks.
        /// </summary>
        public void SetClickSatate(bool atate)
        {
            mSpriteGray.gameObject.SetActive(atate);
        }
        public void OnCancelCheck()
        {
            mSpriteCheck.gameObject.SetActive(false);
            CheckState = false;
            Singleton<GameDataManager>.Instance.needremoveItemFromBackpack.Remove(this);
        }
        void  UpdateEquipDetail()
        {
         
        }
        /// <summary>
        /// Hides the selection highlight and hands the entity to WndEquipment to equip.
        /// </summary>
        void DoEquip()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_Dress", (int)AudioType.Button);
            mSelect.gameObject.SetActive(false);
            Window<WndEquipment>.Instance.DoEquip(mEquipmentDataEntity);
        }
        /// <summary>
        /// Destroys this slot before asking WndEquipment to take the entity off; the entity is
        /// still read from the field after Destroy.
        /// </summary>
        public void TakeOffEquipment()
        {
            mSelect.gameObject.SetActive(false);
            Destroy();
            Window<WndEquipment>.Instance.TakeOffEquipment(mEquipmentDataEntity);

        }
        public void UpgradeEquipment()
        {

        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }



        #region IEquipSort Members

        /// <summary>
        /// These sort keys read straight from the bound entity, so sorting needs a bound slot.
        /// </summary>
        public uint EquipLevel
        {
            get { return mEquipmentDataEntity.EquipLevel; }
        }

        public uint Part
        {
            get { return mEquipmentDataEntity.Part; }
        }

        #endregion

        #region IBagItem Members

        /// <summary>
        /// These IBagItem members return constant defaults, including a CurrentNumber of 0.
        /// </summary>
        public ulong BagID
        {
            get { return 0; }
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
            get { return 0; }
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

        #region IEquipSort Members

        /// <summary>
        /// Type is parsed with uint.Parse, so a non-numeric or negative string throws instead of
        /// yielding a sort key.
        /// </summary>
        public uint EquipType { get { return uint.Parse(mEquipmentDataEntity.Type); } }

        #endregion
    }
}
