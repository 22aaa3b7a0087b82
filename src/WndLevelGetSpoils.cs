/*
 * Shows a popup of earned items in a grid. While open it hides the combat window's prop effect,
 * and a mask blocks clicks until SetShowInfo has built one item per entry. HandlePause keeps time
 * running for 0.6 seconds before freezing it and allowing clicks. Closing disposes the items,
 * unfreezes time if it was frozen and shows the prop effect again.
 */
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Data;

namespace BeldeVia
{
	public class WndLevelGetSpoils : Window<WndLevelGetSpoils>
	{
		public override string PrefabName { get { return "WndLevelGetSpoils"; } }

		protected override bool OnOpen()
		{
			mGridItems = Grid("Grid_Items");
			if(WndCombat.Exist && WndCombat.Instance.PropEffect.Active)
			{
				WndCombat.Instance.PropEffect.gameObject.SetActive(false);
			}
			EnableMask();
			return true;
		}
		protected override bool OnClose()
		{

			foreach(var item in mItems)
				item.Dispose();
			mItems.Clear();

		    // Time is unfrozen only when HandlePause froze it.
		    if (mPause)
		        Time.timeScale = 1;

			if (WndCombat.Exist)
			{
				WndCombat.Instance.PropEffect.gameObject.SetActive(true);
			}
			return true;
		}

		protected override void OnClicked(GameObject go)
		{
			switch(go.name)
			{
			case "Button_Black":
				// Clicks are ignored while HandlePause is waiting to freeze time.
				if (mCanClick)
				{
					// With the weapon recommendation window open, closing also gives up the level
					// and returns to the main city.
					if (WndRecommendWeapon.Exist)
					{
						WndRecommendWeapon.Instance.Close();
						BackMainCity();
						Close();
					}
					else
					{
						Close();
					}
				}
				break;
			}
		}
		
		void BackMainCity()
		{
			Global.GiveUp = true;
			Message msg = new Message("CMD_ENTERMAINCITY");
			MsgManager.Instance.SendMessage(msg);
			DataStatisticOperator.EndMission(Data.Global.LevelID.ToString(), true, "dead");
		}
		
		/// <summary> 设置战斗结束窗口显示信息 </summary>
		public void SetShowInfo(string[] icons, string[] qualitys, string[] names, uint[] nums,
		                        int cellWidth = 260, int cellHeigeht = 200, int columnLimit = 0,
		                        int posX = 0,  int posY = 0, int posZ = 0)
		{
			UpdateGridField(cellWidth, cellHeigeht, columnLimit, new Vector3(posX, posY, posZ));
			AudioManager.Instance.Play("Audio_ShowBox_GetGoods",3);

			// The four arrays are read in parallel by index, so each must be at least as long as
			// icons.
			for (int i = 0; i < icons.Length; ++i)
			{
				ItemGetSpoils item = new ItemGetSpoils(this, mGridItems.gameObject, null, icons[i], qualitys[i], names[i], nums[i]);
				mItems.Add(item);
			}

		    EnableMask(false);
		}

        public void HandlePause()
        {
            mPause = true;
            mCanClick = false;
            // Time runs at normal speed for 0.6 seconds, then the mask drops, clicks are allowed
            // and time stops.
            Time.timeScale = 1;
			TimerManager.Instance.AddTimer(0.6f, false, 0, (object[] obj) =>
			{
				EnableMask(false);
				mCanClick = true;
				Time.timeScale = 0;
			});
        }

	    #region 方便UI设置，加入Grid自动布局方法
		/// <summary> 更新Grid自动布局参数 </summary>
		public void UpdateGridField(int cellWidth, int cellHeigeht, int columnLimit, Vector3 pos)
		{
			mGridItems.transform.localPosition = pos;
			mGridItems.cellWidth = cellWidth;
			mGridItems.cellHeight = cellHeigeht;
			mGridItems.maxPerLine = columnLimit;
		}
		#endregion

		#region 进入场景界面前，禁止点击底层界面的代码处理
		public Transform Mask
		{
			get
			{
				if (mMask == null)
				{
					// Looked up once under the window object and cached.
					mMask = mWndObject.transform.Find("Anchor/Mask");
				}
				return mMask;
			}
		}

		void EnableMask(bool enable = true)
		{
			Mask.gameObject.SetActive(enable);
		}
		#endregion

		private List<ItemGetSpoils> mItems = new List<ItemGetSpoils>();
		private UIGrid mGridItems;
		private Transform mMask;
		private bool mPause = false; //是否停止时间
		private bool mCanClick = true;
	}
}
