/*
 * Builds the scrollable weapon list for the category currently selected in WndWeapon. OnOpen takes
 * that category's weapons and equipped weapon from GameDataManager and creates one ItemWeapon row
 * per weapon. It marks the selected and equipped rows, opens WndWeaponInfo with the chosen weapon,
 * and scrolls so the equipped row is visible. The selected and equipped rows are exposed as
 * properties that rows and the info window update. Closing also closes the info window and
 * destroys every row; Return either runs OnReturnAction or reopens WndWeapon.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BeldeVia
{
    /// <summary>
    /// 武器列表界面.
    /// </summary>
    public class WndWeaponList :  Window<WndWeaponList>
    {
        /// <summary>
        /// 性能滚动列表.
        /// </summary>
        private UIScrollView mScrollView_WeaponList;
        /// <summary>
        /// 性能枪管列表.
        /// </summary>
        private UIGrid mGrid_WeaponList;

        /// <summary>
        /// Rows visible without scrolling; the two intervals are scroll distances per extra row,
        /// 108 when the equipped row is last and 138 otherwise.
        /// </summary>
        public static int ShowItemNum = 5;
        public static float IocationInterval_1 = 108f;
        public static float IocationInterval_2 = 138f;
        List<ItemWeapon> mItemWeaponList = new List<ItemWeapon>();

        ItemWeapon mCurSelectedItem;
        ItemWeapon mCurEquipedItem;
        UILabel mLabel_Tips;

        /// <summary>
        /// 界面名称.
        /// </summary>
        public override string PrefabName
        {
            get
            {
                return "WndWeaponList";
            }
        }


        public ItemWeapon CurSelectedItem
        {
            get
            {
                return mCurSelectedItem;
            }
            set
            {
                mCurSelectedItem = value;
            }
        }
        public ItemWeapon CurEquipedItem
        {
            get
            {
                return mCurEquipedItem;
            }
            set
            {
                mCurEquipedItem = value;
            }
        }

        public UILabel Label_Tips
        {
            get
            {
                return mLabel_Tips;
            }
        }

        protected override bool OnOpen()
        {
            mScrollView_WeaponList = ScrollView("ScrollView_WeaponList");
            mGrid_WeaponList = Grid("Grid_WeaponList");

            //弹道武器.
            List<WeaponDataEntity> weapons = new List<WeaponDataEntity>();
            WeaponDataEntity curWeapon = null;
            // An unmatched category leaves the list empty and curWeapon null.
            switch (WndWeapon.Instance.CurSelectWeaponType)
            {
                case Deploy.WeaponType.EWT_Speed:
                    weapons = Singleton<GameDataManager>.Instance.SpeedWeapons;
                    curWeapon = Singleton<GameDataManager>.Instance.CurSpeedWeapon;
                    break;
                case Deploy.WeaponType.EWT_Scope:
                    weapons = Singleton<GameDataManager>.Instance.ScopeWeapons;
                    curWeapon = Singleton<GameDataManager>.Instance.CurScopeWeapon;
                    break;
                case Deploy.WeaponType.EWT_Snipe:
                    weapons = Singleton<GameDataManager>.Instance.SnipeWeapons;
                    curWeapon = Singleton<GameDataManager>.Instance.CurSnipeWeapon;
                    break;
                case Deploy.WeaponType.EWT_Near:
                    weapons = Singleton<GameDataManager>.Instance.NearWeapons;
                    curWeapon = Singleton<GameDataManager>.Instance.CurNearWeapon;
                    break;
                default:
                    break;
            }

            foreach (var m in weapons)
            {
                // Lock and new-unlock flags are parallel to the full Weapons list, so each row
                // looks up its index there.
                int index = Singleton<GameDataManager>.Instance.Weapons.IndexOf(m);
                //坐骑武器需要屏蔽
                if (Data.Global.WeaponListDisplayCanUse)
                {
                    // When the global WeaponListDisplayCanUse flag is set, only weapons whose lock
                    // value is 0 get rows.
                    if(Singleton<GameDataManager>.Instance.WeaponLocks[index] != 0)
                    {
                        continue;
                    }
                }
                ItemWeapon iw = new ItemWeapon(this, mGrid_WeaponList.gameObject, "ItemWeapon_" + m.ResID);
                mItemWeaponList.Add(iw);
                string name;
                float judgeValue;

                // The equipped weapon's row is initialised as both equipped and selected, and
                // becomes the selected and equipped item.
                if (curWeapon != null && string.Equals(curWeapon.ResID, m.ResID))
                {
                    name = curWeapon.Name;
                    // Upgrade progress as a fraction: current levels minus 4 over max levels minus
                    // 4. For example levels 3,2,1,1 with maxes of 10 give (7-4)/(40-4) = 3/36 ≈
                    // 0.083; all levels 1 give 0, and all at max give 1.
                    judgeValue = (curWeapon.CurrentAttackLv + curWeapon.CurrentMaxMagazineNumLv +
                                    curWeapon.CurrentShootDistLv + curWeapon.CurrentBuffLv - 4) / (float)
                                    (curWeapon.MaxLevelList[0] + curWeapon.MaxLevelList[1] +
                                    curWeapon.MaxLevelList[2] + curWeapon.MaxLevelList[3] - 4);
                    iw.InitWeaponItem(curWeapon, true, true, Singleton<GameDataManager>.Instance.WeaponLocks[index],
                        Singleton<GameDataManager>.Instance.WeaponIsNewUnLock[index], name, judgeValue);
                    mCurSelectedItem = mCurEquipedItem= iw;
                    continue;

                }
                name = m.Name;
                judgeValue = (m.CurrentAttackLv + m.CurrentMaxMagazineNumLv +
                                    m.CurrentShootDistLv + m.CurrentBuffLv - 4) / (float)
                                    (m.MaxLevelList[0] + m.MaxLevelList[1] + m.MaxLevelList[2] + m.MaxLevelList[3] - 4);
                iw.InitWeaponItem(m, false, false, Singleton<GameDataManager>.Instance.WeaponLocks[index],
                        Singleton<GameDataManager>.Instance.WeaponIsNewUnLock[index], name, judgeValue);
            }

            //默认状态选择无名用
            if(curWeapon == null && mItemWeaponList.Count > 0)
            {
                // With no equipped weapon in this category, the first row becomes selected and is
                // re-initialised with lock 2, an empty name and 0; the equipped item stays null.
                mCurSelectedItem = mItemWeaponList[0];
                curWeapon = mCurSelectedItem.WeaponData;
                mCurSelectedItem.InitWeaponItem(curWeapon, false, true, 2, 0, string.Empty, 0);
            }
            // Open must come first, because the info window's OnOpen looks up the widgets
            // InitWeaponInfo writes to.
            WndWeaponInfo.Instance.Open();
            WndWeaponInfo.Instance.InitWeaponInfo(curWeapon);

            // Without an equipped row the index is -1, so 0 > 5 is false and no scrolling happens.
            int curIndex = mItemWeaponList.IndexOf(mCurEquipedItem);
            if (curIndex + 1 > ShowItemNum)
            {
                // Example: equipped index 6 of 10 gives (7-5)*138 = 276; the last row of 10 gives
                // (10-5)*108 = 540.
                float tmpIocation_1 = (curIndex + 1 - ShowItemNum) * IocationInterval_1;
                float tmpIocation_2 = (curIndex + 1 - ShowItemNum) * IocationInterval_2;
                if (curIndex == mItemWeaponList.Count - 1)
                {
                    // The scroll view moves up and its clip offset moves down by the same amount,
                    // which scrolls the content to the equipped row.
                    mScrollView_WeaponList.transform.localPosition = new Vector3(mScrollView_WeaponList.transform.localPosition.x,
                        mScrollView_WeaponList.transform.localPosition.y + tmpIocation_1, mScrollView_WeaponList.transform.localPosition.z);
                    mScrollView_WeaponList.panel.clipOffset = new Vector3(mScrollView_WeaponList.panel.clipOffset.x, mScrollView_WeaponList.panel.clipOffset.y - tmpIocation_1, 0f);
                }
                else
                {
                    mScrollView_WeaponList.transform.localPosition = new Vector3(mScrollView_WeaponList.transform.localPosition.x,
                        mScrollView_WeaponList.transform.localPosition.y + tmpIocation_2, mScrollView_WeaponList.transform.localPosition.z);
                    mScrollView_WeaponList.panel.clipOffset = new Vector3(mScrollView_WeaponList.panel.clipOffset.x, mScrollView_WeaponList.panel.clipOffset.y - tmpIocation_2, 0f);
                }
            }
            // Label_Tips stays null until this final lookup.
            mLabel_Tips = Label("Label_Tips");
            return true;
        }

        protected override bool OnClose()
        {
            // Closing the info window returns its preview model; the rows are destroyed and the
            // list cleared, so reopening rebuilds them from current data.
            WndWeaponInfo.Instance.Close();
            foreach(var i in mItemWeaponList)
            {
                i.Destroy();
            }
            mItemWeaponList.Clear();
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Return":
                    {
                        Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
                        // Closes first, then runs OnReturnAction if set, otherwise reopens
                        // WndWeapon.
                        Close();
                        if (OnReturnAction != null)
                        {
                            OnReturnAction();
                        }
                        else
                        {
                            WndWeapon.Instance.OpenAndShow();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// When set, replaces the default return to WndWeapon.
        /// </summary>
        public System.Action OnReturnAction;

        /// <summary>
        /// 选中切换武器
        /// </summary>
        /// <param name="we"></param>
        public void SelectWeapon(WeaponDataEntity we)
        {
            // Matches rows by weapon ID and simulates a tap on the first match; if no row matches,
            // nothing happens.
            foreach (ItemWeapon iw in mItemWeaponList)
            {
                if (iw.WeaponData.ID == we.ID)
                {
                    iw.TriggerOnclick();
                    break;
                }
            }
        }

    }
}
