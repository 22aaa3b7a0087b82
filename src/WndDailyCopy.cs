/*
 * Lists the daily copy entries. Opening builds one ItemDailyCopy per configured DailyCopy record
 * under a grid, and showing re-lays the grid, scrolls back to the start and refreshes every item.
 * Show(EDailyCopyType) splits items into normal and special groups by task type. Arrow clicks set
 * a scroll target that Update eases toward; Update is driven by an outside caller with a tick and
 * also forwards that tick to whichever detail windows exist. OpenWindow and ToDetailWindow route
 * from a window name to a detail window, and closing destroys the items and closes those detail
 * windows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public class WndDailyCopy : Window<WndDailyCopy>
    {
        #region 构造函数

        public WndDailyCopy()
	    {
		    
	    }
	    #endregion

        #region 实现自身需要实现的接口/抽象接口 Window<WndDailyCopy>

        /// <summary>
        /// 得到该面板的名称
        /// </summary>
        public override string PrefabName
        {
            get { return "WndDailyCopy"; }
        }
        #endregion

        /// <summary>
        /// Filled by InitPanel on open and searched by GetDailyCopyByType, Show, OpenWindow and
        /// GetNewbieCourseUIButton.
        /// </summary>
        List<ItemDailyCopy> mDailyCopyList = new List<ItemDailyCopy>();
        public List<ItemDailyCopy> DailyCopyList
        {
            get { return mDailyCopyList; }
        }

        #region 打开界面

        protected override bool OnOpen()
        {
            // Controls are looked up first because InitPanel parents every new item under
            // mGridDailyCopys.
            RegisterControl();
            
            InitPanel();

            return base.OnOpen();
        }
        

        UIGrid mGridDailyCopys = null;
        UIScrollBar mScrollBarDailyCopy = null;
        UISprite mSpriteLeft, mSpriteRight;
        
        void RegisterControl()
        {
            mGridDailyCopys = Grid("Grid_DailyCopys");
            
            mSpriteLeft = Sprite("Sprite_Left");
	        mSpriteRight = Sprite("Sprite_Right");
	        mSpriteLeft.gameObject.SetActive(false);
	        mSpriteRight.gameObject.SetActive(false);

            // The scroll bar starts at 0, the lower limit that arrow steps are clamped to in
            // Update.
            mScrollBarDailyCopy = Helper.Find(mWndObject.transform, "ScrollBar_DailyCopy", false).GetComponent<UIScrollBar>();
    		mScrollBarDailyCopy.value = 0;
       }
       
       /// <summary>
        /// 初始化界面数据
        /// </summary>
        void InitPanel()
        {
            Dictionary<uint, BeldeVia.Deploy.DailyCopy> items = DataContainer<uint, BeldeVia.Deploy.DailyCopy>.Instance.Items;

            BeldeVia.Deploy.DailyCopy temp_dailycopy = null;
            ItemDailyCopy itemdailycopy = null;
            foreach (KeyValuePair<uint, BeldeVia.Deploy.DailyCopy> _item in items)
            {
                temp_dailycopy = _item.Value;
                
                itemdailycopy = new ItemDailyCopy(temp_dailycopy, this, mGridDailyCopys.gameObject);
                
                mDailyCopyList.Add(itemdailycopy);
            }
        }

        public ItemDailyCopy GetDailyCopyByType(int type)
        {
            foreach(ItemDailyCopy item in mDailyCopyList)
            {
                // Compares each entry's TaskType as an int and returns the first match, or null
                // when none has that type.
                if((int)item.Data.TaskType == type)
                    return item;
            }
            return null;
        }
        
        #endregion

        #region 关闭界面
        protected override bool OnClose()
        {
            //释放item
            ReleaseAll();
            
            return base.OnClose();
        }
        
        void ReleaseAll()
        {
            foreach (ItemDailyCopy item in mDailyCopyList)
            {
                item.Destroy();
            }
            
            if(Window<WndDailyCopyOfDiamond>.Exist)
            	Window<WndDailyCopyOfDiamond>.Instance.Close();
            if(Window<WndDailyCopyOfEquip>.Exist)
            	Window<WndDailyCopyOfEquip>.Instance.Close();
            if(Window<WndDailyCopyOfEndlessMode>.Exist)
            	Window<WndDailyCopyOfEndlessMode>.Instance.Close();
            if(Window<WndDailyCopyOfKillMonsterGetSpecialCoin>.Exist)
            	Window<WndDailyCopyOfKillMonsterGetSpecialCoin>.Instance.Close();
            if(Window<WndDailyCopyOfKillBossGetSpecialCoin>.Exist)
            	Window<WndDailyCopyOfKillBossGetSpecialCoin>.Instance.Close();
        }
        #endregion

        #region 点击回调协议函数
        protected override void OnClicked(GameObject go)
        {
            string strbtn = go.name;
            switch (strbtn)
            {
            case "Button_Return":    //返回
                ClickReturn();
                break;
            case "Sprite_Left":    //向左选择
                ClickArrowButton(true);
                break;
            case "Sprite_Right":    //向右选择
                ClickArrowButton(false);
                break;
            default:
                break;
            }
        }
        
        void ClickReturn()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
            
            // Hiding rather than closing keeps the built items for the next Show.
            this.Hide();
            WndMain.Instance.Show();
        }
        
        void ClickArrowButton(bool isleft = false)
        {
        	Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
        	
            // Clicks during a scroll animation are ignored, though the click sound has already
            // played. Each accepted click moves the target by 0.2: from 0, a right click aims at
            // 0.2 and a left click aims at -0.2, which Update clamps back to 0.
            if (mScrollBarIsClick)
                return;

            mScrollBarIsClick = true;
            mScrollBarVal += mScrollBarStepScale * (isleft ? -1 : 1);
		}

        /// <summary>
        /// 显示一般任务与特殊任务
        /// </summary>
        public void Show(EDailyCopyType copytype)
        {
            foreach (ItemDailyCopy item in mDailyCopyList)
            {
                // Task types 4 and 5 appear only for SpecialTask and every other type only for
                // NoramlTask, so each item is visible in just one of the two modes.
                if (item.Data.TaskType == 4 || item.Data.TaskType == 5)
                {
                    item.WndObject.gameObject.SetActive(copytype.Equals(EDailyCopyType.SpecialTask));
                }
                else
                {
                    item.WndObject.gameObject.SetActive(copytype.Equals(EDailyCopyType.NoramlTask));
                }
            }
            base.Show();
        }
       
        /// <summary>
        /// 刷新模式状态
        /// </summary>
        void RefreshModeStatus()
        {
        	
            mScrollBarDailyCopy.value = 0;
            
            foreach (ItemDailyCopy item in mDailyCopyList)
            {
                item.RefreshData();
            }
        }
        #endregion

        /// <summary>
        /// 界面打开回调
        /// </summary>
        protected override bool OnShow()
        {
        	// Turning smooth animation off for this Reposition makes the grid snap into place at
        	// once; it is then restored for later repositions.
        	mGridDailyCopys.animateSmoothly = false;
            mGridDailyCopys.Reposition();
            mGridDailyCopys.animateSmoothly = true;
            
            RefreshModeStatus();

            return base.OnShow();
        }


        #region 界面帧循环
        /// <summary>
        /// 界面逻辑帧Update
        /// </summary>
        public void Update(float fTick)
        {
            // Nothing runs, not even the detail windows' updates, unless this list window exists.
            if (!Window<WndDailyCopy>.Exist)
                return;

            if(Window<WndDailyCopyOfEndlessMode>.Exist)
            	Window<WndDailyCopyOfEndlessMode>.Instance.Update(fTick);
            	
        	if(Window<WndDailyCopyOfDiamond>.Exist)
            	Window<WndDailyCopyOfDiamond>.Instance.Update(fTick);
            	
        	if(Window<WndDailyCopyOfEquip>.Exist)
            	Window<WndDailyCopyOfEquip>.Instance.Update(fTick);
            	
        	if(Window<WndDailyCopyOfKillMonsterGetSpecialCoin>.Exist)
            	Window<WndDailyCopyOfKillMonsterGetSpecialCoin>.Instance.Update(fTick);
            	
        	if(Window<WndDailyCopyOfKillBossGetSpecialCoin>.Exist)
            	Window<WndDailyCopyOfKillBossGetSpecialCoin>.Instance.Update(fTick);
            	
            //平滑移动
            if (mScrollBarDailyCopy)
            {
                if (mScrollBarIsClick)
                {
                    // The target is clamped to the scroll range, then the bar moves a fraction
                    // Time.deltaTime * 10 of the remaining gap each frame. At 60 fps that is about
                    // one sixth, and since Lerp clamps the fraction to 1, a frame of 0.1 s or
                    // longer lands on the target. Within 0.01 the animation ends and the arrows
                    // accept clicks again. This step uses Time.deltaTime, not fTick.
                    mScrollBarVal = Mathf.Clamp01(mScrollBarVal);
                    mScrollBarDailyCopy.value = Mathf.Lerp(mScrollBarDailyCopy.value, mScrollBarVal, Time.deltaTime * mScrollBarSpd);
                    if (Mathf.Abs(mScrollBarDailyCopy.value - mScrollBarVal) < 0.01f)
                    {
                        mScrollBarIsClick = false;
                    }
                }
                else
                {
                    // When idle, the target follows the bar, so after the user drags it the next
                    // arrow step starts from where the bar really is.
                    mScrollBarVal = mScrollBarDailyCopy.value;
                }
            }
        }

        private float mScrollBarVal = 0;
        /// <summary>
        /// Step per arrow click, as a fraction of the full 0..1 scroll range.
        /// </summary>
        private float mScrollBarStepScale = 0.2f;
        private float mScrollBarSpd = 10f;
        /// <summary>
        /// True while an arrow-triggered scroll is easing toward mScrollBarVal.
        /// </summary>
        private bool mScrollBarIsClick = false;

        #endregion

        public void OpenWindow(string windowname)
        {
            WndMain.Instance.Hide();
            // The parameterless Show applies no normal or special filtering, so items keep
            // whatever visibility they last had.
            Show();
            // The name is resolved as a type in the BeldeVia namespace. A name that does not
            // resolve leaves this list window shown with nothing else opened.
            Type wndType = Type.GetType("BeldeVia." + windowname);
            if (wndType!=null)
            {
                EDailyCopyTaskType taskType = EDailyCopyTaskType.LSXD;
                ItemDailyCopy data;
                if (wndType.Equals(typeof(WndDailyCopyOfEndlessMode)))
                {
                    taskType = EDailyCopyTaskType.WJMS;
                    // Each branch picks the item whose TaskType equals the matching enum value
                    // cast to uint and passes its record to the detail window.
                    data = mDailyCopyList.Find((ItemDailyCopy _item) => _item.Data.TaskType.Equals((uint)taskType));
                    ToDetailWindow(Window<WndDailyCopyOfEndlessMode>.Instance, data.Data);
                }
                else if (wndType.Equals(typeof(WndDailyCopyOfDiamond)))
                {
                    taskType = EDailyCopyTaskType.ZDBN;
                    data = mDailyCopyList.Find((ItemDailyCopy _item) => _item.Data.TaskType.Equals((uint)taskType));
                    ToDetailWindow(Window<WndDailyCopyOfDiamond>.Instance, data.Data);
                }
                else if (wndType.Equals(typeof(WndDailyCopyOfEquip)))
                {
                    taskType = EDailyCopyTaskType.LSXD;
                    data = mDailyCopyList.Find((ItemDailyCopy _item) => _item.Data.TaskType.Equals((uint)taskType));
                    ToDetailWindow(Window<WndDailyCopyOfEquip>.Instance, data.Data);
                }
                else if (wndType.Equals(typeof(WndDailyCopyOfKillBossGetSpecialCoin)))
                {
                	taskType = EDailyCopyTaskType.KillBossGetSpecialCoin;
                    data = mDailyCopyList.Find((ItemDailyCopy _item) => _item.Data.TaskType.Equals((uint)taskType));
                    ToDetailWindow(Window<WndDailyCopyOfKillBossGetSpecialCoin>.Instance, data.Data);
                }
                else if (wndType.Equals(typeof(WndDailyCopyOfKillMonsterGetSpecialCoin)))
                {
                	taskType = EDailyCopyTaskType.KillMonsterGetSpecialCoin;
                    data = mDailyCopyList.Find((ItemDailyCopy _item) => _item.Data.TaskType.Equals((uint)taskType));
                    ToDetailWindow(Window<WndDailyCopyOfKillMonsterGetSpecialCoin>.Instance, data.Data);
                }
            }
        }

        /// <summary>
        /// Hides this list, opens the detail window or just shows it if it already exists, then
        /// loads the record into it; the equipment window also gets its role info. The runtime type
        /// of t is checked by name, while the window work goes through Window&lt;T&gt;.Instance.
        /// </summary>
        public static void ToDetailWindow<T>(T t, Deploy.DailyCopy data)
            where T:BaseDailyCopyDetail<T>,new()
        {
            Window<WndDailyCopy>.Instance.Hide();
            Window<T >.Instance.OpenAndShow();
            Window<T >.Instance.InitWindow(data);
            if (t.GetType().Name.Equals("WndDailyCopyOfEquip"))
            {
                t.InitRoleInfo();
            }
        }

        public UIButton GetNewbieCourseUIButton(int dailycopyid)
        {
            // Matches the item by record ID and returns its ready button, or null when no item has
            // that ID.
            ItemDailyCopy dailycopy = mDailyCopyList.Find((ItemDailyCopy _itemdailycopy) => _itemdailycopy.Data.ID == (uint)dailycopyid);
            if(dailycopy!=null)
            {
                return dailycopy.UButton("Button_ToDailyCopyReady");
            }
            return null;
        }
    }
}
