/*
 * Builds a horizontally centered list of boss-kill coin copies, with one item per data record,
 * keyed by consecutive indexes starting at 0. curEquipCopyIdx is the shared cursor. Arrow clicks
 * clamp it and center the grid on that item. The UICenterOnChild callback then writes back the
 * index of whichever item ended up centered and refreshes the title and the arrows. OnShow picks
 * the starting index from the next copy to be challenged, and Hide resets it. Beginning a run
 * checks, in order, progression, player level, weapon, consumables and daily attempts, then sets
 * global coin values and starts the level.
 */
namespace BeldeVia
{
    using BeldeVia.Data;
    using BeldeVia.Deploy;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class WndDailyCopyOfKillBossGetSpecialCoin : BaseDailyCopyDetail<WndDailyCopyOfKillBossGetSpecialCoin>
    {
        /// <summary>
        /// False until the first onCenter callback arrives. That first callback only sets this flag
        /// and refreshes the title. OnShow reads the flag to choose between placing the grid
        /// directly and animated centering.
        /// </summary>
        private bool mInit;
        private UILabel mLabelEquipModuleTitle;
        private UILabel mLabelEquipModuleDesc;
        private UIGrid mGridCopyList;
        private UICenterOnChild center;
        private UISprite mSpriteArrowLeft;
        private UISprite mSpriteArrowRight;
        private UISprite mSpriteDiamond;
        /// <summary>
        /// Index into mLevelInfoDir, so it is valid from 0 to Count - 1 and follows the enumeration
        /// order of the data container.
        /// </summary>
        private int curEquipCopyIdx;
        private Dictionary<int, ItemDailyCopyLevelInfoOfKillBossGetSpecialCoin> mLevelInfoDir = new Dictionary<int, ItemDailyCopyLevelInfoOfKillBossGetSpecialCoin>();
        private string mFormatFirstPassRewardItem = "{0} x{1}";

        public override string PrefabName
        {
            get
            {
                return "WndDailyCopyOfKillBossGetSpecialCoin";
            }
        }

        protected override bool OnOpen()
        {
            return base.OnOpen();
        }

        protected override bool OnClose()
        {
            return base.OnClose();
        }

        protected override void OnClicked(GameObject go)
        {
            base.OnClicked(go);
            string name = go.name;
            switch (name)
            {
                case "Sprite_EquipModule_ArrowLeft":
                    ArrowButtonClick(true);
                    break;
                case "Sprite_EquipModule_ArrowRight":
                    ArrowButtonClick(false);
                    break;
                case "Button_GotoStore":
                    GoToStoreClick();
                    break;
            }
        }

        private void GoToStoreClick()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
            Window<WndDiamondGoldStore>.Instance.SetShowType(EStoreGoodsType.Special);
        }

        private void ArrowButtonClick(bool isLeft = true)
        {
            this.curEquipCopyIdx += isLeft ? -1 : 1;
            // Clamping keeps the cursor on an existing item. With four items at index 3, a right
            // click gives 4, which is clamped back to 3. At index 0, a left click gives -1, which
            // is clamped to 0.
            this.curEquipCopyIdx = Mathf.Clamp(this.curEquipCopyIdx, 0, this.mLevelInfoDir.Values.Count - 1);
            this.MoveToCueIdxItem();
        }

        private void MoveToCueIdxItem()
        {
            if (this.center == null)
            {
                return;
            }
            // Centering fires the onCenter callback, so OnCenter later syncs the title and the
            // arrows to this item.
            this.center.CenterOn(this.mLevelInfoDir[this.curEquipCopyIdx].WndObject.transform);
        }

        protected override void RegisterControl()
        {
            this.mLabelEquipModuleDesc = this.Label("Label_EquipModuleDesc");
            this.mLabelEquipModuleTitle = this.Label("Label_EquipModuleTitle");
            this.mGridCopyList = this.Grid("Grid_CopyList");
            this.center = this.mGridCopyList.GetComponent<UICenterOnChild>();
            // Subscribes OnCenter to the centering callback. ReleaseAll removes the same handler.
            this.center.onCenter = (UICenterOnChild.OnCenterCallback)Delegate.Combine(this.center.onCenter, new UICenterOnChild.OnCenterCallback(this.OnCenter));
            this.Label("Label_CopyDesc").gameObject.SetActive(false);
            this.mSpriteArrowLeft = this.Sprite("Sprite_EquipModule_ArrowLeft");
            this.mSpriteArrowRight = this.Sprite("Sprite_EquipModule_ArrowRight");
            this.mSpriteDiamond = this.Sprite("Sprite_EquipModule_Diamond");
        }

