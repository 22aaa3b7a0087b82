/*
 * Builds a daily-copy window with one selectable entry per DiamondCopy record, and lets the player
 * start the chosen entry's level. InitPanel depends on the grids and the title template that
 * RegisterControl looks up. Each entry goes into one grid and gets its own copy of the hidden
 * title template in a second grid. Selecting an entry clears the previous selection, and when
 * there are more than three entries the grid is centred on it. The arrow buttons move a target
 * scrollbar value, and Update eases the bar toward it. The begin button runs its checks in order
 * before marking the copy and starting the level.
 */
using BeldeVia.Deploy;
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Data;

namespace BeldeVia
{
    public class WndDailyCopyOfDiamond : BaseDailyCopyDetail<WndDailyCopyOfDiamond>
    {

        UIGrid mGridDifficultyClassItemGroup;
        UIGrid mGridDifficultyClassItemPageTitleGroup;
        UISprite mDifficultyClassItemPageTitle;
        UISprite mSpriteLeftBtn;
        UISprite mSpriteRightBtn;
        UIScrollBar mScrollBarDiamonModule;
        /// <summary>
        /// Only used for centring when there are more than three entries.
        /// </summary>
        UICenterOnChild center;

        /// <summary>
        /// Filled in InitPanel in the order the data container enumerates its records; index 0 is
        /// the entry the guide button lookup uses.
        /// </summary>
        List<ItemDailyCopyOfDiamond> mDifficultyClassItemList = new List<ItemDailyCopyOfDiamond>();

        /// <summary>
        /// Target value for the scrollbar; Update clamps it to 0..1 and eases the bar toward it.
        /// </summary>
        float mScrollBarVal = 0;
        float mScrollBarStepScale = 0.2f;
        float mScrollBarSpd = 10;
        /// <summary>
        /// True while Update is still easing toward the target; it blocks further arrow clicks
        /// until the bar is within 0.01 of the target.
        /// </summary>
        bool mScrollBarIsClick;

        /// <summary>
        /// At most one entry is marked Selected at a time; OnFightItemSelected keeps that rule.
        /// </summary>
        ItemDailyCopyOfDiamond curSelectedDifficultyClassItem;

        public WndDailyCopyOfDiamond()
        {
            
        }

