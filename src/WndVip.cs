/*
 * Runs the VIP rewards page: a horizontal, centered list with one detail entry for each VIP config
 * except ID 1, plus arrows to step between entries. OnOpen builds the entries and subscribes to
 * UICenterOnChild. OnShow picks the entry that matches the player's current VIP ID and refreshes
 * each entry's data. It then either places the scroll view directly or centers on that entry.
 * Centering events keep curSelectedVipRewardDetailIdx and the arrow visibility in step, and
 * closing unsubscribes and destroys the entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class WndVip : Window<WndVip>
    {
        /// <summary>
        /// False until the first onCenter callback. Until then, OnShow places the scroll view by
        /// offset instead of calling CenterOn.
        /// </summary>
        bool mInit;

        public override string PrefabName
        {
            get
            {
                return "WndVip";
            }
        }

        protected override void OnClicked(GameObject go)
        {
            string strName = go.name;

            switch (strName)
            {
                case "Button_Return":
                    ClickReturn();
                    break;
                case "Sprite_StoreMain":
                    ClickStoreMain();
                    break;
                case "Sprite_Right":
                    // The right arrow moves to the next entry (+1) and the left arrow to the
                    // previous one (-1).
                    ClickLeftRight(false);
                    break;
                case "Sprite_Left":
                    ClickLeftRight(true);
                    break;
            }
        }

        void ClickLeftRight(bool isLeft = true)
        {
            AudioManager.Instance.Play("Audio_Button_True",3);

            curSelectedVipRewardDetailIdx += isLeft ? -1 : 1;
            // The index is clamped to the entry range, so pressing left at index 0 stays at 0 and
            // pressing right on the last entry stays there. The arrows update when the resulting
            // centering fires OnCenter.
            curSelectedVipRewardDetailIdx = Mathf.Clamp(curSelectedVipRewardDetailIdx, 0, mVipRewardDetailList.Count - 1);

            SelectBySelectedIdx();
        }

        void ClickStoreMain()
        {
            AudioManager.Instance.Play("Audio_Button_True",3);
            // Closes this window before opening the store home window.
            Close();
            WndStoreHome.Instance.Show();
        }

        void ClickReturn()
        {
            AudioManager.Instance.Play("Audio_Button_Rreturn",3);
            Close();
        }

        private List<ItemVipRewardDetail> mVipRewardDetailList = new List<ItemVipRewardDetail>();

        protected override bool OnOpen()
        {
            RegisterControl();
            InitPanel();
            return base.OnOpen();
        }

        UIGrid mGridVipDetails;

        UICenterOnChild center;

        UIScrollView mScrollViewItemList;

        UISprite mSpriteLeft;
        UISprite mSpriteRight;

        void RegisterControl()
        {
            mGridVipDetails = Grid("Grid_VipDetails");
            center = mGridVipDetails.GetComponent<UICenterOnChild>();
            mScrollViewItemList = ScrollView("ScrollView_ItemList");
            mSpriteLeft = Sprite("Sprite_Left");
            mSpriteRight = Sprite("Sprite_Right");
        }

        /// <summary>
        /// Index into mVipRewardDetailList. It matches each entry's Idx because InitPanel numbers
        /// the entries in the order it adds them.
        /// </summary>
        int curSelectedVipRewardDetailIdx;

        void InitPanel()
        {
            mVipRewardDetailList = new List<ItemVipRewardDetail>();
            int idx = 0;

            foreach (var item in DataContainer<uint, Deploy.VipConfig>.Instance.Items)
            {
                Deploy.VipConfig curInfo = item.Value;
                // Config ID 1 gets no entry: with configs 1, 2 and 3 in that order, the list holds
                // IDs 2 and 3 at indices 0 and 1.
                if (curInfo.ID.Equals(1))
                {
                    continue;
                }
                ItemVipRewardDetail temp = new ItemVipRewardDetail(idx++, curInfo, this, mGridVipDetails.gameObject);
                mVipRewardDetailList.Add(temp);
            }

            curSelectedVipRewardDetailIdx = 0;
            // Subscribed on each open; ReleaseAll removes the handler on close.
            center.onCenter += OnCenter;
        }

        void OnCenter(GameObject centeredObject)
        {
            // The first centering after opening only sets the arrows and marks the panel as
            // initialized; it leaves the selected index unchanged.
            if (!mInit)
            {
                UpdateArrowBtn();
                mInit = true;
                return;
            }

            // Matches the centered object to an entry. If none matches, the previous index is kept
            // and only the arrows are refreshed.
            ItemVipRewardDetail temp = mVipRewardDetailList.Find(_item => _item.WndObject.Equals(centeredObject));
            if (temp != null)
            {
                curSelectedVipRewardDetailIdx = temp.Idx;
            }
            UpdateArrowBtn();
        }

        void UpdateArrowBtn()
        {
            // The left arrow is hidden on the first entry and the right arrow on the last; with
            // one entry both are hidden.
            mSpriteLeft.gameObject.SetActive(curSelectedVipRewardDetailIdx > 0);
            mSpriteRight.gameObject.SetActive(curSelectedVipRewardDetailIdx < mVipRewardDetailList.Count - 1);
        }

        void OnVipRewardDetailClick(ItemVipRewardDetail item)
        {
            curSelectedVipRewardDetailIdx = item.Idx;
        }

        protected override bool OnClose()
        {
            ReleaseAll();
            return base.OnClose();
        }

        void ReleaseAll()
        {
            curSelectedVipRewardDetailIdx = 0;
            center.onCenter -= OnCenter;
            foreach (var item in mVipRewardDetailList)
            {
                item.Destroy();
            }
        }

        protected override bool OnShow()
        {
            // FindIndex returns -1 when the player's VIP ID has no entry, for example ID 1; in
            // that case the first entry is used if any exist.
            curSelectedVipRewardDetailIdx = mVipRewardDetailList.FindIndex(_item => _item.Data.ID.Equals(GameDataManager.Instance.VipInfo.ID));
            if(curSelectedVipRewardDetailIdx.Equals(-1) && mVipRewardDetailList != null && mVipRewardDetailList.Count > 0)
            {
                curSelectedVipRewardDetailIdx = 0;
            }
            RefreshItems();
            if (!mInit)
            {
                // Before the first centering, the scroll view is placed by arithmetic: index 2
                // gives x = 10 - 858 * 2 = -1706.
                mScrollViewItemList.transform.localPosition = new Vector3(10 - 858 * curSelectedVipRewardDetailIdx, 2.67f, 0);
            }
            else
            {
                SelectBySelectedIdx();
            }
            
            return base.OnShow();
        }

        void RefreshItems()
        {
            foreach (var item in mVipRewardDetailList)
            {
                item.RefreshDynamicData();
            }
        }

        void SelectBySelectedIdx()
        {
            // Same fallback as OnShow. With an empty list the index stays -1 and no centering
            // happens.
            if(curSelectedVipRewardDetailIdx == -1 && mVipRewardDetailList.Count > 0)
            {
                curSelectedVipRewardDetailIdx = 0;
            }

            if (curSelectedVipRewardDetailIdx != -1)
            {
                center.CenterOn(mVipRewardDetailList[curSelectedVipRewardDetailIdx].WndObject.transform);
            }
        }

        protected override bool OnHide()
        {
            return base.OnHide();
        }
    }
}
