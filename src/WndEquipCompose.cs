/*
 * Drives an equipment-compose window where three backpack items are placed in material slots and
 * combined into one randomly chosen item. On show, the backpack dictionary from GameDataManager is
 * expanded into a sorted list and bound to recycled rows of four under a UILoopDrag. AddMaterial
 * and CancelMaterial fill and empty the three slots, keep the gold cost label and the compose
 * button in step with the slot count, and filter the list by the first material. ComposeEquipment
 * draws a weighted result from a quality-specific table, adds it to the backpack and opens the
 * success window. When that window's tween finishes, DeleteMaterailFromBackage removes the
 * consumed materials and rebuilds the list.
 */
using System;
using System.Collections.Generic;
using BeldeVia.Deploy;
using UnityEngine;

namespace BeldeVia
{

    public class WndEquipCompose : WindowT
    {
        /// <summary>
        /// Lazily created by Instance and cleared by SetInstanceNull, so a new window object is
        /// built after each teardown.
        /// </summary>
        private static WndEquipCompose mInstance;
        public System.Action OnIntensifySuccess = null;
        public System.Action MaterialAction = null;
        public System.Action OnIntensifyFail = null;
        private bool IntensifyState = false;
        /// <summary>
        /// Cleared in ClearEquipmentItem and reordered by SortEquipmentItem.
        /// </summary>
        private List<ItemBeEquip> mEquipmentItems = new List<ItemBeEquip>();

        private UISprite mSpriteMat1;
        private UISprite mSpriteMat2;
        private UISprite mSpriteMat3;
        private UISprite mSpriteIntensify;

        private EquipmentDataEntity ComposeObject = null;
        private UISprite mSpriteObject;

        private UILabel mLabelDescription;
        private UILabel mLabelGold;

        private UIScrollView mScrollViewEquipmentList;

        private UIGrid mGridBackage;

        /// <summary>
        /// Shared reference to GameDataManager's backpack, keyed "id|growthLevel|intensifyLevel"
        /// with a count per key; it is read here, not copied.
        /// </summary>
        private Dictionary<string, int> equipmentBackpack = new Dictionary<string, int>();

        private List<ItemNullCell> mNullCellItems = new List<ItemNullCell>();

        private ItemBeEquip beequip;

        /// <summary>
        /// Items placed in the slots, at most three (one per empty Sprite_mat slot); element 0 is
        /// the reference for list filtering and for the compose table's quality.
        /// </summary>
        private List<ItemBeEquip> mMaterialItem = new List<ItemBeEquip>();

        private List<EquipmentDataEntity> bagEquipList = new List<EquipmentDataEntity>();

        /// <summary>
        /// Recycled row widgets; when there are more than four data rows, there are only as many as
        /// the loop drag shows plus one.
        /// </summary>
        private List<WindowItem> mEquipmentitemList = new List<WindowItem>();
        /// <summary>
        /// Full data list that recycled rows index into when rebound by BagItemDragChange.
        /// </summary>
        private List<EquipmentDataEntity> mEquipmentlist = new List<EquipmentDataEntity>();

        private UILoopDrag mEquipmentLoopDrag;

        public static WndEquipCompose Instance
        {
            get
            {
                // Creates the window object on first access and stores it in the base class's
                // msInstance as well.
                if (mInstance == null)
                {
                    mInstance = new WndEquipCompose();
                    mInstance.msInstance = mInstance;
                }
                return mInstance;
            }
        }

        public static bool Exist
        {
            get
            {
                // True only while an instance exists and its window object is loaded.
                return mInstance != null && mInstance.WndObject != null;
            }
        }

        public static void NewbieCourseInit()
        {
            WindowT.Instance = WndEquipCompose.Instance;
        }

        protected override void SetInstanceNull()
        {
            mInstance = null;
            base.SetInstanceNull();
        }

        public List<ItemBeEquip> MaterialItem
        {
            get { return mMaterialItem; }
        }

        public override string PrefabName
        {
            get
            {
                return "WndEquipCompose";
            }
        }

        private void RegisterMsg()
        {
            // Must stay paired with UnRegisterMsg in OnClose, or the handler outlives the window.
            Singleton<BeldeVia.MsgManager>.Instance.Register("CMD_WndEquipCompose_AddComposeGoods", OnMessage);

        }