        public override string PrefabName
        {
            get { return "WndDailyCopyOfDiamond"; }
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
            switch (go.name)
            {
                case "Sprite_DiamonModule_ArrowRight"://钻克石第一关预告前往按钮
                    ClickDiamonModuleArrowButton();
                    break;
                case "Sprite_DiamonModule_ArrowLeft"://钻克石第一关预告返回按钮
                    ClickDiamonModuleArrowButton(true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A click is dropped while an earlier step is still animating. The target moves by one 0.2
        /// step and is not clamped here, so from 0.9 a right click gives 1.1, which Update then
        /// clamps to 1.
        /// </summary>
        void ClickDiamonModuleArrowButton(bool isleft = false)
        {
            if (mScrollBarIsClick)
            {
                return;
            }
            mScrollBarIsClick = true;
            mScrollBarVal += mScrollBarStepScale * (isleft ? -1 : 1);
        }

        protected override void RegisterControl()
        {
            mSpriteLeftBtn = Sprite("Sprite_DiamonModule_ArrowLeft");
            mSpriteRightBtn = Sprite("Sprite_DiamonModule_ArrowRight");
            mGridDifficultyClassItemGroup = Grid("Grid_DifficultyClassItemGroup");
            center = mGridDifficultyClassItemGroup.GetComponent<UICenterOnChild>();
            mGridDifficultyClassItemPageTitleGroup = Grid("Grid_DifficultyClassItemPageTitleGroup");
            mDifficultyClassItemPageTitle = Sprite("Sprite_DifficultyClassItemPageTitle");
            // The template stays hidden; InitPanel activates each copy it clones from it.
            mDifficultyClassItemPageTitle.gameObject.SetActive(false);

            mScrollBarDiamonModule = Helper.Find(mWndObject.transform, "ScrollBar_DiamondModule", false).GetComponent<UIScrollBar>();
            // The bar starts at the initial target of 0.
            mScrollBarDiamonModule.value = mScrollBarVal;
        }

        protected override void InitPanel()
        {
            var items = DataContainer<uint, BeldeVia.Deploy.DiamondCopy>.Instance.Items;
            foreach (var item in items)
            {
                DiamondCopy v = item.Value;
                // Each entry is parented under the entry grid.
                var mDifficultyClassItem = new ItemDailyCopyOfDiamond(v, this, mGridDifficultyClassItemGroup.gameObject, null);
                mDifficultyClassItem.OnSelectedThis += OnFightItemSelected;
                GameObject obj = NGUITools.AddChild(mGridDifficultyClassItemPageTitleGroup.gameObject, mDifficultyClassItemPageTitle.gameObject);
                obj.SetActive(true);
                mDifficultyClassItem.BindPageTitle(obj);
                mDifficultyClassItemList.Add(mDifficultyClassItem);
                // The first record becomes the selection. It is already in the list, so the count
                // is 1 and no centring happens on this call.
                if (curSelectedDifficultyClassItem == null)
                {
                    OnFightItemSelected(mDifficultyClassItem);
                }

                // With three or fewer records, each entry loses its UICenterOnClick component, so
                // clicking it does not recentre the grid.
                if (items.Count <= 3)
                {
                    UICenterOnClick Com = mDifficultyClassItem.WndObject.GetComponentInChildren<UICenterOnClick>();
                    UnityEngine.GameObject.Destroy(Com);
                }
            }
            // Both arrow buttons start hidden.
            mSpriteLeftBtn.gameObject.SetActive(false);
            mSpriteRightBtn.gameObject.SetActive(false);
        }
        /// <summary>
        /// Deselects the previous entry and selects the new one. Centring only happens once the
        /// list holds more than three entries, which matches the records whose click-centring was
        /// kept.
        /// </summary>
        void OnFightItemSelected(ItemDailyCopyOfDiamond selectitem)
        {
            if (curSelectedDifficultyClassItem != null)
            {
                curSelectedDifficultyClassItem.Selected = false;
            }
            curSelectedDifficultyClassItem = selectitem;
            curSelectedDifficultyClassItem.Selected = true;

            if (mDifficultyClassItemList.Count > 3)
            {
                center.CenterOn(curSelectedDifficultyClassItem.WndObject.transform);
            }
        }

        protected override void OnWeaponTypeButtonClick(WeaponType type, bool weaponChangeSuccess)
        {
        }

        /// <summary>
        /// Each check returns early and shows its own prompt, so later checks and the challenge
        /// call only run if the earlier ones pass.
        /// </summary>
        protected override void OnBeginButtonClick()
        {
            if (!MeetUnlockCondition())
            {
                return;
            }

            if (!WeaponHaveBeenSelected())
            {
                return;
            }

            // The record's consuming type is converted through int into
            // EDailyCopyStartConsumingType.
            if (!CheckHaveEnoughConsumerGoods((EDailyCopyStartConsumingType)(int)curSelectedDifficultyClassItem.Data.StartConsumingType, curSelectedDifficultyClassItem.Data.StartConsumingQuantity))
            {
                return;
            }

            //这句一定放在最后一行 因为之前的检测都不成功
            if (!Singleton<GameDataManager>.Instance.ChallengeDailyCopy(data.ID))
            {
                ShowPurchaseTimesPromptBox();
                return;
            }

            //首先跳转到游戏主界面找到对应的 LevelId 与副本类型，进入游戏
            int levelIdOfCurrentDailyCopy = (int)curSelectedDifficultyClassItem.Data.LevelId;
            uint diamondCopyId = curSelectedDifficultyClassItem.Data.ID;
            EDailyCopyTaskType dailyCopyTaskType = EDailyCopyTaskType.ZDBN;
            // Global keeps the per-kill diamond quantity of the selected entry, so it is available
            // after the level starts.
            Global.DailyCopyOfDiamondDropQuality = curSelectedDifficultyClassItem.Data.KillAMonsterGetDiamondQuantity;

            //保证在前往关卡之前 已经取消有战斗限制提示的限制
            Singleton<GameDataManager>.Instance.SetUnLockDiamondCopyOver(diamondCopyId);

            StartGameByLevelId(levelIdOfCurrentDailyCopy, diamondCopyId, dailyCopyTaskType);
        }

        /// <summary>
        /// Compares the player's current level with the entry's UnLockCondition. For example, level
        /// 9 against 10 gives false, and a prompt box is shown with 10 formatted into its text.
        /// Both buttons and the third callback only hide the box.
        /// </summary>
        bool MeetUnlockCondition()
        {
            bool isUnlock = false;
            isUnlock = Singleton<GameDataManager>.Instance.Player.CurrentLevel >= curSelectedDifficultyClassItem.Data.UnLockCondition;
            if (!isUnlock)
            {
                Action confrimClickFunCallBack = new Action(delegate
                {
                    Window<WndPromptBox>.Instance.Hide();
                });
                Action cancelClickFunCallBack = new Action(delegate
                {
                    Window<WndPromptBox>.Instance.Hide();
                });
                Window<WndPromptBox>.Instance.SettingPanel(string.Empty, string.Format(Localization.Get("1250014"), curSelectedDifficultyClassItem.Data.UnLockCondition), confrimClickFunCallBack,
                    cancelClickFunCallBack, cancelClickFunCallBack, Localization.Get("1250024"), Localization.Get("1250025"));
                Window<WndPromptBox>.Instance.Show();
            }
            return isUnlock;
        }

        protected override void ReleaseAll()
        {
            foreach (var item in mDifficultyClassItemList)
            {
                item.Destroy();
            }
        }

        /// <summary>
        /// While animating, the bar moves a fraction Time.deltaTime × 10 of the remaining gap each
        /// frame, about one sixth at 60 frames per second, and stops once the gap is under 0.01.
        /// Otherwise the target follows the bar, so a drag by the player becomes the start point
        /// for the next arrow step.
        /// </summary>
        public override void Update(float fTick)
        {
            if (mScrollBarDiamonModule)
            {
                if (mScrollBarIsClick)
                {
                    mScrollBarVal = Mathf.Clamp01(mScrollBarVal);
                    mScrollBarDiamonModule.value = Mathf.Lerp(mScrollBarDiamonModule.value, mScrollBarVal, Time.deltaTime * mScrollBarSpd);
                    if (Mathf.Abs(mScrollBarDiamonModule.value - mScrollBarVal) < 0.01f)
                    {
                        mScrollBarIsClick = false;
                    }
                }
                else
                {
                    mScrollBarVal = mScrollBarDiamonModule.value;
                }
            }
        }

        /// <summary>
        /// Sends UI_ShowRole and refreshes every entry each time the window is shown.
        /// </summary>
        protected override bool OnShow()
        {
            Message msg = new Message("UI_ShowRole");
            Singleton<MsgManager>.Instance.SendMessage(msg);

            RefreshData();
            return base.OnShow();
        }

        protected override bool OnHide()
        {
            Message msg = new Message("UI_HideRole");
            Singleton<MsgManager>.Instance.SendMessage(msg);
            
            return base.OnHide();
        }

        void RefreshData()
        {
            foreach (var item in mDifficultyClassItemList)
            {
                item.RefreshData();
            }
        }

        /// <summary>
        /// 获取新手引导用的第一个难度选项按钮
        /// </summary>
        public UIButton GetNewbieCourseUIButton()
        {
            // Returns null when there are no entries or the first slot is null.
            if (mDifficultyClassItemList.Count > 0 && mDifficultyClassItemList[0] != null)
            {
                return mDifficultyClassItemList[0].UButton("Button_ToSelectThis");
            }

            return null;
        }

        /// <summary>
        /// 钻克石开始按钮
        /// </summary>
        public UIButton GetNewbieCourseUIButton_Begin()
        {
            // Looks the button up through the window's shared instance rather than through this
            // object.
            return Window<WndDailyCopyOfDiamond>.Instance.UButton("Button_Begin");
        }
    }
}
