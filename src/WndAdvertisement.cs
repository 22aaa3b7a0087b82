/*
 * Shows the ad gift-bag popups, one widget for each entry of AdWidgetNames, and runs their
 * purchases. Opening hides all widgets and the discount badges for bags 0 and 7, and turns off the
 * role and weapon preview cameras and the level select effect; closing turns these back on unless
 * WndLevelGetSpoils exists. A buy click stores the bag index and calls BuyAdGiftBag, which charges
 * real money or diamonds according to the AD record's Price. On success it calls either the
 * callback stored by ShowWidget or BuyAdGiftBagSucceed. BuyAdGiftBagSucceed grants the bag's
 * weapons, roles, gold and items, records the purchase and refreshes the main window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
	public class WndAdvertisement : Window<WndAdvertisement>
	{
		// 广告礼包之后 需要执行的代码块
		Action mBuyAdGiftCallBack;
		int mAdGiftBagIndex;

		/// <summary>
		/// -1 means no main-window gift bag is marked as bought; the value is kept between
		/// purchases until a click or the setter changes it.
		/// </summary>
		int mBuyWndMainGiftIndex = -1;

		public static string[] AdWidgetNames = 
		{
			"Widget_Ad#0",
			"Widget_Ad#1",
			"Widget_Ad#2",
			"Widget_Ad#3",
			"Widget_Ad#4",
			"Widget_Ad#5",
			"Widget_Ad#6",
			"Widget_Ad#7",
			"Widget_Ad#8",
		};

		UIWidget mWidget_Discount0;
		UILabel mLabel_DiscountTime0;
		UIWidget mWidget_Discount7;
		UILabel mLabel_DiscountTime7;

		public override string PrefabName
		{
			get { return "WndAdvertisement"; }
		}

		public int BuyWndMainGiftIndex { set { mBuyWndMainGiftIndex = value; } }

		protected override bool OnOpen()
		{
			HideAllWidget();
			mWidget_Discount0 = UWidget("Widget_Discount#0");
			mLabel_DiscountTime0 = Label("Label_DiscountTime#0");

			mWidget_Discount7 = UWidget("Widget_Discount#7");
			mLabel_DiscountTime7 = Label("Label_DiscountTime#7");

			mWidget_Discount0.gameObject.SetActive(false);
			mWidget_Discount7.gameObject.SetActive(false);

			if ((Window<WndRole>.Exist))
			{
				Window<WndRole>.Instance.ViewCamera.SetActive(false);
			}
			if ((WndWeapon.Exist))
			{
				WndWeapon.Instance.ViewCamera.SetActive(false);
			}
			if ((Window<WndLevel>.Exist) && Window<WndLevel>.Instance.IsVisible)
			{
				Window<WndLevel>.Instance.SelectEffect.gameObject.SetActive(false);
			}
			return true;
		}

		protected override bool OnClose()
		{
			if ((Window<WndRole>.Exist) && !(Window<WndLevelGetSpoils>.Exist))
			{
				Window<WndRole>.Instance.ViewCamera.SetActive(true);
			}
			if ((WndWeapon.Exist) && !(Window<WndLevelGetSpoils>.Exist))
			{
				WndWeapon.Instance.ViewCamera.SetActive(true);
			}
			if ((Window<WndLevel>.Exist) && Window<WndLevel>.Instance.IsVisible)
			{
				Window<WndLevel>.Instance.SelectEffect.gameObject.SetActive(true);
			}
			return true;
		}

		protected override void OnClicked(GameObject go)
		{
			int seperatorIndex = go.name.IndexOf('#');

			switch (go.name)
			{
				// Bags 0 and 1 belong to the TeachManeger step flow: closing or buying ends the
				// current step and begins step 2 without closing the window.
				case "Button_CloseAd#0":
					ShowWidget("Widget_Ad#0", false);
					Singleton<TeachManeger>.Instance.SendStepEndMsg();
					Singleton<TeachManeger>.Instance.SendStepBeginMsg(2);
					break;
				// BuyAdGiftBag runs before ShowWidget because ShowWidget also replaces the stored
				// callback, here with null.
				case "Button_BuyAd#0":
					mAdGiftBagIndex = 0;
					mBuyWndMainGiftIndex = 2;
					BuyAdGiftBag();
					ShowWidget("Widget_Ad#0", false);
					Singleton<TeachManeger>.Instance.SendStepEndMsg();
					Singleton<TeachManeger>.Instance.SendStepBeginMsg(2);
					break;
				case "Button_CloseAd#1":
					ShowWidget("Widget_Ad#1", false);
					Singleton<TeachManeger>.Instance.SendStepEndMsg();
					Singleton<TeachManeger>.Instance.SendStepBeginMsg(2);
					break;
				case "Button_BuyAd#1":
					mAdGiftBagIndex = 1;
					mBuyWndMainGiftIndex = 0;
					BuyAdGiftBag();
					Singleton<TeachManeger>.Instance.SendStepEndMsg();
					Singleton<TeachManeger>.Instance.SendStepBeginMsg(2);
					break;
				default:
					// Splits the name at '#': "Button_BuyAd#7" gives goName "Button_BuyAd" and
					// index 7, which also marks main-window gift 2; every other close or buy
					// button here closes the whole window.
					string goName = go.name.Substring(0, seperatorIndex);
					int index = Convert.ToInt32(go.name.Substring(seperatorIndex + 1, go.name.Length - seperatorIndex - 1));
					if (goName == "Button_CloseAd")
					{
						Close();
					}
					else if (goName == "Button_BuyAd")
					{
						mAdGiftBagIndex = index;
						if (mAdGiftBagIndex == 7)
						{
							mBuyWndMainGiftIndex = 2;
						}
						BuyAdGiftBag();
						Close();
					}
					break;
			}
		}

		public void HideAllWidget()
		{
			for (int i = 0; i < AdWidgetNames.Length; i++)
			{
				UWidget(AdWidgetNames[i]).gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Every call replaces the stored purchase callback, so a call with no callback clears one
		/// set earlier.
		/// </summary>
		public void ShowWidget(string widgetName, bool active, Action callback = null)
		{
			UWidget(widgetName).gameObject.SetActive(active);
			mBuyAdGiftCallBack = callback;
		}

		void BuyAdGiftBagSucceed()
		{
			// Reads the bag by mAdGiftBagIndex at success time, so the index must still be the one
			// set when the purchase started.
			AD d = DataContainer<string, AD>.Instance[mAdGiftBagIndex.ToString()];

			// 购买成功的东西用图片集合展示
			List<string> icon = new List<string>();
			// 索引对应的名字
			List<string> names = new List<string>();
			// 索引对应的品质
			List<string> qualitys = new List<string>();
			// 索引对应的数量
			List<uint> nums = new List<uint>();
			// Every weapon is added to the reward lists, but the weapon window's item is marked
			// unlocked only when UnLockWeapon returns true; roles below follow the same rule.
			foreach (string weaponId in d.Weapons)
			{
				// 解锁物品
				if (Singleton<GameDataManager>.Instance.UnLockWeapon(weaponId))
				{
					// WndWeapon中解锁新武器
					if ((WndWeapon.Exist))
					{
						ItemWeapon item = WndWeapon.Instance.GetItemWeaponForResID(weaponId);
						if (item != null)
						{
							item.SetUnLockState(0);
						}
					}
				}
				WeaponDataEntity d2 = new WeaponDataEntity(weaponId);
				icon.Add(d2.Icon);
				qualitys.Add(WndLuckDraw.GetQualitySpriteName(d2._WEAPON));
				names.Add(Localization.Get(d2.Name));
				nums.Add(1);
			}
			foreach (string roleId in d.Roles)
			{
				// 解锁角色信息
				if (Singleton<GameDataManager>.Instance.UnLockRole(roleId))
				{
					if ((Window<WndRole>.Exist))
					{
						ItemRole item = Window<WndRole>.Instance.GetItemRoleForResID(roleId);
						if (item != null)
						{
							item.SetUnLockState(0);
						}
					}
				}
				RoleDataEntity role = new RoleDataEntity(roleId);
				icon.Add(role.AvatarIcon);
				qualitys.Add(WndLuckDraw.GetQualitySpriteName(role._ROLE));
				names.Add(Localization.Get(role.Name));
				nums.Add(1);
			}

			// Gold is always added, but a reward entry appears only for a non-zero amount.
			Singleton<GameDataManager>.Instance.AddGold(d.Gold);
			if (d.Gold != 0)
			{
				icon.Add("ui_hud_js_jb");
				qualitys.Add(WndLuckDraw.GetQualitySpriteName(DataContainer<string, ITEM_MAP>.Instance["1"]));
				names.Add(Localization.Get("1320001"));
				nums.Add(d.Gold);
			}


			foreach (Deploy.ItemInitialInfo item in d.Items)
			{
				// Item ID "2" is treated as diamonds and added directly; any other ID goes into
				// the prop bag through the map's BagItemResID.
				ITEM_MAP map = DataContainer<string, ITEM_MAP>.Instance.Items[item.ID];
				if (item.ID == "2")
				{
					Singleton<GameDataManager>.Instance.AddDiamond(item.Number);
					icon.Add("ui_hud_js_zs");
					qualitys.Add(WndLuckDraw.GetQualitySpriteName(DataContainer<string, ITEM_MAP>.Instance["2"]));
					names.Add(Localization.Get("1320002"));
					nums.Add(item.Number);
				}
				else
				{
					// 道具背包中加道具
					Singleton<GameDataManager>.Instance.AddPropByID(map.BagItemResID, item.Number);
					icon.Add(map.IconValue);
					qualitys.Add(WndLuckDraw.GetQualitySpriteName(map));
					names.Add(Localization.Get(map.Name));
					nums.Add(item.Number);
				}
			}

			Singleton<GameDataManager>.Instance.BugAdvertisement(d);

			// Marks the main-window gift bag as bought only when a buy click or the setter
			// supplied an index.
			if (mBuyWndMainGiftIndex != -1)
			{
				Singleton<GameDataManager>.Instance.BuyWndMianGiftBag(mBuyWndMainGiftIndex);
			}

			// WndMain中设置金钱数量
			if (WndMain.Exist)
			{
				WndMain.Instance.SetPlayerGold();
				WndMain.Instance.SetPlayerDiamond();
				WndMain.Instance.InitGiftButton();
			}

			DataStatisticOperator.OnPurchase(d.Name, 1, (int)d.Price);
		}

		/// <summary>
		/// 购买礼包 使用充值 或 使用钻石
		/// </summary>
		void BuyAdGiftBag()
		{
			AD d = DataContainer<string, AD>.Instance[mAdGiftBagIndex.ToString()];

			if (d == null)
			{
				return;
			}

			// A Price of 0 means real-money billing through the bag's SDKId; any other Price is
			// charged in diamonds.
			if (d.Price == 0)
			{
				CmBillingManager.billingSucceed = (mBuyAdGiftCallBack == null) ? BuyAdGiftBagSucceed : mBuyAdGiftCallBack;
				CmBillingManager.Billing(d.SDKId, false);
			}
			else
			{
				// Bags 0 and 7 cost 40% while AwardCurTime[1] is 0, truncated to a whole number:
				// 25 diamonds becomes 10, and 33 becomes 13.
				if (mAdGiftBagIndex == 0 || mAdGiftBagIndex == 7)
				{
					if (GameDataManager.Instance.AwardCurTime[1] == 0)
					{
						// BuyAdGiftBag is passed as CostDiamond's second callback in each diamond
						// branch.
						GameDataManager.Instance.CostDiamond((uint)(d.Price * 0.4f),
														(mBuyAdGiftCallBack == null) ? BuyAdGiftBagSucceed : mBuyAdGiftCallBack, BuyAdGiftBag);
					}
					else
					{
						GameDataManager.Instance.CostDiamond(d.Price,
														(mBuyAdGiftCallBack == null) ? BuyAdGiftBagSucceed : mBuyAdGiftCallBack, BuyAdGiftBag);
					}
				}
				else
				{
					GameDataManager.Instance.CostDiamond(d.Price,
													(mBuyAdGiftCallBack == null) ? BuyAdGiftBagSucceed : mBuyAdGiftCallBack, BuyAdGiftBag);
				}
			}

		}

		/// <summary>
		/// Only indexes 0 and 7 have badges; a time of zero or less hides the badge, and any other
		/// time shows and formats it.
		/// </summary>
		public void SetDiscount(int time, int index)
		{
			if (index == 0)
			{
				if (time <= 0)
				{
					mWidget_Discount0.gameObject.SetActive(false);
				}
				else
				{
					mWidget_Discount0.gameObject.SetActive(true);
					mLabel_DiscountTime0.text = UIHelper.FormatTime(time);
				}
			}
			if (index == 7)
			{
				if (time <= 0)
				{
					mWidget_Discount7.gameObject.SetActive(false);
				}
				else
				{
					mWidget_Discount7.gameObject.SetActive(true);
					mLabel_DiscountTime7.text = UIHelper.FormatTime(time);
				}
			}
		}

		/// <summary>
		/// Only badges already shown are updated; a time of exactly 0 hides them, and any other
		/// value is formatted.
		/// </summary>
		public void UpdateDiscountTime(int time)
		{
			if (mWidget_Discount0.gameObject.activeSelf)
			{
				if (time == 0)
				{
					mWidget_Discount0.gameObject.SetActive(false);
				}
				else
				{
					mLabel_DiscountTime0.text = UIHelper.FormatTime(time);
				}
			}
			if (mWidget_Discount7.gameObject.activeSelf)
			{
				if (time == 0)
				{
					mWidget_Discount7.gameObject.SetActive(false);
				}
				else
				{
					mLabel_DiscountTime7.text = UIHelper.FormatTime(time);
				}
			}
		}
	}
}
