/*
 * Lists kill-monster coin copies as selectable difficulty items, each paired with a page-title
 * sprite cloned from a hidden template. Only one item is selected at a time, and the first item
 * built starts selected. Selecting an item centers the grid on it only when there are more than
 * three items. Arrow clicks move a target scroll value in steps of 0.2, and Update eases the
 * scroll bar toward that target; when no step is running, the target follows manual scrolling.
 * Beginning a run checks level, weapon, consumables and daily attempts, then sets the global drop
 * quantity and starts the selected level.
 */
namespace BeldeVia
{
    using BeldeVia.Data;
    using BeldeVia.Deploy;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class WndDailyCopyOfKillMonsterGetSpecialCoin : BaseDailyCopyDetail<WndDailyCopyOfKillMonsterGetSpecialCoin>
    {
        private UIGrid mGridDifficultyClassItemGroup;
        private UIGrid mGridDifficultyClassItemPageTitleGroup;
        private UISprite mDifficultyClassItemPageTitle;
        private UISprite mSpriteLeftBtn;
        private UISprite mSpriteRightBtn;
        private UIScrollBar mScrollBarDiamonModule;
        private UICenterOnChild center;
        /// <summary>
        /// Target scroll-bar value. It is clamped to the range 0 to 1 in Update.
        /// </summary>
        private float mScrollBarVal;
        private float mScrollBarStepScale = 0.2f;
        private float mScrollBarSpd = 10f;
        /// <summary>
        /// True while an arrow step is easing toward mScrollBarVal. Further arrow clicks are
        /// ignored until the step finishes.
        /// </summary>
        private bool mScrollBarIsClick;
        private List<ItemDailyCopyOfKillMonsterGetSpecialCoin> mDifficultyClassItemList = new List<ItemDailyCopyOfKillMonsterGetSpecialCoin>();
        private ItemDailyCopyOfKillMonsterGetSpecialCoin curSelectedDifficultyClassItem;

        public override string PrefabName
        {
            get
            {
                return "WndDailyCopyOfKillMonsterGetSpecialCoin";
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
                case "Sprite_DiamonModule_ArrowRight":
                    this.ClickDiamonModuleArrowButton(false);
                    break;
                case "Sprite_DiamonModule_ArrowLeft":
                    this.ClickDiamonModuleArrowButton(true);
                    break;
                case "Button_GotoStore":
                    this.GoToStoreClick();
                    break;
            }
        }

        private void GoToStoreClick()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
            Window<WndDiamondGoldStore>.Instance.SetShowType(EStoreGoodsType.Special);
        }

        private void ClickDiamonModuleArrowButton(bool isleft = false)
        {
            if (this.mScrollBarIsClick)
            {
                return;
            }
            this.mScrollBarIsClick = true;
            // Moves the target one step. From 0.4, a right click gives 0.6. From 1.0, a right
            // click gives 1.2, which Update clamps back to 1.
            this.mScrollBarVal += this.mScrollBarStepScale * (isleft ? -1 : 1);
        }

        protected override void RegisterControl()
        {
            this.mSpriteLeftBtn = this.Sprite("Sprite_DiamonModule_ArrowLeft");
            this.mSpriteRightBtn = this.Sprite("Sprite_DiamonModule_ArrowRight");
            this.mGridDifficultyClassItemGroup = this.Grid("Grid_DifficultyClassItemGroup");
            this.center = this.mGridDifficultyClassItemGroup.GetComponent<UICenterOnChild>();
            this.mGridDifficultyClassItemPageTitleGroup = this.Grid("Grid_DifficultyClassItemPageTitleGroup");
            this.mDifficultyClassItemPageTitle = this.Sprite("Sprite_DifficultyClassItemPageTitle");
            // The template stays hidden. InitPanel clones it once per item and activates each
            // clone.
            this.mDifficultyClassItemPageTitle.gameObject.SetActive(false);
            this.mScrollBarDiamonModule = Helper.Find(this.mWndObject.transform, "ScrollBar_DiamondModule", false).GetComponent<UIScrollBar>();
            // Starts the scroll bar at the current target, so Update has nothing to ease toward at
            // first.
            this.mScrollBarDiamonModule.value = this.mScrollBarVal;
        }

