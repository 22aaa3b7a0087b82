/*
 * Shows a VIP level-up popup that lists the privileges of one VIP level. Show(uint) stores the
 * level, and OnShow builds one list entry per privilege from the config tables, sorted by each
 * privilege's Sort value. The entries come from a queue-based cache that OnOpen fills with 15
 * hidden items. OnShow takes items out of the cache and OnHide puts them back. OnClose puts them
 * back and then destroys every cached item.
 */
using System;
using System.Collections.Generic;
using BeldeVia.Deploy;
using UnityEngine;

namespace BeldeVia {
    public class WndGetGoods_VipLevelUp : Window<WndGetGoods_VipLevelUp> {
        public override string PrefabName {
            get { return "WndGetGoods_VipLevelUp"; }
        }

        private readonly string mFormatTitle = "VIP等级提升-VIP {0}";

        /// <summary>
        /// This many entries are built in advance in OnOpen. A level with more privileges creates
        /// extra entries when needed, and those extra entries then stay in the cache.
        /// </summary>
        private readonly int cacheItemAmount = 15;

        private uint mCurVipLevel;

        private UILabel mLabelTitle;
        private UITable mTabelGoodsList;
        private UIScrollView mScrollViewVipRewardDetailAddtion;
        private Queue<ItemVipRewardDetailAddtion> mItemCache;
        private List<ItemVipRewardDetailAddtion> mUsedItem = new List<ItemVipRewardDetailAddtion>();

        protected override bool OnOpen()
        {
            // Controls are registered before InitPanel because InitPanel places every cached item
            // under mTabelGoodsList.
            RegisterControl();
            InitPanel();
            return base.OnOpen();
        }

        /// <summary>
        /// 初始化缓存物体
        /// </summary>
        private void InitPanel()
        {
            mItemCache = new Queue<ItemVipRewardDetailAddtion>();
            for (int i = 0; i < cacheItemAmount; i++)
            {
                ItemVipRewardDetailAddtion _item = new ItemVipRewardDetailAddtion(this, mTabelGoodsList.gameObject);
                InsertItemToCacheList(_item);
            }
        }

        /// <summary>
        /// 把使用过的缓存物体重新缓存
        /// </summary>
        /// <param name="item">物体</param>
        private void InsertItemToCacheList(ItemVipRewardDetailAddtion item)
        {
            // Items are hidden when they go into the queue and shown when they come out, so only
            // the items in mUsedItem are visible.
            item.WndObject.gameObject.SetActive(false);
            mItemCache.Enqueue(item);
        }

        /// <summary>
        /// 从缓存中取出一个物体
        /// </summary>
        /// <returns>缓存中的物体</returns>
        private ItemVipRewardDetailAddtion TakeOutItemFromCacheList()
        {
            ItemVipRewardDetailAddtion _item;
            if (mItemCache.Count > 0)
            {
                _item = mItemCache.Dequeue();
            } else {
                // An empty cache never blocks; a new entry is created under the same table
                // instead.
                _item = new ItemVipRewardDetailAddtion(this, mTabelGoodsList.gameObject);
            }
            _item.WndObject.gameObject.SetActive(true);
            return _item;
        }

        private void RegisterControl()
        {
            mLabelTitle = Label("Label_Title");
            mTabelGoodsList = Table("Table_GoodsList");
            mScrollViewVipRewardDetailAddtion = ScrollView("ScrollView_VipRewardDetailAddtion");
        }

        protected override bool OnShow()
        {
            DataBinding();
            return base.OnShow();
        }

        /// <summary>
        /// 数据绑定
        /// </summary>
        private void DataBinding()
        {
            VipConfig _config = DataContainer<uint, VipConfig>.Instance[mCurVipLevel];
            mLabelTitle.text = string.Format(Localization.Get("1000047"), _config.Level);
            List<VipConfig_Privilege> _list = new List<VipConfig_Privilege>();
            foreach (var id in _config.PrivilegeIDList)
            {
                // Zero entries in PrivilegeIDList are skipped, and so are IDs with no matching
                // privilege record.
                if (id.Equals(0u)) { continue; }
                VipConfig_Privilege _t = DataContainer<uint, VipConfig_Privilege>.Instance[id];
                if (_t != null)
                {
                    _list.Add(_t);
                }
            }
            mUsedItem = new List<ItemVipRewardDetailAddtion>();
            // This second assignment overwrites the one above, so the title shows the player's
            // current VIP level from GameDataManager rather than _config.Level.
            mLabelTitle.text = string.Format(Localization.Get("1000047"), Singleton<GameDataManager>.Instance.VipInfo.Level);
            // Sorts ascending by Sort, so privileges with Sort values 1, 3, 2 are listed as 1, 2,
            // 3.
            _list.Sort((a, b) => { return a.Sort.CompareTo(b.Sort); });
            foreach (var _item in _list)
            {
                ItemVipRewardDetailAddtion _t = TakeOutItemFromCacheList();
                _t.Init(_item.Icon, Localization.Get(_item.Desc));
                mUsedItem.Add(_t);
            }
            // The table is repositioned once all entries are filled so they are laid out in sorted
            // order. The scroll view is then reset to its starting position.
            mTabelGoodsList.Reposition();
            mScrollViewVipRewardDetailAddtion.ResetPosition();
        }

        protected override bool OnHide()
        {
            ResetPanel();
            return base.OnHide();
        }

        private void ResetPanel()
        {
            foreach (var _item in mUsedItem)
            {
                InsertItemToCacheList(_item);
            }
            mUsedItem.Clear();
        }

        protected override bool OnClose()
        {
            ReleaseAll();
            return base.OnClose();
        }

        private void ReleaseAll()
        {
            // Used entries go back to the cache first, so the loop below destroys them as well.
            ResetPanel();
            if (mItemCache != null)
            {
                foreach (var item in mItemCache)
                {
                    item.Destroy();
                }
                mItemCache.Clear();
            }
        }

        protected override void OnClicked(GameObject go)
        {
            string _name = go.name;
            switch (_name)
            {
                case "Button_Ok":
                    OkButtonClick();
                    break;
                default:
                    break;
            }
        }

        private void OkButtonClick()
        {
            Hide();
        }

        public void Show(uint viplevelid)
        {
            mCurVipLevel = viplevelid;
            Show();
        }
    }
}
