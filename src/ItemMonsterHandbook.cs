/*
 * One page of the monster handbook. It builds one ItemLevelMonster per entry of the id list inside
 * the page's table, reading the lock list at the same index. RefreshData swaps in a new lock list
 * and updates each cell, fully re-filling only the cells whose lock state changed. Selected
 * switches the page-title sprite once BindPageTitle has supplied it. Destroying the page destroys
 * its cells first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public class ItemMonsterHandbook : WindowItem
    {
        /// <summary>
        /// The id and lock lists are kept as given. RegisterControl must run before InitItem
        /// because the cells are parented under the table that RegisterControl finds.
        /// </summary>
        public ItemMonsterHandbook(List<string> itemidlist, List<bool> itemlocklist, WindowBase owner, GameObject parent, string rename = null)
            : base(owner, parent, rename)
        {
            this.mItemIdList = itemidlist;
            this.mItemLockList = itemlocklist;
            RegisterControl();
            InitItem();
        }

        public bool Selected
        {
            get { return mSelected; }
            set
            {
                mSelected = value;
                // If no title has been bound yet, only the flag changes.
                if (this.mSpritePageTitle != null)
                {
                    mSpritePageTitle.spriteName = mSelected ? SELECTEDPAGETITLE : NORMALPAGETITLE;
                }
            }
        }
        public override string PrefabName
        {
            get { return "ItemMonsterHandbook"; }
        }

        public void BindPageTitle(GameObject go)
        {
            this.mSpritePageTitle = go.GetComponent<UISprite>();
        }
        private void RegisterControl()
        {
            mTableItemMonsterHandbook = Table("Table_ItemMonsterHandbook");
        }
        private void InitItem()
        {
            mItemLevelMonsterList = new List<ItemLevelMonster>();
            for (int i = 0; i < mItemIdList.Count; i++)
            {
                ItemLevelMonster item = new ItemLevelMonster(this, mTableItemMonsterHandbook.gameObject, null);
                this.UpdateItemLevelMonster(item, i);
                mItemLevelMonsterList.Add(item);
            }

            // init becomes true only after the loop, so every cell built here gets a full
            // SetItemLevelMonster whatever its lock flag is.
            init = true;
        }

        /// <summary>
        /// Loads the monster's prefab asynchronously through a coroutine run on GameManager. When
        /// the prefab has loaded, one instance is created and handed to that prefab's pool through
        /// Unspawn.
        /// </summary>
        private void PrepareMonsterModel(int idx)
        {
            string id = mItemIdList[idx];
            MonsterProperty monsterProperty = Singleton<PropertyManager>.Instance.GetMonsterProperty(id);
            string modelRes = monsterProperty.Prefab;
            ObjectPool pool = Singleton<ObjectPoolManager>.Instance.GetPool(modelRes);
            Action<GameObject> loadCompleted = (obj) =>
            {
                GameObject go = GameObject.Instantiate(obj) as GameObject;
                pool.Unspawn(go);
            };
            IEnumerator cor = Singleton<ResourceManager>.Instance.LoadAssetAsycn<GameObject>(modelRes, loadCompleted);
            GameManager.Instance.StartCoroutine(cor);
        }

        private void UpdateItemLevelMonster(ItemLevelMonster item, int idx)
        {
            string id = mItemIdList[idx];
            bool locked = mItemLockList[idx];
            // A cell is fully re-filled when its stored lock flag differs from the new one, or
            // during the first build. Otherwise only its badges are refreshed. For example, a cell
            // that was locked and is now unlocked gets its icon, name and background replaced.
            bool needUpdate = !item.IsLock.Equals(locked) || !init;
            if (needUpdate)
                item.SetItemLevelMonster(locked, id);
            else
                item.UpdateTaskStatus();
        }
		#region 释放
		protected override void OnDestroy()
		{
			// The child cells are destroyed before the base teardown of this page runs.
			this.ReleaseAll();
			base.OnDestroy();
		}

		private void ReleaseAll()
		{
			foreach (var item in mItemLevelMonsterList)
			{
				item.Destroy();
			}
		}
		#endregion



        /// <summary>
        /// The loop runs over the existing cells, so the new lock list needs at least as many
        /// entries, in the same order as the id list given to the constructor.
        /// </summary>
        public void RefreshData(List<bool> itemlocklist)
        {
            mItemLockList = itemlocklist;
            for (int i = 0; i < mItemLevelMonsterList.Count; i++)
            {
                UpdateItemLevelMonster(mItemLevelMonsterList[i], i);
            }
        }


        private const string NORMALPAGETITLE = "ui_dcr_yq_1";
        private const string SELECTEDPAGETITLE = "ui_dcr_yq_2";

        private List<string> mItemIdList;
        private List<bool> mItemLockList;
        private List<ItemLevelMonster> mItemLevelMonsterList;
        private UITable mTableItemMonsterHandbook;
        private UISprite mSpritePageTitle;
        private bool mSelected;

        private bool init = false;
    }
}