        protected override void InitPanel()
        {
            Dictionary<uint, KillMonsterGetSpecialCoinCopy> killMonsterGetSpecialCoinCopy = DataContainer<uint, KillMonsterGetSpecialCoinCopy>.Instance.Items;
            using (Dictionary<uint, KillMonsterGetSpecialCoinCopy>.Enumerator enumerator = killMonsterGetSpecialCoinCopy.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KillMonsterGetSpecialCoinCopy data = enumerator.Current.Value;
                    ItemDailyCopyOfKillMonsterGetSpecialCoin selectitem = new ItemDailyCopyOfKillMonsterGetSpecialCoin(data, this, this.mGridDifficultyClassItemGroup.gameObject, null);
                    // Routes the item's own selection event to OnFightItemSelected.
                    selectitem.OnSelectedThis = (ItemDailyCopyOfKillMonsterGetSpecialCoin.OnSelectedThisEvent) Delegate.Combine(selectitem.OnSelectedThis, new ItemDailyCopyOfKillMonsterGetSpecialCoin.OnSelectedThisEvent(this.OnFightItemSelected));
                    GameObject copy = NGUITools.AddChild(this.mGridDifficultyClassItemPageTitleGroup.gameObject, this.mDifficultyClassItemPageTitle.gameObject);
                    copy.SetActive(true);
                    selectitem.BindPageTitle(copy);
                    this.mDifficultyClassItemList.Add(selectitem);
                    // Selects the first item built. The list then holds one item, so
                    // OnFightItemSelected does not center anything during the build.
                    if (this.curSelectedDifficultyClassItem == null)
                    {
                        this.OnFightItemSelected(selectitem);
                    }
                    // With three or fewer records, each item's UICenterOnClick is destroyed so
                    // clicks do not center it. This matches OnFightItemSelected, which centers
                    // only above three items.
                    if (killMonsterGetSpecialCoinCopy.Count <= 3)
                    {
                        UICenterOnClick click = selectitem.WndObject.GetComponentInChildren<UICenterOnClick>();
                        UnityEngine.Object.Destroy(click);
                    }
                }
            }
            // Both arrow sprites are hidden once the list is built.
            this.mSpriteLeftBtn.gameObject.SetActive(false);
            this.mSpriteRightBtn.gameObject.SetActive(false);
        }

        private void OnFightItemSelected(ItemDailyCopyOfKillMonsterGetSpecialCoin selectitem)
        {
            // Deselects the previous item so only one item stays selected.
            if (this.curSelectedDifficultyClassItem != null)
            {
                this.curSelectedDifficultyClassItem.Selected = false;
            }
            this.curSelectedDifficultyClassItem = selectitem;
            this.curSelectedDifficultyClassItem.Selected = true;
            if (this.mDifficultyClassItemList.Count > 3)
            {
                this.center.CenterOn(this.curSelectedDifficultyClassItem.WndObject.transform);
            }
        }

        protected override void OnWeaponTypeButtonClick(WeaponType type, bool weaponChangeSuccess)
        {
        }

        protected override void OnBeginButtonClick()
        {
            // Checks run in short-circuit order. A level failure shows its own prompt and skips
            // the rest. The cost type and quantity come from the selected item's data.
            if (this.MeetUnlockCondition() && 
                this.WeaponHaveBeenSelected() && 
                this.CheckHaveEnoughConsumerGoods((EDailyCopyStartConsumingType) (int) this.curSelectedDifficultyClassItem.Data.StartConsumingType, this.curSelectedDifficultyClassItem.Data.StartConsumingQuantity))
            {
                // Daily attempts are charged against the base class's this.data.ID. A failure
                // shows the purchase-times prompt.
                if (!Singleton<GameDataManager>.Instance.ChallengeDailyCopy(this.data.ID))
                {
                    this.ShowPurchaseTimesPromptBox();
                }
                else
                {
                    int LevelId = (int) this.curSelectedDifficultyClassItem.Data.LevelId;
                    uint DID = this.curSelectedDifficultyClassItem.Data.ID;
                    EDailyCopyTaskType Type = EDailyCopyTaskType.KillMonsterGetSpecialCoin;
                    // The per-kill drop quantity is stored globally, and the copy is marked before
                    // the level starts, so both are in place when it begins.
                    Global.DailyCopyOfKillMonsterGetSpecialCoinDropQuality = this.curSelectedDifficultyClassItem.Data.KillAMonsterGetSpecialCoinQuantity;
                    Singleton<GameDataManager>.Instance.SetUnLockKillMonsterGetSpecialCoinCopyOver(DID);
                    this.StartGameByLevelId(LevelId, DID, Type);
                }
            }
        }

        private bool MeetUnlockCondition()
        {
            bool IsUnlock = false;
            // Unlocks once the player's current level reaches the selected item's UnLockCondition.
            // Otherwise a prompt with that level is shown, and every button on it just hides it.
            IsUnlock = Singleton<GameDataManager>.Instance.Player.CurrentLevel >= this.curSelectedDifficultyClassItem.Data.UnLockCondition;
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
                Window<WndPromptBox>.Instance.SettingPanel(string.Empty, string.Format(Localization.Get("1250014"), this.curSelectedDifficultyClassItem.Data.UnLockCondition), OnConfirm, OnClose, OnClose, Localization.Get("1250024"), Localization.Get("1250025"));
                Window<WndPromptBox>.Instance.Show();
            }
            return IsUnlock;
        }

        protected override void ReleaseAll()
        {
            // Destroys every item built by InitPanel.
            using (List<ItemDailyCopyOfKillMonsterGetSpecialCoin>.Enumerator enumerator = this.mDifficultyClassItemList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Destroy();
                }
            }
        }

        public override void Update(float fTick)
        {
            // Unity's boolean conversion skips the update when the scroll bar is missing or
            // destroyed.
            if (this.mScrollBarDiamonModule)
            {
                if (this.mScrollBarIsClick)
                {
                    this.mScrollBarVal = Mathf.Clamp01(this.mScrollBarVal);
                    // Eases toward the target by a share of the remaining gap. At 60 frames per
                    // second, deltaTime * 10 is about 0.167 per frame.
                    this.mScrollBarDiamonModule.value = Mathf.Lerp(this.mScrollBarDiamonModule.value, this.mScrollBarVal, Time.deltaTime * this.mScrollBarSpd);
                    // Within 0.01 of the target, the step counts as finished and arrow clicks are
                    // accepted again.
                    if (Mathf.Abs(this.mScrollBarDiamonModule.value - this.mScrollBarVal) < 0.01f)
                    {
                        this.mScrollBarIsClick = false;
                    }
                }
                else
                {
                    // While no step is running, the target tracks manual dragging, so the next
                    // arrow step starts from the current position.
                    this.mScrollBarVal = this.mScrollBarDiamonModule.value;
                }
            }
        }

        protected override bool OnShow()
        {
            // Sends the role-show message and refreshes every item before the base OnShow. OnHide
            // sends the matching role-hide message.
            Message msg = new Message("UI_ShowRole");
            Singleton<MsgManager>.Instance.SendMessage(msg);
            this.RefreshData();
            return base.OnShow();
        }

        protected override bool OnHide()
        {
            Message msg = new Message("UI_HideRole");
            Singleton<MsgManager>.Instance.SendMessage(msg);
            return base.OnHide();
        }

        private void RefreshData()
        {
            foreach (ItemDailyCopyOfKillMonsterGetSpecialCoin single in this.mDifficultyClassItemList)
            {
                single.RefreshData();
            }
        }
    }
}