        private void OnCenter(GameObject centeredObject)
        {
            if (!this.mInit)
            {
                this.mInit = true;
                this.UpdateEquipModule();
                return;
            }
            // Searches linearly for the item whose WndObject is the centered object. If none
            // matches, the cursor, title and arrows stay unchanged.
            ItemDailyCopyLevelInfoOfKillBossGetSpecialCoin value = null;
            using (Dictionary<int, ItemDailyCopyLevelInfoOfKillBossGetSpecialCoin>.Enumerator enumerator = this.mLevelInfoDir.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current.Value.WndObject.Equals(centeredObject))
                    {
                        value = enumerator.Current.Value;
                        break;
                    }
                }
            }
            if (value == null)
            {
                return;
            }
            this.curEquipCopyIdx = value.Idx;
            this.UpdateEquipModule();
            this.EnableLeftRightBtn();
        }

        private void EnableLeftRightBtn()
        {
            // The left arrow shows only when there is an item before the cursor, and the right
            // arrow only when there is one after it.
            this.mSpriteArrowLeft.gameObject.SetActive(this.curEquipCopyIdx > 0);
            this.mSpriteArrowRight.gameObject.SetActive(this.curEquipCopyIdx < (this.mLevelInfoDir.Count - 1));
        }

        protected override void InitPanel()
        {
            // Rebuilt on every InitPanel call. The post-increment below gives the first record key
            // 0, the next key 1, and so on.
            this.mLevelInfoDir = new Dictionary<int, ItemDailyCopyLevelInfoOfKillBossGetSpecialCoin>();
            using (Dictionary<uint, KillBossGetSpecialCoinCopy>.Enumerator enumerator = DataContainer<uint, KillBossGetSpecialCoinCopy>.Instance.Items.GetEnumerator())
            {
                int index = 0;
                while (enumerator.MoveNext())
                {
                    KillBossGetSpecialCoinCopy copy = enumerator.Current.Value;
                    ItemDailyCopyLevelInfoOfKillBossGetSpecialCoin item = new ItemDailyCopyLevelInfoOfKillBossGetSpecialCoin(index, copy, this, this.mGridCopyList.gameObject, null);
                    this.mLevelInfoDir.Add(index ++, item);
                }
            }
            // Puts the cursor back on the first item.
            this.ResetPanel();
        }

        protected override void OnWeaponTypeButtonClick(WeaponType type, bool weaponChangeSuccess)
        {
        }

        protected override void OnBeginButtonClick()
        {
            KillBossGetSpecialCoinCopy Data = this.mLevelInfoDir[this.curEquipCopyIdx].Data;
            if (Data == null)
            {
                return;
            }
            // A negative comparison means the next copy to be challenged comes before this copy's
            // ID. For example, next 2 against ID 3 shows a prompt whose confirm only hides it, and
            // no run starts.
            if (Singleton<GameDataManager>.Instance.NextDailyCopyOfKillBossGetSpecialCoinToBeChallenged.CompareTo(Data.ID) < 0)
            {
                Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000037"), delegate 
                {
                    Window<WndPromptBox>.Instance.Hide();
                }, delegate
                {
                }, Localization.Get("1250024"));
                Window<WndPromptBox>.Instance.Show();
            }
            else if (this.MeetUnlockCondition())
            {
                // The weapon check and the cost both run through the base class. The cost type and
                // quantity come from this.data, not from the selected copy.
                if (this.WeaponHaveBeenSelected() && this.CheckHaveEnoughConsumerGoods((EDailyCopyStartConsumingType) (int) this.data.StartConsumingType, this.data.StartConsumingQuantity))
                {
                    // A false result shows the purchase-times prompt instead of starting.
                    if (!Singleton<GameDataManager>.Instance.ChallengeDailyCopy(this.data.ID))
                    {
                        this.ShowPurchaseTimesPromptBox();
                    }
                    else
                    {
                        int LevelId = (int) Data.LevelId;
                        uint DID = Data.ID;
                        EDailyCopyTaskType Type = EDailyCopyTaskType.KillBossGetSpecialCoin;
                        // Marks the copy and stores its coin totals in Global before
                        // StartGameByLevelId, so they are in place when the level starts.
                        Singleton<GameDataManager>.Instance.SetUnLockKillBossGetSpecialCoinCopyOver(DID);
                        Global.DailyCopyOfKillBossGetSpecialCoinDropQuality = (int) Data.TotalSpecialCoinsAmount;
                        Global.DailyCopyOfKillBossPerAtkGenarateCoin = (int) Data.PerAtkGenarateCoin;
                        this.StartGameByLevelId(LevelId, DID, Type);
                    }
                }
            }
        }

        private bool MeetUnlockCondition()
        {
            bool IsUnlock = false;
            KillBossGetSpecialCoinCopy Data = this.mLevelInfoDir[this.curEquipCopyIdx].Data;
            // The copy unlocks once the player's current level reaches its UnLockCondition.
            // Otherwise a prompt shows.
            IsUnlock = Singleton<GameDataManager>.Instance.Player.CurrentLevel >= Data.UnLockCondition;
            if (!IsUnlock)
            {
                Action OnConfirm = delegate
                {
                    Window<WndPromptBox>.Instance.Hide();
                };
                Action OnClose = delegate
                {
                    Window<WndPromptBox>.Instance.Hide();
                };
                // The message is formatted with the required level. The confirm action and both
                // close actions just hide the prompt.
                Window<WndPromptBox>.Instance.SettingPanel(string.Empty, string.Format(Localization.Get("1250014"), Data.UnLockCondition.ToString()), OnConfirm, OnClose, OnClose, Localization.Get("1250024"), Localization.Get("1250025"));
                Window<WndPromptBox>.Instance.Show();
            }
            return IsUnlock;
        }

        protected override void ReleaseAll()
        {
            // Resets the cursor and unsubscribes OnCenter before destroying each item, so later
            // centering events do not reach this window.
            this.curEquipCopyIdx = 0;
            this.center.onCenter = (UICenterOnChild.OnCenterCallback)Delegate.Remove(this.center.onCenter, new UICenterOnChild.OnCenterCallback(this.OnCenter));
            Dictionary<int, ItemDailyCopyLevelInfoOfKillBossGetSpecialCoin>.Enumerator enumerator = this.mLevelInfoDir.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Value.Destroy();
            }
        }

        public override void Update(float fTick)
        {
        }

        protected override bool OnShow()
        {
            Message msg = new Message("UI_ShowRole");
            Singleton<MsgManager>.Instance.SendMessage(msg);
            // Turns the next copy number into a zero-based index, so next 3 gives index 2. If that
            // item is already unlocked, the cursor steps back one but never below 0. Index 2
            // becomes 1, and index 0 stays 0.
            this.curEquipCopyIdx = (int) Singleton<GameDataManager>.Instance.NextDailyCopyOfKillBossGetSpecialCoinToBeChallenged - 1;
            if (this.mLevelInfoDir[this.curEquipCopyIdx].IsUnlock)
            {
                this.curEquipCopyIdx--;
                this.curEquipCopyIdx = Mathf.Max(this.curEquipCopyIdx, 0);
            }
            if (!this.mInit)
            {
                // Before the first centering callback, the grid's parent is positioned directly,
                // shifting 550 units per index. Index 2 gives x = -209.68 - 1100 = -1309.68.
                this.mGridCopyList.transform.parent.localPosition = new Vector3((-209.68f - (this.curEquipCopyIdx * 550)), 44f, 0f);
            }
            else
            {
                // After initialization, centering goes through UICenterOnChild, which calls
                // OnCenter.
                this.MoveToCueIdxItem();
            }
            this.EnableLeftRightBtn();
            this.RefreshData();
            return base.OnShow();
        }

        private void RefreshData()
        {
            foreach (KeyValuePair<int, ItemDailyCopyLevelInfoOfKillBossGetSpecialCoin> pair in this.mLevelInfoDir)
            {
                ItemDailyCopyLevelInfoOfKillBossGetSpecialCoin copy = pair.Value;
                copy.RefreshData();
            }
        }

        private void UpdateEquipModule()
        {
            // Only the title label is refreshed, using the copy's Title as a localization key.
            KillBossGetSpecialCoinCopy killBossGetSpecialCoinCopy = mLevelInfoDir[curEquipCopyIdx].Data;
            if (killBossGetSpecialCoinCopy == null)
            {
                return;
            }
            mLabelEquipModuleTitle.text = Localization.Get(killBossGetSpecialCoinCopy.Title);
        }

        public override void Hide()
        {
            // Sends the role-hide message that pairs with the role-show message in OnShow, and
            // resets the cursor to the first item before the base Hide.
            Message msg = new Message("UI_HideRole");
            Singleton<MsgManager>.Instance.SendMessage(msg);
            this.ResetPanel();
            base.Hide();
        }

        private void ResetPanel()
        {
            this.curEquipCopyIdx = 0;
        }
    }
}