        private void UnRegisterMsg()
        {
            Singleton<BeldeVia.MsgManager>.Instance.Unregister("CMD_WndEquipCompose_AddComposeGoods", OnMessage);
        }

        private void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                case "CMD_WndEquipCompose_AddComposeGoods":
                    // Adds one material built from constant arguments, through the same path as a
                    // player-chosen item.
                    this.AddMaterial(new EquipmentDataEntity("142", 11, 1, 0));
                    break;
                default:
                    break;
            }
        }

        protected override bool OnOpen()
        {
            mSpriteMat1 = Sprite("Sprite_mat1");
            mSpriteMat2 = Sprite("Sprite_mat2");
            mSpriteMat3 = Sprite("Sprite_mat3");
            mScrollViewEquipmentList = ScrollView("ScrollView_EquipmentList");
            mSpriteObject = Sprite("Sprite_Object");
            mLabelDescription = Label("Label_description");
            mLabelGold = Label("Label_gold");
            mGridBackage = Grid("Grid_backage");
            mEquipmentLoopDrag = mGridBackage.GetComponent<UILoopDrag>();
            mSpriteIntensify = Sprite("Sprite_Compose");

            mLabelGold.text = "0";
            // The compose button starts unclickable; AddMaterial enables it only when the third
            // material is placed.
            mSpriteIntensify.GetComponent<BoxCollider>().enabled = false;

            equipmentBackpack = Singleton<GameDataManager>.Instance.EquipmentBackpack;
            RegisterMsg();
            return base.OnOpen();
        }

        protected override bool OnShow()
        {
            CreateEquipmentItem();
            return base.OnShow();
        }

        protected override bool OnClose()
        {
            // Rebuilds the equipment window's list, since composing may have changed the backpack.
            WndEquipment.Instance.CreateEquipmentItem();
            Singleton<GameDataManager>.Instance.needremoveItemFromBackpack.Clear();
            if (beequip != null)
            {
                beequip.Destroy();
            }
            DestroyItemList();
            ClearEquipmentItem();
            ClearMaterailItem();
            OnIntensifySuccess = null;
            MaterialAction = null;
            mSpriteMat1 = null;
            mSpriteMat2 = null;
            mSpriteMat3 = null;
            mSpriteObject = null;
            mLabelGold = null;
            mGridBackage = null;
            equipmentBackpack = null;
            ComposeObject = null;
            UnRegisterMsg();
            return base.OnClose();
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Sprite_return":
                case "Sprite_close":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn",3);
                    Close();
                    break;
                case "Sprite_Compose":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True",3);
                    ComposeEquipment();
                    break;
            }
        }

        #region 函数
        public void UpdateIntensifyInfo()
        {
          
        }

        /// <summary>
        /// Places m in the first empty slot and refreshes the cost label and button. If all three
        /// slots are occupied, the loop finds no empty slot and nothing is added.
        /// </summary>
        public void AddMaterial(EquipmentDataEntity m)
        {
            // Adding a material first clears any shown compose result from Sprite_Object.
            DeteleComposeObject();
            for (int i = 1; i <= 3; i++)
            {
                var sprite = Sprite("Sprite_mat" + i) as UISprite;
                // A slot counts as empty only when its sprite has no child objects.
                if (sprite.transform.childCount == 0)
                {
                    var materialItem = new ItemBeEquip(this, sprite.gameObject, null);
                    materialItem.setBeEquipmentInfo(m, 1, true, false);
                    materialItem.SetWndType(WndType.compose);
                    mMaterialItem.Add(materialItem);
                    if (mMaterialItem.Count == 3)
                    {
                        // Cost is looked up by the quality index of the material that completed
                        // the set of three.
                        mLabelGold.text = Singleton<GameDataManager>.Instance.Player.ComposeCost[(int)m.QualityValue];
                        mSpriteIntensify.GetComponent<BoxCollider>().enabled = true;
                        mSpriteIntensify.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);

                    }
                    else
                    {
                        mLabelGold.text = "0";
                        mSpriteIntensify.GetComponent<BoxCollider>().enabled = false;
                        mSpriteIntensify.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
                    }

                    // MaterialAction fires once and is then cleared, so callers must set it again
                    // for each add or cancel.
                    if (MaterialAction != null)
                    {
                        MaterialAction.Invoke();
                        MaterialAction = null;
                    }

                    // When the first material is placed, list items that do not match it are
                    // flagged.
                    if (mMaterialItem.Count == 1)
                    {
                        unDisplayCanbeMaterailitem();
                    }
                    break;
                }
            }
        }


        /// <summary>
        /// Calls SetClickSatate(true) on each listed item whose equip level or quality differs from
        /// mMaterialItem[0]; it needs at least one material.
        /// </summary>
        private void unDisplayCanbeMaterailitem()
        {
            foreach (ItemARawEquip ar in mEquipmentitemList)
            {
                foreach (var item in ar.ArawEquipList)
                {
                    if (item.MEquipmentDataEntity != null)
                    {
                        if (item.MEquipmentDataEntity.EquipLevel != mMaterialItem[0].MEquipmentDataEntity.EquipLevel || item.MEquipmentDataEntity.QualityValue != mMaterialItem[0].MEquipmentDataEntity.QualityValue)
                        {
                            item.SetClickSatate(true);
                        }
                    }

                }
            }
        }


        /// <summary>
        /// Runs when the last material is cancelled and calls SetClickSatate(false) only on items
        /// whose IsMaxLevel is set.
        /// </summary>
        private void DisplayMaterailitem()
        {
            foreach (ItemARawEquip ar in mEquipmentitemList)
            {
                foreach (var item in ar.ArawEquipList)
                {
                    if (item.MEquipmentDataEntity != null && item.MEquipmentDataEntity.IsMaxLevel)
                    {
                        item.SetClickSatate(false);
                    }
                }
            }
        }



        /// <summary>
        /// Matches by reference, so m must be the same entity object that was placed, not an equal
        /// copy.
        /// </summary>
        public void CancelMaterial(EquipmentDataEntity m)
        {
            foreach (ItemBeEquip item in mMaterialItem)
            {
                if (item.MEquipmentDataEntity == m)
                {
                    mMaterialItem.Remove(item);
                    item.Destroy();
                    if (MaterialAction != null)
                    {
                        MaterialAction.Invoke();
                        MaterialAction = null;
                    }
                    // Leaving right after Remove matters: continuing the foreach on a modified
                    // List would throw.
                    break;
                }
            }
            if (mMaterialItem.Count == 0)
            {
                DisplayMaterailitem();
            }
            // Any count below three resets the cost to "0" and disables the compose button.
            if (mMaterialItem.Count != 3)
            {
                mLabelGold.text = "0";
                mSpriteIntensify.GetComponent<BoxCollider>().enabled = false;
                mSpriteIntensify.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            }
        }
        /// <summary>
        /// Expands the backpack into one entity per owned copy, keeping only types "1" and "4",
        /// then sorts the result.
        /// </summary>
        private void CreateEquipmentDataEntityList()
        {
            foreach (var item in equipmentBackpack)
            {
                var str = item.Key.Split('|');
                // Keys that do not split into exactly three parts are skipped; a part that fails
                // to parse becomes 0.
                if (str.Length == 3)
                {
                    var id = 0;
                    var gLv = 0;
                    var id_Intensify_lv = 0;
                    int.TryParse(str[0], out id);
                    int.TryParse(str[1], out gLv);
                    int.TryParse(str[2], out id_Intensify_lv);
                    // A key with count 2 yields two entities, and each is built with the key's
                    // full count of 2.
                    for (int i = 1; i <= item.Value; i++)
                    {
                        EquipmentDataEntity e = new EquipmentDataEntity(id.ToString(), (uint)gLv, item.Value,id_Intensify_lv);
                        if (e.Type == "1" || e.Type == "4")
                        {
                            bagEquipList.Add(e);
                        }
                    }
                }
            }
            SortEquipmentDataEntityList();
        }

        private void CreateItemsByData(int gridNum, List<EquipmentDataEntity> equipments)
        {
            mEquipmentlist.Clear();
            mEquipmentlist.AddRange(equipments);
            // Row count is the ceiling of items / gridNum; for example, 9 items with gridNum 4
            // give 2 + 1 = 3 rows.
            int all = equipments.Count / gridNum + ((equipments.Count % gridNum == 0) ? 0 : 1);
            // Above four rows, only enough row widgets for the visible area plus one are built and
            // then recycled while scrolling.
            if (all > 4)
            {
                for (int i = 0; i < all; ++i)
                {
                    if (i >= mEquipmentLoopDrag.mDisplayCount + 1)
                        break;          
                    var item = new ItemARawEquip(this, mEquipmentLoopDrag.gameObject, null, i, gridNum, mEquipmentlist, WndType.compose);
                    mEquipmentitemList.Add(item);
                }
            }
            else
            {
                // Four rows or fewer always get four row widgets, so the grid is filled even when
                // there is less data.
                for (int j = 0; j < 4; ++j)
                {
                    var item = new ItemARawEquip(this, mEquipmentLoopDrag.gameObject, null, j, gridNum, mEquipmentlist, WndType.compose);
                    mEquipmentitemList.Add(item);
                }
            }
            // The loop drag is told the real row count (all), not the number of widgets.
            mEquipmentLoopDrag.Init(mEquipmentitemList, all);
            mEquipmentLoopDrag.onItemDragChange = BagItemDragChange;
        }

        private void DestroyItemList()
        {
            foreach (ItemARawEquip item in mEquipmentitemList)
            {
                foreach (var i in item.ArawEquipList)
                {
                    i.Destroy();
                }
                item.Destroy();
            }
            mEquipmentitemList.Clear();
        }

        private void BagItemDragChange(GameObject parent, WindowItem item, int dataIndex)
        {
            // Ignores recycled items that are not rows; otherwise rebinds the row to its new data
            // index.
            var items = item as ItemARawEquip;
            if (items == null)
            {
                return;
            }
            items.ResetInfo(dataIndex, mEquipmentlist);
        }

        public void SortEquipmentDataEntityList()
        {
            // Sorts by equipment type, then level, then quality, each in "great" order.
            BagCompare.Sort<EquipmentDataEntity>(bagEquipList, new string[] { "equiptype:great", "level:great", "quality:great" });
        }
        /// <summary>
        /// 创建装备
        /// </summary>
        private void CreateEquipmentItem()
        {
            // Full rebuild: old rows and loop-drag state are torn down before the data list is
            // regenerated from the backpack.
            DestroyItemList();
            if (mEquipmentLoopDrag != null)
            {
                mEquipmentLoopDrag.Destroy();
            }
            bagEquipList.Clear();
            CreateEquipmentDataEntityList();

            CreateItemsByData(4, bagEquipList);
            mGridBackage.Reposition();
            mScrollViewEquipmentList.ResetPosition();
        }
        /// <summary>
        /// 清除装备
        /// </summary>
        private void ClearEquipmentItem()
        {
            // Destroys placeholder cells and loose equipment items, then asks the grid to
            // reposition on its next update.
            foreach (ItemNullCell item in mNullCellItems)
            {
                item.Destroy();
            }
            mNullCellItems.Clear();
            foreach (ItemBeEquip item in mEquipmentItems)
            {
                item.Destroy();
            }
            mEquipmentItems.Clear();
            mGridBackage.repositionNow = true;
        }

        private void ClearMaterailItem()
        {
            foreach (ItemBeEquip item in mMaterialItem)
            {
                item.Destroy();
            }
            mMaterialItem.Clear();
        }

        public void SortEquipmentItem()
        {
            BagCompare.Sort<ItemBeEquip>(mEquipmentItems, new string[] { "equipLevel:great", "quality:great", "part:great" });
            foreach (var item in mEquipmentItems)
            {
                // Moving each item to last sibling in sorted order makes the hierarchy order match
                // the sorted list.
                item.WndObject.transform.SetAsLastSibling();
            }
        }
        /// <summary>
        /// 合成
        /// </summary>
        public void ComposeEquipment()
        {
            // Requires at least one material, because it reads mMaterialItem[0]; the button is
            // only enabled with three.
            List<GoodsGroupInfo>  Rate = new List<GoodsGroupInfo>();
            // Qualities 0 to 4 select a target table; any other value leaves Rate empty, and then
            // no item is produced.
            switch (mMaterialItem[0].MEquipmentDataEntity.QualityValue)
            {
                    
                case 0:
                    Rate = Singleton<GameDataManager>.Instance.Player.ComposeTarget1;
                    break;

                case 1:
                    Rate = Singleton<GameDataManager>.Instance.Player.ComposeTarget2;
                    break;

                case 2:
                    Rate = Singleton<GameDataManager>.Instance.Player.ComposeTarget3;
                    break;

                case 3:
                    Rate = Singleton<GameDataManager>.Instance.Player.ComposeTarget4;
                    break;

                case 4:
                    Rate = Singleton<GameDataManager>.Instance.Player.ComposeTarget5;
                    break;
                
            }

            float toll = 0;
            foreach (var item in Rate)
            {
                toll += item.Weight;
            }
            // Weighted pick: with weights 50, 30 and 20 (total 100), a draw of 65 exceeds 50,
            // becomes 15 after subtraction, and 15 <= 30 selects the second entry.
            float compose = UnityEngine.Random.Range(1f, toll);
            foreach (var item in Rate)
            {
                if (compose <= item.Weight)
                {
                    var equi = DataContainer<string, Equipment>.Instance[item.GoodsID];
                    // The result is added to the backpack at once, but the materials are removed
                    // only later, when the success window's tween calls DeleteMaterailFromBackage.
                    Singleton<GameDataManager>.Instance.AddEquipment(item.GoodsID, equi.LevelGrowthIndex, 1, 0, true, true);
                    var composeRandEquip = new EquipmentDataEntity(item.GoodsID, equi.LevelGrowthIndex, 1, 0);
                    CreateComposeObject(composeRandEquip);

                    // A loaded success window is shown again instead of reopened; both branches
                    // then set the same callback, animation and result.
                    if (Window<WndEquipComposeSuccess>.Exist)
                    {
                        Window<WndEquipComposeSuccess>.Instance.Show();
                        Window<WndEquipComposeSuccess>.Instance.tweenfinishaction = DeleteMaterailFromBackage;
                        Window<WndEquipComposeSuccess>.Instance.PlayAnim();
                        Window<WndEquipComposeSuccess>.Instance.SetComposeObject(composeRandEquip);
                    }
                    else
                    {
                        Window<WndEquipComposeSuccess>.Instance.Open(true);
                        Window<WndEquipComposeSuccess>.Instance.tweenfinishaction = DeleteMaterailFromBackage;
                        Window<WndEquipComposeSuccess>.Instance.PlayAnim();
                        Window<WndEquipComposeSuccess>.Instance.SetComposeObject(composeRandEquip);
                    }
                    break;
                }
                compose -= item.Weight;
            }

            mGridBackage.repositionNow = true;
        }

        /// <summary>
        /// Displays the result in Sprite_Object and disables the compose button, so the same three
        /// materials cannot be composed twice.
        /// </summary>
        private void CreateComposeObject(EquipmentDataEntity ed)
        {
            ComposeObject = ed;
            beequip = new ItemBeEquip(this, mSpriteObject.gameObject, null);
            beequip.setBeEquipmentInfo(ComposeObject, 1, true, false);
            beequip.SetWndType(WndType.compose);

            mSpriteIntensify.GetComponent<BoxCollider>().enabled = false;
            mSpriteIntensify.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        }

        /// <summary>
        /// Does nothing when no result is shown; otherwise it clears both the entity and its
        /// widget.
        /// </summary>
        private void DeteleComposeObject()
        {
            if (beequip == null)
            {
                return;
            }
            ComposeObject = null;
            beequip.Destroy();
            beequip = null;
        }

        private void DeleteMaterailFromBackage()
        {
            foreach (var item in mMaterialItem)
            {
                // A count of -1 removes one copy of each material, using the material's own growth
                // and intensify values.
                Singleton<GameDataManager>.Instance.AddEquipment(item.MEquipmentDataEntity.ID, item.MEquipmentDataEntity.ID__Equipment_Groth_Lv, -1,item.MEquipmentDataEntity.AddIntensifyRate, true, false);
                item.Destroy();
            }
            mMaterialItem.Clear();
            // Rebuilds the list from the updated backpack, so the consumed items disappear from
            // it.
            CreateEquipmentItem();
            mGridBackage.repositionNow = true;
            mGridBackage.Reposition();
        }
        #endregion
    }
}
