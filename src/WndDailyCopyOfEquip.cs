/*
 * Drives the equipment daily-copy window: a horizontally centered list of copy entries, four
 * role/weapon-type slots, and a begin button that gates entry to a level. InitPanel builds one
 * item per EquipCopy config entry, keyed 0..n-1, and curEquipCopyIdx is the shared key into that
 * dictionary used by the arrows, the centering callback, the reward header and the begin checks.
 * Slot state comes from CheckLock (level or a saved PlayerPrefs flag) and the GameDataManager role
 * fields, and selecting a slot broadcasts a UI_ChangeRole message. The UI_ShowRole and UI_HideRole
 * messages are sent from OnShow and Hide, and every hide resets the index to 0.
 */
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class WndDailyCopyOfEquip : BaseDailyCopyDetail<WndDailyCopyOfEquip>
    {
        /// <summary>
        /// False until the first onCenter callback. That first call only refreshes the header, and
        /// OnShow uses the flag to place the grid directly instead of animating to the item.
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
        /// Key into mLevelInfoDir for the copy now in focus. It is set by the arrows, by OnCenter
        /// and by OnShow, and reset to 0 by ResetPanel and ReleaseAll.
        /// </summary>
        private int curEquipCopyIdx;
        /// <summary>
        /// Keys are the 0-based enumeration order of the EquipCopy config, not copy IDs, so key 0
        /// is whatever entry the container enumerates first.
        /// </summary>
        private Dictionary<int, ItemDailyCopyLevelInfoOfEquip> mLevelInfoDir = new Dictionary<int, ItemDailyCopyLevelInfoOfEquip>();
        /// <summary>
        /// Filled with an empty name, so a count of 50 renders as " x50".
        /// </summary>
        private string mFormatFirstPassRewardItem = "{0} x{1}";
        private UIButton mButton_begin;
        private string mBlockSelectIcon = "ui_bp_tabbtn_selected";
        private string mBlockUnSelectIcon = "ui_bp_tabbtn_bg";
        /// <summary>
        /// One tip label per slot index 0..3, fetched in OnOpen and toggled by OnClickRoleSprite
        /// when a selected slot has no role assigned.
        /// </summary>
        private UILabel[] mLabelWeaponTypeTip = new UILabel[4];
        public override string PrefabName
        {
            get
            {
                return "WndDailyCopyOfEquip";
            }
        }
        protected override bool OnOpen()
        {
            base.OnOpen();
            mButton_begin = UButton("Button_Begin");
            // Prepares all four slots: each selected sprite is made active and each parent sprite
            // is blanked. InitRoleInfo later paints the icons.
            for (int i = 0; i < 4; i++)
            {
                mSpritesWeaponTypeSelected[i].gameObject.SetActive(true);
                mSpritesWeaponTypeParent[i].spriteName = string.Empty;
                mLabelWeaponTypeTip[i] = Label("Label_WeaponType_Tip_" + i);
            }
            return true;
        }
        //---------------------初始化按钮状态和选中信息-----------------
        public override void InitRoleInfo()
        {
            // The four calls run in this order, and each unlocked type deselects the previous one
            // and selects itself. CheckLock always reports EWT_Speed as unlocked, so CurRoleIndex
            // always ends on EWT_Speed. The earlier selections still send their UI_ChangeRole
            // messages along the way.
            InitButtonState((int)WeaponType.EWT_Scope);
            InitButtonState((int)WeaponType.EWT_Snipe);
            InitButtonState((int)WeaponType.EWT_Near);
            InitButtonState((int)WeaponType.EWT_Speed);
            //初始化角色锁定状态
            mSpritesWeaponTypeLock[1].gameObject.SetActive(!CheckLock(1));
            // Lock overlays exist only for indices 1..3. Slot 0 gets no lock here.
            mSpritesWeaponTypeLock[2].gameObject.SetActive(!CheckLock(2));
            mSpritesWeaponTypeLock[3].gameObject.SetActive(!CheckLock(3));
            //开始按钮初始化是否可以点击状态
            mButton_begin.enabled = CheckRoleNum() == 0 ? false : true;
            // The collider is switched off as well as the UIButton component, so that with zero
            // assigned roles the button also stops receiving clicks.
            mButton_begin.gameObject.GetComponent<BoxCollider>().enabled = CheckRoleNum() == 0 ? false : true;
        }
        //检查角色解锁数量
        private int CheckRoleNum()
        {
            // Counts how many of the four LSXD attack role slots are non-null, giving a value from
            // 0 to 4. Only the zero case is used, by InitRoleInfo.
            int roleNum = 0;
            if (GameDataManager.Instance.LSXDAttackSpeedRole != null) roleNum++;
            if (GameDataManager.Instance.LSXDAttackScopeRole != null) roleNum++;
            if (GameDataManager.Instance.LSXDAttackSnipeRole != null) roleNum++;
            if (GameDataManager.Instance.LSXDAttackNearRole != null) roleNum++;
            return roleNum;
        }
        //检查角色是否解锁
        private bool CheckLock(int type)
        {
            // A type is unlocked once the player's level reaches the TargetType field of its
            // EquipmentCopyUnlock entry, or once its PlayerPrefs flag equals 1. For example, level
            // 20 against a TargetType of 25 stays locked unless the flag is set. Values outside
            // the four cases fall through to false.
            switch ((WeaponType)type)
            {
                case WeaponType.EWT_Speed: return true;
                case WeaponType.EWT_Scope:
                    // The PlayerPrefs flag is written by UnlockSuccess after a diamond purchase,
                    // so a bought unlock survives when the level is still too low.
                    if (GameDataManager.Instance.Player.CurrentLevel >= GameDataManager.Instance.Player.EquipmentCopyUnlock[type].TargetType || PlayerPrefs.GetInt("LSXDRole_Lock_1", 0) == 1)
                    {
                        // 已解锁
                        return true;
                    }
                    // 未解锁
                    // 未解锁时不会触发OnClickRoleSprite
                    break;
                case WeaponType.EWT_Snipe:
                    if (GameDataManager.Instance.Player.CurrentLevel >= GameDataManager.Instance.Player.EquipmentCopyUnlock[type].TargetType || PlayerPrefs.GetInt("LSXDRole_Lock_2", 0) == 1)
                    {
                        // 已解锁
                        return true;
                    }
                    // 未解锁
                    // 未解锁时不会触发OnClickRoleSprite
                    break;
                case WeaponType.EWT_Near:
                    if (GameDataManager.Instance.Player.CurrentLevel >= GameDataManager.Instance.Player.EquipmentCopyUnlock[type].TargetType || PlayerPrefs.GetInt("LSXDRole_Lock_3", 0) == 1)
                    {
                        // 已解锁
                        return true;
                    }
                    // 未解锁
                    // 未解锁时不会触发OnClickRoleSprite
                    break;
            }
            return false;
        }
        protected override bool OnClose()
        {
            return base.OnClose();
        }
        protected override void OnClicked(GameObject go)
        {
            // Dispatches on the clicked GameObject's name, so renaming a prefab child silently
            // disconnects its handler.
            string name = go.name;
            switch (name)
            {
                case "Sprite_EquipModule_ArrowLeft":
                    ArrowButtonClick();
                    break;
                case "Sprite_EquipModule_ArrowRight":
                    ArrowButtonClick(false);
                    break;
                case "Sprite_WeaponType_0":
                    ClickWeaponTypeButton(0);
                    break;
                case "Sprite_WeaponType_1":
                    ClickWeaponTypeButton(1);
                    break;
                case "Sprite_WeaponType_2":
                    ClickWeaponTypeButton(2);
                    break;
                case "Sprite_WeaponType_3":
                    ClickWeaponTypeButton(3);
                    break;
                case "Button_Begin":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                    OnBeginButtonClick();
                    break;
                case "Button_SetAttackRole":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                    OnSetAttackRoleButtonClick();
                    break;
                case "Button_Close":
                    OnReturnButtonClick();
                    break;
            }
        }
        
        //解锁角色按钮
        private void ClickWeaponTypeButton(int weapontype)
        {
            // 解锁角色
            if (!CheckLock(weapontype))
            {
                // A click on a locked slot resets its sprite to the unselected icon and only
                // offers the purchase. The selection does not move.
                mSpritesWeaponTypeSelected[weapontype].spriteName = mBlockUnSelectIcon;
                // The purchase prompt is shown only when the prompt-box window already exists.
                // Otherwise the click does nothing beyond the sprite reset.
                if (Window<WndPromptBox>.Exist)
                {
                    System.Action OkDel = () =>
                    {
                        Window<WndPromptBox>.Instance.Hide();
                        // Spends the Value of the unlock entry. Only the success callback unlocks
                        // the slot, and the failure callback does nothing.
                        GameDataManager.Instance.CostDiamond(GameDataManager.Instance.Player.EquipmentCopyUnlock[weapontype].Value, () =>
                        {
                            //解锁成功
                            UnlockSuccess(weapontype);
                        }, () =>
                        {
                        }, null, null);
                    };
                    System.Action NOkDel = () =>
                    {
                        Window<WndPromptBox>.Instance.Hide();
                    };
                    // The message is formatted with the required level (TargetType) first and the
                    // diamond cost (Value) second.
                    Window<WndPromptBox>.Instance.SettingPanel(string.Empty, string.Format(Localization.Get("14900017"), GameDataManager.Instance.Player.EquipmentCopyUnlock[weapontype].TargetType, GameDataManager.Instance.Player.EquipmentCopyUnlock[weapontype].Value), OkDel, NOkDel, NOkDel, Localization.Get("1250024"), Localization.Get("1250025"));
                    Window<WndPromptBox>.Instance.Show();
                }
            }
            else
            {
                // Clicking the already-selected slot is ignored, so no duplicate UI_ChangeRole
                // message is sent.
                if (CurRoleIndex == weapontype)
                    return;
                // The old slot is redrawn as unselected before CurRoleIndex moves, because
                // OnClickRoleSprite reads the sprite index it is given.
                OnClickRoleSprite(CurRoleIndex, false);
                CurRoleIndex = weapontype;
                OnClickRoleSprite(CurRoleIndex, true);
            }
        }
        //初始化打开界面各角色按钮状态，如果已选中赋角色值
        private void InitButtonState(int weapontype)
        {
            // Same select logic as a click, but a locked slot gets no purchase prompt. If the type
            // already equals CurRoleIndex, nothing is redrawn.
            if (!CheckLock(weapontype))
            {
                mSpritesWeaponTypeSelected[weapontype].spriteName = mBlockUnSelectIcon;
            }
            else
            {
                if (CurRoleIndex == weapontype)
                    return;
                OnClickRoleSprite(CurRoleIndex, false);
                CurRoleIndex = weapontype;
                OnClickRoleSprite(CurRoleIndex, true);
            }
        }
        /// <summary>
        /// Index of the selected slot. It starts at 0 and is overwritten during InitRoleInfo.
        /// </summary>
        private int CurRoleIndex = 0;
        //角色解锁成功后
        private void UnlockSuccess(int weapontype)
        {
            //设置角色解锁状态，并保存
            PlayerPrefs.SetInt("LSXDRole_Lock_" + weapontype, 1);
            mSpritesWeaponTypeLock[weapontype].gameObject.SetActive(!CheckLock(weapontype));
        }
        //点击时的操作(更换武器和显示一个角色)
        private void OnClickRoleSprite(int index, bool Selected)
        {
            // All four cases follow one pattern. When selected: with no role, show the tip and the
            // generic selected icon; otherwise hide the tip, use the role's "_2" icon and show the
            // role and weapon. When deselected: use the generic unselected icon or the role's "_1"
            // icon. The tip label is not hidden on deselect.
            switch ((WeaponType)index)
            {
                case WeaponType.EWT_Speed:
                    if (Selected)
                    {
                        //点中缺少角色就显示添加提示
                        if (GameDataManager.Instance.LSXDAttackSpeedRole == null)
                        {
                            mLabelWeaponTypeTip[index].gameObject.SetActive(true);
                            mSpritesWeaponTypeSelected[index].spriteName = mBlockSelectIcon;
                        }
                        else
                        {
                            mLabelWeaponTypeTip[index].gameObject.SetActive(false);
                            mSpritesWeaponTypeSelected[index].spriteName = "ui_weapon_role_rb_" + GameDataManager.Instance.LSXDAttackSpeedRole.ResID + "_2";
                        }
                        // Called even when the role is null, because ChangeShowPlayer itself
                        // ignores a null role or weapon.
                        ChangeShowPlayer(GameDataManager.Instance.LSXDAttackSpeedRole, GameDataManager.Instance.CurSpeedWeapon);
                    }
                    else
                    {
                        mSpritesWeaponTypeSelected[index].spriteName = GameDataManager.Instance.LSXDAttackSpeedRole == null ? mBlockUnSelectIcon : "ui_weapon_role_rb_" + GameDataManager.Instance.LSXDAttackSpeedRole.ResID + "_1";
                    }
                    break;
                case WeaponType.EWT_Scope:
                    if (Selected)
                    {
                        //点中缺少角色就显示添加提示
                        if (GameDataManager.Instance.LSXDAttackScopeRole == null)
                        {
                            mLabelWeaponTypeTip[index].gameObject.SetActive(true);
                            mSpritesWeaponTypeSelected[index].spriteName = mBlockSelectIcon;
                        }
                        else
                        {
                            mLabelWeaponTypeTip[index].gameObject.SetActive(false);
                            mSpritesWeaponTypeSelected[index].spriteName = "ui_weapon_role_rb_" + GameDataManager.Instance.LSXDAttackScopeRole.ResID + "_2";
                        }
                        ChangeShowPlayer(GameDataManager.Instance.LSXDAttackScopeRole, GameDataManager.Instance.CurScopeWeapon);
                    }
                    else
                    {
                        mSpritesWeaponTypeSelected[index].spriteName = GameDataManager.Instance.LSXDAttackScopeRole == null ? mBlockUnSelectIcon : "ui_weapon_role_rb_" + GameDataManager.Instance.LSXDAttackScopeRole.ResID + "_1";
                    }
                    break;
                case WeaponType.EWT_Snipe:
                    if (Selected)
                    {
                        //点中缺少角色就显示添加提示
                        if (GameDataManager.Instance.LSXDAttackSnipeRole == null)
                        {
                            mLabelWeaponTypeTip[index].gameObject.SetActive(true);
                            mSpritesWeaponTypeSelected[index].spriteName = mBlockSelectIcon;
                        }
                        else
                        {
                            mLabelWeaponTypeTip[index].gameObject.SetActive(false);
                            mSpritesWeaponTypeSelected[index].spriteName = "ui_weapon_role_rb_" + GameDataManager.Instance.LSXDAttackSnipeRole.ResID + "_2";
                        }
                        ChangeShowPlayer(GameDataManager.Instance.LSXDAttackSnipeRole, GameDataManager.Instance.CurSnipeWeapon);
                    }
                    else
                    {
                        mSpritesWeaponTypeSelected[index].spriteName = GameDataManager.Instance.LSXDAttackSnipeRole == null ? mBlockUnSelectIcon : "ui_weapon_role_rb_" + GameDataManager.Instance.LSXDAttackSnipeRole.ResID + "_1";
                    }
                    break;
                case WeaponType.EWT_Near:
                    if (Selected)
                    {
                        if (GameDataManager.Instance.LSXDAttackNearRole == null)
                        {
                            mLabelWeaponTypeTip[index].gameObject.SetActive(true);
                            mSpritesWeaponTypeSelected[index].spriteName = mBlockSelectIcon;
                        }
                        else
                        {
                            mLabelWeaponTypeTip[index].gameObject.SetActive(false);
                            mSpritesWeaponTypeSelected[index].spriteName = "ui_weapon_role_rb_" + GameDataManager.Instance.LSXDAttackNearRole.ResID + "_2";
                        }
                        ChangeShowPlayer(GameDataManager.Instance.LSXDAttackNearRole, GameDataManager.Instance.CurNearWeapon);
                    }
                    else
                    {
                        mSpritesWeaponTypeSelected[index].spriteName = GameDataManager.Instance.LSXDAttackNearRole == null ? mBlockUnSelectIcon : "ui_weapon_role_rb_" + GameDataManager.Instance.LSXDAttackNearRole.ResID + "_1";
                    }
                    break;
            }

        }
        //换角色和武器
        private void ChangeShowPlayer(RoleDataEntity role, WeaponDataEntity weapon)
        {
            // Nothing is sent unless both a role and its current weapon exist, so an empty slot
            // leaves the previously shown model in place.
            if (role == null || weapon == null) return;
            Message cmp = new Message("UI_ChangeRole");
            cmp.AddArg("ID", role.ResID);
            cmp.AddArg("WeaponID", weapon.ResID);
            MsgManager.Instance.SendMessage(cmp);
        }
        
        private void ArrowButtonClick(bool isLeft = true)
        {
            // Steps one item and clamps to the last key. For example, with 5 copies at index 4, a
            // right click gives 5, which clamps back to 4.
            curEquipCopyIdx += isLeft ? -1 : 1;
            curEquipCopyIdx = Mathf.Clamp(curEquipCopyIdx, 0, mLevelInfoDir.Values.Count - 1);
            // Only starts the centering. OnCenter later overwrites curEquipCopyIdx with the
            // centered item's own index and refreshes the header and arrows.
            MoveToCueIdxItem();
        }
        private void MoveToCueIdxItem()
        {
            if (center == null)
            {
                return;
            }
            // The dictionary key must exist, so callers must keep curEquipCopyIdx within
            // 0..Count-1.
            center.CenterOn(mLevelInfoDir[curEquipCopyIdx].WndObject.transform);
        }
        protected override void RegisterControl()
        {
            mLabelEquipModuleDesc = Label("Label_EquipModuleDesc");
            mLabelEquipModuleTitle = Label("Label_EquipModuleTitle");
            mGridCopyList = Grid("Grid_CopyList");
            center = mGridCopyList.GetComponent<UICenterOnChild>();
            // Subscribed once here and removed in ReleaseAll. Registering again without a release
            // would call OnCenter twice per centering.
            center.onCenter += OnCenter;
            Label("Label_CopyDesc").gameObject.SetActive(false);
            mSpriteArrowLeft = Sprite("Sprite_EquipModule_ArrowLeft");
            mSpriteArrowRight = Sprite("Sprite_EquipModule_ArrowRight");
            mSpriteDiamond = Sprite("Sprite_EquipModule_Diamond");
        }
        //居中回调
        private void OnCenter(GameObject centeredObject)
        {
            // The first centering after setup only marks the window initialised and shows the
            // header for the current index. The arrow visibility is left to OnShow.
            if (!mInit)
            {
                mInit = true;
                UpdateEquipModule();
                return;
            }
            ItemDailyCopyLevelInfoOfEquip target = null;
            // Linear search for the entry whose WndObject is the centered child. A child not in
            // the dictionary is ignored and leaves the index unchanged.
            foreach (var kv in mLevelInfoDir)
            {
                if (kv.Value.WndObject.Equals(centeredObject))
                {
                    target = kv.Value;
                    break;
                }
            }
            if (target == null)
            {
                return;
            }
            curEquipCopyIdx = target.Idx;
            UpdateEquipModule();
            EnableLeftRightBtn();
        }
        
        private void EnableLeftRightBtn()
        {
            // The left arrow is hidden at index 0 and the right arrow at the last key. A single
            // copy hides both.
            mSpriteArrowLeft.gameObject.SetActive(curEquipCopyIdx > 0);
            mSpriteArrowRight.gameObject.SetActive(curEquipCopyIdx < mLevelInfoDir.Count - 1);
        }
        protected override void InitPanel()
        {
            // Replaces the dictionary outright. ReleaseAll destroys the old items but does not
            // clear them, so this new instance is what drops them.
            mLevelInfoDir = new Dictionary<int, ItemDailyCopyLevelInfoOfEquip>();
            int i = 0;
            using (Dictionary<uint, Deploy.EquipCopy>.Enumerator it = DataContainer<uint, Deploy.EquipCopy>.Instance.Items.GetEnumerator())
            {
                while (it.MoveNext())
                {
                    Deploy.EquipCopy data = it.Current.Value;
                    // Each item is built with its key i and parented under the grid, so the grid
                    // order follows the config enumeration order.
                    ItemDailyCopyLevelInfoOfEquip comp = new ItemDailyCopyLevelInfoOfEquip(i, data, this, mGridCopyList.gameObject, null);
                    mLevelInfoDir.Add(i, comp);
                    i++;
                }
            }
            // Starts on key 0. OnShow then moves the index to the player's progress.
            ResetPanel();
        }
        protected override void OnWeaponTypeButtonClick(Deploy.WeaponType type, bool weaponChangeSuccess)
        {
        }
        private void OnSetAttackRoleButtonClick()
        {
            // Hides this window first, which also sends UI_HideRole and resets the index, before
            // opening the attack-role window.
            Hide();
            WndLSXDAttackRole.Instance.Open(true);
        }
        protected override void OnBeginButtonClick()
        {
            // The checks below run in a fixed order, and each failure shows its own prompt or
            // stops: progress, unlock level, weapon selected, start cost, then the challenge
            // count. Only after all of them pass is the copy marked and the level started.
            Deploy.EquipCopy copy = mLevelInfoDir[curEquipCopyIdx].Data;
            if (copy == null)
            {
                return;
            }
            // Blocks a copy that lies beyond the player's progress. For example, if the next copy
            // to challenge is 3, copy ID 5 compares below zero and is refused, while IDs 3 and
            // lower pass.
            if (GameDataManager.Instance.NextDailyCopyOfEquipToBeChallenged.CompareTo(copy.ID) < 0)
            {
                // One-button prompt. Its second callback is intentionally empty.
                Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000037"),
                    () =>
                    {
                        Window<WndPromptBox>.Instance.Hide();
                    },
                    () =>
                    {
                    // 不用处理
                },
                    Localization.Get("1250024")
                    );
                Window<WndPromptBox>.Instance.Show();
                return;
            }
            if (!MeetUnlockCondition())
            {
                return;
            }
            if (!WeaponHaveBeenSelected())
            {
                return;
            }
            if (!CheckHaveEnoughConsumerGoods((EDailyCopyStartConsumingType)data.StartConsumingType, data.StartConsumingQuantity))
            {
                return;
            }
            // A false result here is treated as running out of attempts, so the purchase-times
            // prompt is offered instead.
            if (!GameDataManager.Instance.ChallengeDailyCopy(data.ID))
            {
                ShowPurchaseTimesPromptBox();
                return;
            }
            int level_id = (int)copy.LevelId;
            uint id = copy.ID;
            EDailyCopyTaskType taskType = EDailyCopyTaskType.LSXD;
            // Recorded before the level starts, so the copy is marked even though the result of
            // the run is not known yet.
            GameDataManager.Instance.SetUnLockEquipCopyOver(id);
            StartGameByLevelId(level_id, id, taskType);
        }
        private bool MeetUnlockCondition()
        {
            bool flag = false;
            Deploy.EquipCopy copy = mLevelInfoDir[curEquipCopyIdx].Data;
            // Compares the player's level with the copy's UnLockCondition. For example, level 12
            // against a condition of 15 fails and shows the required level.
            flag = GameDataManager.Instance.Player.CurrentLevel >= copy.UnLockCondition;
            if (!flag)
            {
                System.Action OkDel = () =>
                {
                    Window<WndPromptBox>.Instance.Hide();
                };
                // 对话框点击取消按钮时要调用的Delegate
                System.Action NOkDel = () =>
                {
                    Window<WndPromptBox>.Instance.Hide();
                };
                // 对话框的一些描述信息
                Window<WndPromptBox>.Instance.SettingPanel(string.Empty, string.Format(Localization.Get("1250014"), copy.UnLockCondition.ToString()), OkDel, NOkDel, NOkDel, Localization.Get("1250024"), Localization.Get("1250025"));
                Window<WndPromptBox>.Instance.Show();
            }
            return flag;
        }
        protected override void ReleaseAll()
        {
            // Resets the index before the items are destroyed, so no stale key survives into the
            // next InitPanel.
            curEquipCopyIdx = 0;
            center.onCenter -= OnCenter;
            foreach (var kv in mLevelInfoDir)
            {
                kv.Value.Destroy();
            }
        }
        
        public override void Update(float fTick)
        {
        }
        protected override bool OnShow()
        {
            Message cmp = new Message("UI_ShowRole");
            MsgManager.Instance.SendMessage(cmp);
            // Starts from the entry just before the next copy to challenge. For example, if that
            // value is 4, the index becomes 3, and it becomes 2 if item 3 reports IsUnlock. It
            // never drops below 0.
            curEquipCopyIdx = (int)GameDataManager.Instance.NextDailyCopyOfEquipToBeChallenged - 1;
            if (mLevelInfoDir[curEquipCopyIdx].IsUnlock)
            {
                curEquipCopyIdx--;
                curEquipCopyIdx = Mathf.Max(curEquipCopyIdx, 0);
            }
            if (!mInit)
            {
                // Before the first center callback, the grid's parent is placed directly at x =
                // -209.68 - idx * 550. For example, index 2 gives x = -1309.68 at y 44. Later
                // shows animate there with CenterOn instead.
                mGridCopyList.transform.parent.localPosition = new Vector3(-209.68f - curEquipCopyIdx * 550, 44, 0);
            }
            else
            {
                MoveToCueIdxItem();
            }
            EnableLeftRightBtn();
            // Every item is refreshed on each show so its display reflects the current progress.
            RefreshData();
            return base.OnShow();
        }
        private void RefreshData()
        {
            foreach (var kv in mLevelInfoDir)
            {
                ItemDailyCopyLevelInfoOfEquip naviInfo = kv.Value;
                naviInfo.RefreshData();
            }
        }
        private void UpdateEquipModule()
        {
            Deploy.EquipCopy copy = mLevelInfoDir[curEquipCopyIdx].Data;
            if (copy == null)
            {
                return;
            }
            mLabelEquipModuleTitle.text = Localization.Get(copy.Title);
            string rewardItems = string.Empty;
            // Reward id 2 is looked up in the first-pass id list, and its count is read from the
            // parallel FirstPassRewardNumList at the same position. Both lists must stay aligned.
            if (copy.FirstPassRewardIdList.Contains(2))
            {
                int index = copy.FirstPassRewardIdList.FindIndex(_id => _id.Equals(2));
                uint __count = copy.FirstPassRewardNumList[index];
                rewardItems = string.Format(mFormatFirstPassRewardItem, string.Empty, __count);
            }
            // The diamond sprite and the count label are shown together only when reward id 2 is
            // present. Otherwise the description is set to an empty string.
            mSpriteDiamond.gameObject.SetActive(copy.FirstPassRewardIdList.Contains(2));
            mLabelEquipModuleDesc.text = rewardItems;
        }
        public override void Hide()
        {
            Message cmp = new Message("UI_HideRole");
            MsgManager.Instance.SendMessage(cmp);

            // Every hide returns the index to 0. OnShow recomputes it from progress, so the arrows
            // and the header stay consistent when the window reopens.
            ResetPanel();
            base.Hide();
        }
        private void ResetPanel()
        {
            curEquipCopyIdx = 0;
        }

        public UIButton GetNewbieCourseUIButton_Begin()
        {
            // Looks the button up through the window singleton rather than this instance, so it
            // returns the live window's Begin button.
            return Window<WndDailyCopyOfEquip>.Instance.UButton("Button_Begin");
        }
        public UIButton GetNewbieCourseUIButton_SetAttackRole()
        {
            // Same lookup through the singleton, for the Set Attack Role button.
            return Window<WndDailyCopyOfEquip>.Instance.UButton("Button_SetAttackRole");
        }
    }
}
