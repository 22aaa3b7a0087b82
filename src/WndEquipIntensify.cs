/*
 * Runs the equipment upgrade window. Intensify picks the target, and AddMaterial and
 * CancelMaterial fill or empty five material slots. UpgradeEquipment then spends gold and rolls
 * against the combined success rate. Each show rebuilds a scrolling bag list from the backpack
 * counts, leaving out one copy of the target. After a result window's animation, its finishing
 * callback removes the spent materials from the backpack and rebuilds the lists, and OnClose
 * settles the target's original backpack entry according to IntensifyState. A teaching message
 * turns on a guided mode that uses a fixed material, passes zero gold and bypasses the roll while
 * its flag is set.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace BeldeVia
{
    public class WndEquipIntensify : WindowT
    {
        /// <summary>
        /// One-shot callback that OnClose runs when the last roll succeeded; it is set to null
        /// after it runs and again later in OnClose.
        /// </summary>
        public System.Action OnIntensifySuccess;
        /// <summary>
        /// Returns the live list object, so callers see slots added or removed afterwards.
        /// </summary>
        public List<ItemBeEquip> MaterialItem
        {
            get { return mMaterialItem; }
        }

        /// <summary>
        /// One-shot callback: the next AddMaterial or CancelMaterial that actually adds or removes
        /// a slot invokes it and then clears it.
        /// </summary>
        public System.Action MaterialAction;
        /// <summary>
        /// Counterpart of OnIntensifySuccess, run from OnClose when the last roll failed and
        /// cleared once invoked.
        /// </summary>
        public System.Action OnIntensifyFail;

        private List<ItemNullCell> mNullCellItems = new List<ItemNullCell>();
        private List<ItemBeEquip> mMaterialItem = new List<ItemBeEquip>();

        /// <summary>
        /// Slot sprites cached on open; AddMaterial looks slots up again by the name "Sprite_mat" +
        /// i rather than through these fields.
        /// </summary>
        private UISprite mSpriteMat1;
        private UISprite mSpriteMat2;
        private UISprite mSpriteMat3;
        private UISprite mSpriteMat4;
        private UISprite mSpriteMat5;
        private UISprite mSpriteIntensify;

        /// <summary>
        /// The entity being upgraded. Upgrade and AddIntensifyRate changes are applied to it in
        /// place, so the labels always read its current state.
        /// </summary>
        private EquipmentDataEntity intensifyObject;
        private UISprite mSpriteObject;
        /// <summary>
        /// Snapshot of the target's ID, level and bonus rate, taken in Intensify before any upgrade
        /// changes them. CreateEquipmentDataEntityList uses it to hide one copy of the target, and
        /// OnClose uses it to address the target's original backpack entry.
        /// </summary>
        private string orgID;
        private uint orgLv;
        private int orgAddIntensifyrate;

        private UILabel mLabelorgLevel;
        private UILabel mLabellastLevel;
        private UILabel mLabelSuccessrate;
        private UILabel mLabelSuccessadd;
        private UILabel mLabelGold;

        /// <summary>
        /// Result of the last roll. It stays NONE until UpgradeEquipment's gold callback runs, and
        /// OnClose only touches the backpack when it is not NONE.
        /// </summary>
        private IntensifyState IntensifyState = IntensifyState.NONE;

        private UIGrid mGridBackage;
        private ItemBeEquip beequip;

        //装备列表
        private List<ItemBeEquip> mEquipmentItems = new List<ItemBeEquip>();
        /// <summary>
        /// Backpack counts keyed by strings that CreateEquipmentDataEntityList splits on '|' into
        /// ID, level and bonus rate; OnOpen replaces this with GameDataManager's dictionary.
        /// </summary>
        private Dictionary<string, int> equipmentBackpack = new Dictionary<string, int>();

        /// <summary>
        /// Guided-tutorial mode, set by the teaching message and reset at the end of
        /// UpgradeEquipment.
        /// </summary>
        private bool mTeachIntensify = false;

        public override string PrefabName
        {
            get { return "WndEquipIntensify"; }
        }

        static private WndEquipIntensify mInstance = null;

        /// <summary>
        /// Created lazily on first access, with msInstance set to the same object.
        /// </summary>
        static public WndEquipIntensify Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new WndEquipIntensify();
                    mInstance.msInstance = mInstance;
                }
                return mInstance;
            }
        }

        /// <summary>
        /// True only while the instance exists and its window object is loaded, so unlike Instance
        /// it never creates one.
        /// </summary>
        static public bool Exist
        {
            get
            {
                return (mInstance != null) && (mInstance.WndObject != null);
            }
        }

        #region New Guide
        /// <summary>
        /// Points WindowT.Instance at this window, creating the window if needed.
        /// </summary>
        public static void NewbieCourseInit()
        {
            WindowT.Instance = Instance;
        }
        #endregion

        /// <summary>
        /// Drops the static reference so the next Instance access builds a fresh window.
        /// </summary>
        protected override void SetInstanceNull()
        {
            mInstance = null;
            base.SetInstanceNull();
        }

        /// <summary>
        /// Registered in OnOpen and unregistered in OnClose, so the teaching message only reaches
        /// an open window. C# delegates over the same instance and method compare equal, so the new
        /// delegate in UnRegisterMsg equals this one.
        /// </summary>
        private void RegisterMsg()
        {
            BeldeVia.Singleton<BeldeVia.MsgManager>.Instance.Register("CMD_WndEquipIntensify_TeachIntensify",
                new DelegateMsgHandler(OnMessage));
        }

        private void UnRegisterMsg()
        {
            BeldeVia.Singleton<BeldeVia.MsgManager>.Instance.Unregister("CMD_WndEquipIntensify_TeachIntensify",
                new DelegateMsgHandler(OnMessage));
        }

        /// <summary>
        /// The teaching message turns on guided mode, then puts a fixed material entity into slot 1
        /// through AddMaterial's teaching branch.
        /// </summary>
        private void OnMessage(BeldeVia.Message msg)
        {
            switch (msg.Name)
            {
                case "CMD_WndEquipIntensify_TeachIntensify":
                    mTeachIntensify = true;
                    AddMaterial(new EquipmentDataEntity("141", 1, 1));
                    break;
            }
        }

        /// <summary>
        /// Caches widgets and the backpack dictionary; the loop-drag component is read from the bag
        /// grid, so the grid lookup has to come first.
        /// </summary>
        protected override bool OnOpen()
        {
            mSpriteMat1 = Sprite("Sprite_mat1");
            mSpriteMat2 = Sprite("Sprite_mat2");
            mSpriteMat3 = Sprite("Sprite_mat3");
            mSpriteMat4 = Sprite("Sprite_mat4");
            mSpriteMat5 = Sprite("Sprite_mat5");
            mSpriteObject = Sprite("Sprite_Object");

            mLabelorgLevel = Label("Label_orgLevel");
            mLabellastLevel = Label("Label_lastLevel");
            mLabelSuccessrate = Label("Label_successrate");
            mLabelSuccessadd = Label("Label_successadd");
            mLabelGold = Label("Label_gold");

            mGridBackage = Grid("Grid_backage");

            mSpriteIntensify = Sprite("Sprite_Intensify");

            mScrollViewEquipmentList = ScrollView("ScrollView_EquipmentList");

            mEquipmentLoopDrag = mGridBackage.GetComponent<UILoopDrag>();
            equipmentBackpack = Singleton<GameDataManager>.Instance.EquipmentBackpack;

            RegisterMsg();
            return base.OnOpen();
        }

        protected override bool OnShow()
        {
            // Rebuilds the bag list on every show, so counts reflect materials removed since the
            // last show.
            CreateEquipmentItem();
            return base.OnShow();
        }

        protected override bool OnClose()
        {
            UnRegisterMsg();

            // Runs on every close, whatever the upgrade outcome.
            Singleton<GameDataManager>.Instance.needremoveItemFromBackpack.Clear();

            // After a roll, passes the snapshot ID, level and bonus rate with -1 to AddEquipment,
            // the same call DeleteMaterailFromBackage makes for each spent material, then fires
            // the matching one-shot callback. With NONE the backpack is left unchanged.
            switch (IntensifyState)
            {
                case BeldeVia.IntensifyState.NONE:
                    break;
                case BeldeVia.IntensifyState.FAIL:
                    Singleton<GameDataManager>.Instance.AddEquipment(orgID, orgLv,
                        -1, orgAddIntensifyrate, true);
                    if (OnIntensifyFail != null)
                    {
                        OnIntensifyFail();
                        OnIntensifyFail = null;
                    }
                    break;

                case BeldeVia.IntensifyState.SUCCEED:
                    Singleton<GameDataManager>.Instance.AddEquipment(orgID, orgLv,
                        -1, orgAddIntensifyrate, true);
                    if (OnIntensifySuccess != null)
                    {
                        OnIntensifySuccess();
                        OnIntensifySuccess = null;
                    }
                    break;
            }

            // Destroys the target view, bag rows, loop drag and material slots, then drops the
            // widget references; OnOpen looks them up again next time.
            if (beequip != null)
            {
                beequip.Destroy();
            }
            //删除item
            DestroyItemList();

            if (mEquipmentLoopDrag != null)
                mEquipmentLoopDrag.Destroy();
            ClearEquipmentItem();
            ClearMaterailItem();

            OnIntensifySuccess = null;
            MaterialAction = null;
            mSpriteMat1 = null;
            mSpriteMat2 = null;
            mSpriteMat3 = null;
            mSpriteMat4 = null;
            mSpriteMat5 = null;
            mSpriteObject = null;
            mLabelorgLevel = null;
            mLabellastLevel = null;
            mLabelSuccessrate = null;
            mLabelSuccessadd = null;
            mLabelGold = null;
            mGridBackage = null;
            equipmentBackpack = null;
            intensifyObject = null;

            //new bie
            if (Singleton<GameDataManager>.Instance.NewbieCourseFlagData == 1702)
            {
                NewbieCourseManager.Instance.ExecuteCourseByID(1710);
            }

            return base.OnClose();
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                // Return and close both just close the window.
                case "Sprite_return":
                case "Sprite_close":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
                    Close();
                    break;
                // The upgrade button only receives clicks once a material has enabled its
                // collider.
                case "Sprite_Intensify":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                    UpgradeEquipment();
                    break;
            }
        }

        /// <summary>
        /// Sets the target, snapshots its original key and reuses one target view across calls. The
        /// rate label shows AddIntensifyRate * 0.1 percent, so a stored 50 reads "+5%". The upgrade
        /// button stays disabled until a material is added.
        /// </summary>
        public void Intensify(EquipmentDataEntity m)
        {
            intensifyObject = m;
            orgID = m.ID;
            orgLv = m.EquipLvID;
            orgAddIntensifyrate = m.AddIntensifyRate;
            if (beequip == null)
            {
                beequip = new ItemBeEquip(this, mSpriteObject.gameObject);
            }
            beequip.setBeEquipmentInfo(intensifyObject, 1, true);
            beequip.SetWndType(WndType.intensify);
            // An empty IntensifyLevel is shown as +0.
            mLabelorgLevel.text = string.Format("+{0}", intensifyObject.IntensifyLevel == string.Empty ? "0" : intensifyObject.IntensifyLevel);
            mLabellastLevel.text = "+" + intensifyObject.Level.ToString();
            mLabelSuccessrate.text = string.Format("{0}{1}{2}%(+{3}%){4}", Localization.Get("1350025"), "[2BDD2DFF]", 0, (intensifyObject.AddIntensifyRate * 0.1), "[-]");
            mLabelSuccessadd.text = Localization.Get("1350026") + "[2BDD2DFF]" + "0%" + "[-]";
            mLabelGold.text = "0";

            mSpriteIntensify.GetComponent<BoxCollider>().enabled = false;
            mSpriteIntensify.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        }

        /// <summary>
        /// Refreshes the target view after a roll. At max level the level labels change to MAX and
        /// blank, and the rate, gold and button reset to the no-material state.
        /// </summary>
        public void UpdateIntensifyInfo()
        {
            beequip.UpdateInfo();
            if (!intensifyObject.IsMaxLevel)
            {
                mLabelorgLevel.text = string.Format("+{0}", intensifyObject.IntensifyLevel == string.Empty ? "0" : intensifyObject.IntensifyLevel);
                mLabellastLevel.text = "+" + intensifyObject.Level.ToString();
            }
            else
            {
                mLabelorgLevel.text = "MAX";
                mLabellastLevel.text = string.Empty;
            }
            mLabelSuccessrate.text = string.Format("{0}{1}{2}%(+{3}%){4}", Localization.Get("1350025"), "[2BDD2DFF]", 0, (intensifyObject.AddIntensifyRate * 0.1), "[-]");
            mLabelSuccessadd.text = Localization.Get("1350026") + "[2BDD2DFF]" + "0%" + "[-]";
            mLabelGold.text = "0";

            mSpriteIntensify.GetComponent<BoxCollider>().enabled = false;
            mSpriteIntensify.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        }

        /// <summary>
        /// Teaching mode skips the max-level and rate checks, always uses slot 1 and shows a fixed
        /// 100% rate and zero gold. The normal path refuses materials when the target is maxed or
        /// SuccessRate already reaches 100.
        /// </summary>
        public void AddMaterial(EquipmentDataEntity m)
        {
            if (mTeachIntensify == true)
            {
                mLabelGold.text = "0";

                mSpriteIntensify.GetComponent<BoxCollider>().enabled = true;
                mSpriteIntensify.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);

                mLabelSuccessadd.text = string.Format(Localization.Get("1350026") + "[2BDD2DFF]{0}%[-]", 100);
                mLabelSuccessrate.text = string.Format("{0}{1}{2}%(+{3}%){4}", Localization.Get("1350025"), "[2BDD2DFF]", 100, 0, "[-]");

                ItemBeEquip clone = new ItemBeEquip(this, Sprite("Sprite_mat" + 1).gameObject);
                clone.setBeEquipmentInfo(m, 1, true);
                clone.SetWndType(WndType.intensify);
                mMaterialItem.Add(clone);
                if (MaterialAction != null)
                {
                    MaterialAction();
                    MaterialAction = null;
                }
            }
            else
            {
                //已强化满级
                if (intensifyObject.IsMaxLevel)
                {
                    Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000038"), delegate
                    {
                        Window<WndPromptBox>.Instance.Hide();
                    }, delegate
                    {
                    }, Localization.Get("1250024"));
                    Window<WndPromptBox>.Instance.Show();
                }
                //当前成功率已达到100%
                else if (SuccessRate() >= 100f)
                {
                    Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000039"), delegate
                    {
                        Window<WndPromptBox>.Instance.Hide();
                    }, delegate
                    {
                    }, Localization.Get("1250024"));
                    Window<WndPromptBox>.Instance.Show();
                }
                else
                {
                    // Uses the first of the five slots with no child object. If all five are full,
                    // nothing is added, but the labels below are still recomputed.
                    for (int i = 1; i <= 5; ++i)
                    {
                        //该位置为空
                        if (Sprite("Sprite_mat" + i).transform.childCount == 0)
                        {
                            ItemBeEquip clone = new ItemBeEquip(this, Sprite("Sprite_mat" + i).gameObject);
                            clone.setBeEquipmentInfo(m, 1, true);
                            clone.SetWndType(WndType.intensify);
                            mMaterialItem.Add(clone);
                            if (MaterialAction != null)
                            {
                                MaterialAction();
                                MaterialAction = null;
                            }
                            break;
                        }
                    }

                    mLabelGold.text = IntensifyCost().ToString();

                    mSpriteIntensify.GetComponent<BoxCollider>().enabled = true;
                    mSpriteIntensify.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
                    // Shows the materials' summed FailRate in tenths of a percent, so 50 reads as
                    // 5%.
                    mLabelSuccessadd.text = string.Format(Localization.Get("1350026") + "[2BDD2DFF]{0}%[-]", AddRate() * 0.1f);
                    // Splits the total into the material share and the base in brackets. For
                    // example, a base of 5 with SuccessRate 25 reads 20%(+5%).
                    mLabelSuccessrate.text = string.Format("{0}{1}{2}%(+{3}%){4}", Localization.Get("1350025"), "[2BDD2DFF]",
                        SuccessRate() - beequip.MEquipmentDataEntity.AddIntensifyRate * 0.1,
                        beequip.MEquipmentDataEntity.AddIntensifyRate * 0.1, "[-]");
                }
            }
        }

        /// <summary>
        /// Removes the first slot holding this entity and fires MaterialAction. The break right
        /// after Remove stops foreach from continuing over the modified list, which would throw.
        /// </summary>
        public void CancelMaterial(EquipmentDataEntity m)
        {
            foreach (var item in mMaterialItem)
            {
                if (item.MEquipmentDataEntity == m)
                {
                    mMaterialItem.Remove(item);
                    item.Destroy();
                    if (MaterialAction != null)
                    {
                        MaterialAction();
                        MaterialAction = null;
                    }
                    break;
                }
            }

            mLabelSuccessadd.text = string.Format(Localization.Get("1350026") + "[2BDD2DFF]{0}%[-]", AddRate() * 0.1f);
            mLabelSuccessrate.text = string.Format("{0}{1}{2}%(+{3}%){4}", Localization.Get("1350025"), "[2BDD2DFF]",
                        SuccessRate() - beequip.MEquipmentDataEntity.AddIntensifyRate * 0.1,
                        beequip.MEquipmentDataEntity.AddIntensifyRate * 0.1, "[-]");
            mLabelGold.text = IntensifyCost().ToString();

            // With no materials left, the cost display and button return to the no-material state.
            if (mMaterialItem.Count == 0)
            {
                mLabelGold.text = "0";

                mSpriteIntensify.GetComponent<BoxCollider>().enabled = false;
                mSpriteIntensify.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            }
        }

        /// <summary>
        /// The target's Gold plus each material's Cost; for example, 100 plus two materials costing
        /// 20 each gives 140.
        /// </summary>
        private uint IntensifyCost()
        {
            uint cost = intensifyObject.Gold;

            foreach (var var in mMaterialItem)
            {
                cost = cost + var.MEquipmentDataEntity.Cost;
            }
            return cost;
        }

        /// <summary>
        /// Expands each backpack entry into one entity per copy, keeps only Type "1" or "5", then
        /// sorts. Keys without exactly three '|' parts are skipped, and unparsable parts become 0.
        /// For key "7|2|0" with count 3, when the snapshot is ID 7, level 2 and rate 0, only 2
        /// entities are added, which hides the target itself.
        /// </summary>
        private void CreateEquipmentDataEntityList()
        {
            foreach (var var in equipmentBackpack)
            {
                string[] str = var.Key.Split('|');
                if (str.Length == 3)
                {
                    int eid = 0;
                    int level = 0;
                    int pro2 = 0;
                    int.TryParse(str[0], out eid);
                    int.TryParse(str[1], out level);
                    int.TryParse(str[2], out pro2);
                    int eNum = 1;
                    if (orgID == eid.ToString() && orgLv == (uint)(level) && orgAddIntensifyrate == pro2)
                    {
                        eNum = var.Value - 1;
                    }
                    else
                    {
                        eNum = var.Value;
                    }

                    for (int i = 1; i <= eNum; ++i)
                    {
                        EquipmentDataEntity m = new EquipmentDataEntity(eid.ToString(), (uint)level, var.Value, pro2);
                        if (m.Type == "1" || m.Type == "5")
                        {
                            bagEquipList.Add(m);
                        }
                    }
                }
            }

            SortEquipmentDataEntityList();
        }

        /// <summary>
        /// Rows hold gridNum items each, so the row count is ceil(count / gridNum); 10 items at 4
        /// per row give 2 + 1 = 3 rows. Above 4 rows, only mDisplayCount + 1 row objects are built,
        /// and the loop drag recycles them. With 4 or fewer, 4 rows are always built.
        /// </summary>
        private void CreateItemsByData(int gridNum, List<EquipmentDataEntity> equipments)
        {
            mEquipmentlist.Clear();
            // Rows keep this copy, and BagItemDragChange also reads it when a recycled row is
            // rebound.
            mEquipmentlist.AddRange(equipments);

            int cNum = equipments.Count / gridNum + (equipments.Count % gridNum == 0 ? 0 : 1);
            if (cNum > 4)
            {
                for (int i = 0; i < cNum; i++)
                {
                    if (i >= mEquipmentLoopDrag.mDisplayCount + 1)
                        break;
                    //transform:loopdrag obj's  transform
                    ItemARawEquip item = new ItemARawEquip(this, mEquipmentLoopDrag.gameObject, null, i, gridNum, mEquipmentlist ,WndType.intensify);
                    mEquipmentitemList.Add(item);
                }
            }
            else
            {
                for (int i = 0; i < 4; ++i)
                {
                    ItemARawEquip item = new ItemARawEquip(this, mEquipmentLoopDrag.gameObject, null, i, gridNum, mEquipmentlist, WndType.intensify);
                    mEquipmentitemList.Add(item);
                }
            }
            mEquipmentLoopDrag.Init(mEquipmentitemList, cNum);
            mEquipmentLoopDrag.onItemDragChange = BagItemDragChange;
        }

        /// <summary>
        /// Each row is cast to ItemARawEquip to reach its cells, which are destroyed before the row
        /// itself.
        /// </summary>
        private void DestroyItemList()
        {
            foreach (var item in mEquipmentitemList)
            {
                ItemARawEquip tItem = item as ItemARawEquip;
                foreach (var item1 in tItem.ArawEquipList)
                {
                    item1.Destroy();
                }
                item.Destroy();
            }
            mEquipmentitemList.Clear();
        }

        /// <summary>
        /// Called by the loop drag when a recycled row moves to a new data row; refills that row
        /// from dataIndex in the shared list.
        /// </summary>
        private void BagItemDragChange(GameObject parent, WindowItem item, int dataIndex)
        {
            ItemARawEquip tItem = item as ItemARawEquip;
            if (tItem == null) return;
            tItem.ResetInfo(dataIndex, mEquipmentlist);
        }

        public void SortEquipmentDataEntityList()
        {
            // Sort keys apply in the listed order: type, level, quality, then part.
            BagCompare.Sort(bagEquipList, new string[] { "equiptype:great", "equipLevel:great", "quality:great", "part:great" });
        }

        //UIControl
        private UIScrollView mScrollViewEquipmentList;
        private UILoopDrag mEquipmentLoopDrag;
        private List<WindowItem> mEquipmentitemList = new List<WindowItem>();
        private List<EquipmentDataEntity> bagEquipList = new List<EquipmentDataEntity>();
        private List<EquipmentDataEntity> mEquipmentlist = new List<EquipmentDataEntity>();

        /// <summary>
        /// Full rebuild: old rows and the loop drag are destroyed before bagEquipList is cleared
        /// and refilled. The list is then laid out at 4 per row, and the scroll view position is
        /// reset.
        /// </summary>
        private void CreateEquipmentItem()
        {
            DestroyItemList();
            if (mEquipmentLoopDrag != null)
                mEquipmentLoopDrag.Destroy();
            bagEquipList.Clear();
            CreateEquipmentDataEntityList();
            CreateItemsByData(4, bagEquipList);
            mGridBackage.Reposition();
            mScrollViewEquipmentList.ResetPosition();
        }

        private void ClearEquipmentItem()
        {
            foreach (var var in mNullCellItems)
            {
            }
            mNullCellItems.Clear();

            foreach (var var in mEquipmentItems)
            {
            }
            mEquipmentItems.Clear();
        }

        private void ClearMaterailItem()
        {
            foreach (var item in mMaterialItem)
            {
                item.Destroy();
            }
            mMaterialItem.Clear();
        }

        //排列装备栏里的装备
        public void SortEquipmentItem()
        {
            BagCompare.Sort(mEquipmentItems, new string[] { "equipLevel:great", "quality:great", "part:great" });

            foreach (var var in mEquipmentItems)
            {
                var.WndObject.transform.SetAsLastSibling();
            }
        }

        /// <summary>
        /// Allowed while EquipLvID &lt; LevelGrowthIndex + MaxLevel - 1; with 100 and 10, upgrades
        /// run up to EquipLvID 108. The roll happens inside CostGold's callback.
        /// </summary>
        public void UpgradeEquipment()
        {
            bool noTips = false;
            if (intensifyObject.EquipLvID < intensifyObject.LevelGrowthIndex + intensifyObject.MaxLevel - 1)
            {
                Singleton<GameDataManager>.Instance.CostGold(mTeachIntensify ? 0 : IntensifyCost(), () =>
                {
                    // Random.Range with int bounds returns 0 to 99, so a SuccessRate of 99 or more
                    // always passes.
                    int rate = UnityEngine.Random.Range(0, 100);

                    if (mTeachIntensify || rate <= SuccessRate())//强化成功
                    {

                        IntensifyState = BeldeVia.IntensifyState.SUCCEED;
                        // Upgrades the target in place; the backpack entry under the snapshot key
                        // is settled later in OnClose.
                        intensifyObject.Upgrade(1);
                        WndMain.Instance.SetPlayerGold();
                        if (Window<WndEquipUpSuccess>.Exist)
                        {
                            Window<WndEquipUpSuccess>.Instance.Show();
                            if (mTeachIntensify)
                            {
                                // The teaching material comes from OnMessage rather than the bag
                                // list, so it is only destroyed and the backpack is left alone.
                                Window<WndEquipUpSuccess>.Instance.tweenfinishaction = delegate
                                {
                                    DeleteMaterailFromBackageOnNewbie();
                                };
                            }
                            else
                            {
                                // After the animation, spent materials are taken out of the
                                // backpack, and the lists of both this window and the equipment
                                // window are rebuilt.
                                Window<WndEquipUpSuccess>.Instance.tweenfinishaction = delegate
                                {
                                    DeleteMaterailFromBackage();
                                    WndEquipment.Instance.CreateEquipmentItem();
                                };
                            }
                            Window<WndEquipUpSuccess>.Instance.PlayAnim();
                            Window<WndEquipUpSuccess>.Instance.SetShowInfo(intensifyObject.BuffList, intensifyObject.Level,
                            intensifyObject.BagIcon, intensifyObject.QualityValue);
                        }
                        else
                        {
                            Window<WndEquipUpSuccess>.Instance.Open(true);
                            if (mTeachIntensify)
                            {
                                Window<WndEquipUpSuccess>.Instance.tweenfinishaction = delegate
                                {
                                    DeleteMaterailFromBackageOnNewbie();
                                };
                            }
                            else
                            {
                                Window<WndEquipUpSuccess>.Instance.tweenfinishaction = delegate
                                {
                                    DeleteMaterailFromBackage();
                                    WndEquipment.Instance.CreateEquipmentItem();
                                };
                            }
                            Window<WndEquipUpSuccess>.Instance.PlayAnim();
                            Window<WndEquipUpSuccess>.Instance.SetShowInfo(intensifyObject.BuffList, intensifyObject.Level,
                            intensifyObject.BagIcon, intensifyObject.QualityValue);
                        }
                        //强化装备做日常
                        BeldeVia.Singleton<BeldeVia.GameDataManager>.Instance.AddDailyTask(BeldeVia.ETaskType.ETT_UpEquipment, 1);
                    }
                    else
                    {
                        IntensifyState = BeldeVia.IntensifyState.FAIL;
                        WndMain.Instance.SetPlayerGold();

                        if (Window<WndEquipUpFail>.Exist)
                        {
                            Window<WndEquipUpFail>.Instance.Show();

                            Window<WndEquipUpFail>.Instance.tweenfinishaction = delegate
                            {
                                DeleteMaterailFromBackage();
                                WndEquipment.Instance.CreateEquipmentItem();
                            };
                            Window<WndEquipUpFail>.Instance.PlayAnim();
                            // Shows the materials' summed FailRate as a percent.
                            Window<WndEquipUpFail>.Instance.SetShowInfo(string.Format("基础强化成功率:{0}%", AddRate() * 0.1));

                            // Raises the target's bonus by AddRate while mMaterialItem still holds
                            // the materials, which are only cleared in the tween callback. For
                            // example, FailRates 20 and 30 add 50, which raises the next base by
                            // 5%.
                            intensifyObject.AddIntensifyRate = intensifyObject.AddIntensifyRate + AddRate();
                        }
                        else
                        {
                            Window<WndEquipUpFail>.Instance.Open(true);
                            Window<WndEquipUpFail>.Instance.tweenfinishaction = delegate
                            {
                                DeleteMaterailFromBackage();
                                WndEquipment.Instance.CreateEquipmentItem();
                            };
                            Window<WndEquipUpFail>.Instance.PlayAnim();
                            Window<WndEquipUpFail>.Instance.SetShowInfo(string.Format("基础强化成功率:{0}%", AddRate() * 0.1));

                            intensifyObject.AddIntensifyRate = intensifyObject.AddIntensifyRate + AddRate();
                        }
                    }
                }, null, null);
            }
            else
            {
                noTips = true;
                WndEquipment.Instance.ShowWarning(Localization.Get("1120003"));
            }

            // In teaching mode a blocked upgrade still removes the materials; the tutorial then
            // moves on and the flag is reset either way.
            if (mTeachIntensify)
            {
                if (noTips == true)
                {
                    DeleteMaterailFromBackage();
                }
                NewbieCourseManager.Instance.ExecuteCourseByID(1709);
                mTeachIntensify = false;
            }
        }

        /// <summary>
        /// Sum of the materials' FailRate in tenths of a percent; 0 with no materials.
        /// </summary>
        private int AddRate()
        {
            int rate = 0;
            foreach (var var in mMaterialItem)
            {
                rate = rate + (int)var.MEquipmentDataEntity.FailRate;
            }

            return rate;
        }

        /// <summary>
        /// Starts from AddIntensifyRate in tenths. For each material it adds an entry from
        /// Player.LvUpChance, indexed by how many quality steps the material is below the target
        /// (index 0 when equal or higher), and caps the total at 100. For example, base 50 gives 5,
        /// and one material two steps below with entry "150" adds 15, for 20.
        /// </summary>
        private float SuccessRate()
        {
            float rate = intensifyObject.AddIntensifyRate * 0.1f;

            foreach (var var in mMaterialItem)
            {
                int num = (int)(var.MEquipmentDataEntity.QualityValue - intensifyObject.QualityValue);
                if (num >= 0)//material's quality is more than object
                {
                    num = 0;
                    rate = rate + int.Parse(Singleton<GameDataManager>.Instance.Player.LvUpChance[num]) * 0.1f;
                }
                else//minus bu
                {
                    rate = rate + int.Parse(Singleton<GameDataManager>.Instance.Player.LvUpChance[Mathf.Abs(num)]) * 0.1f;
                }
            }
            rate = Mathf.Min(100f, rate);
            return rate;
        }

        /// <summary>
        /// Guided-mode cleanup: destroys the slots and refreshes the target, but leaves the
        /// backpack and bag list untouched.
        /// </summary>
        private void DeleteMaterailFromBackageOnNewbie()
        {
            foreach (var var in mMaterialItem)
            {
                var.Destroy();
            }
            UpdateIntensifyInfo();
            mMaterialItem.Clear();
        }

        /// <summary>
        /// For each material, passes its ID, growth level and bonus rate with -1 to AddEquipment,
        /// the same call OnClose makes for the target. The list is cleared only after the loop,
        /// since clearing inside it would break the foreach.
        /// </summary>
        private void DeleteMaterailFromBackage()
        {
            foreach (var var in mMaterialItem)
            {
                Singleton<GameDataManager>.Instance.AddEquipment(var.MEquipmentDataEntity.ID,
                    var.MEquipmentDataEntity.ID__Equipment_Groth_Lv, -1, var.MEquipmentDataEntity.AddIntensifyRate, true);
                var.Destroy();
            }
            UpdateIntensifyInfo();
            mMaterialItem.Clear();
            CreateEquipmentItem();
            mGridBackage.Reposition();
        }

        #region 新手引导

        /// <summary>
        /// Returns the icon of the first cell in the first bag row, or null when there are no rows
        /// or the first row is empty.
        /// </summary>
        public UISprite GetNewbieCourseUISprite()
        {
            if (mEquipmentitemList.Count > 0)
            {
                ItemARawEquip itemARawEquip = mEquipmentitemList[0] as ItemARawEquip;
                if (itemARawEquip != null && itemARawEquip.ArawEquipList.Count > 0)
                {
                    return itemARawEquip.ArawEquipList[0].Sprite("Sprite_Icon");
                }
            }
            else
            {
                return null;
            }
            return null;
        }

        #endregion
    }
}
