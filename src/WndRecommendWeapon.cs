/*
 * Offers a weapon recommendation after a level is lost. It takes the current level's outline,
 * picks one of its lose-ad entries at random and walks that entry's chain until it finds a weapon
 * whose value exceeds the player's current weapon of the outline's weapon type. The window then
 * shows that weapon's model, stats and price. Back and Buy both return to the main city, and Buy
 * also stores the weapon's ID in Global.BuyWeapon. If no weapon or model is found, the window
 * leaves for the main city right away.
 */
using System;
using UnityEngine;
using BeldeVia.Data;
using BeldeVia.Deploy;
using System.Collections.Generic;

namespace BeldeVia
{
	public class WndRecommendWeapon : Window<WndRecommendWeapon>
	{
		public override string	PrefabName	{ get { return "WndRecommendWeapon";	} }
		
		/// <summary>
		/// Sprite names indexed by the weapon's QualityValue, for values 0 to 4.
		/// </summary>
		public static string[]	WeaponQuality	=	new string[]
		{
			"ui_weapon_role_quality_normal",
			"ui_weapon_role_quality_uncommon",
			"ui_weapon_role_quality_rare",
			"ui_weapon_role_quality_epic",
			"ui_weapon_role_quality_legendary"
		};
		
		/// <summary>
		/// Filled once by the static initializer, so the texts use the language active when the
		/// class is first used.
		/// </summary>
		public static string[]		QualityTexts		= new string[]{
			Localization.Get("1080004"),
			Localization.Get("1080005"),
			Localization.Get("1080006"),
			Localization.Get("1080007"),
			Localization.Get("1080008")
		};
		
		/// <summary>
		/// One colour per quality, in the same order as the sprite and text arrays.
		/// </summary>
		public static Color[]		QualityColors		= new Color[]{
			new Color(0.51f,0.51f,0.51f),
			new Color(0.4f,1,0.4f),
			new Color(0,1,0.95f),
			new Color(0.66f,0.32f,1),
			new Color(1,0.66f,0.32f)
		};

		private UILabel	mLabel_Damage;
		private UILabel	mLabel_Distance;
		private UILabel	mLabel_Ammo;
		private UILabel	mLabel_DOTDMG;
		private UILabel	mLabel_FireRate;
		private UILabel	mLabel_Des;
		private UILabel	mLabel_BrevityChapter;
		private UILabel	mLabel_Name;
		private UISprite	mSprite_Quality;
		private UILabel	mLabel_FightPoint;
		private UIWidget	mWidget_WeaponPoint;
		private UILabel	mLabel_Spend;
		private UISprite	mSprite_Spend;
		private UILabel	mLabel_OriginalCost;
		private WeaponDataEntity recommendWeapon;
		/// <summary>
		/// The 3D preview model created in SetWeaponInfo. It is owned here and destroyed in
		/// OnClose.
		/// </summary>
		private GameObject	mWeaponObject					= null;

		protected override bool OnOpen()
		{
			mLabel_BrevityChapter = Label("Label_BrevityChapter");
			mSprite_Quality = Sprite("Sprite_Quality");
			mLabel_Name = Label("Label_Name");
			mWidget_WeaponPoint = UWidget("Widget_WeaponPoint");
			mLabel_Spend = Label("Label_Spend");
			mLabel_OriginalCost = Label("Label_OriginalCost");
			mLabel_Damage = Label("Label_Damage");
			mLabel_Distance	= Label("Label_Distance");
			mLabel_Ammo	= Label("Label_Ammo");
			mLabel_DOTDMG = Label("Label_DOTDMG");
			mLabel_FireRate	= Label("Label_FireRate");
			mSprite_Spend = Sprite("Sprite_Spend");
			mLabel_Des = Label("Label_Des");
			return true;
		}

		protected override bool OnShow()
		{
			SetWeaponInfo();
			return true;
		}

		protected override void OnClicked(GameObject go)
		{
			switch(go.name)
			{
                case "Button_Back":
                    BackMainCity();
                    Close();
                    break;
                // Buy unlocks nothing here. It only records the weapon ID, then leaves like Back.
                case "Button_Buy":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Pay", (int)EAudioPlayType.SE_UI);
                    BeldeVia.Data.Global.BuyWeapon = recommendWeapon.ID;
                    BackMainCity();
                    Close();
                    break;
			}
		}
		
		/// <summary>
		/// 购买之后执行操作
		/// </summary>
		private void BuyWeapon()
		{
			mWidget_WeaponPoint.gameObject.SetActive(false);
		}

		/// <summary>
		/// 购买武器成功
		/// </summary>
		private void BuyWeaponSucceed()
		{
			if (recommendWeapon.UnLockType != 2
			    && recommendWeapon.UnLockType != 4)
			{

				DataStatisticOperator.OnPurchase("buy_" + recommendWeapon.Name, 1, (int)recommendWeapon.UnLockSpend);
			}
			
			// 数据
			Singleton<GameDataManager>.Instance.UnLockWeapon(recommendWeapon.ResID, 0, recommendWeapon.HideAdd.ID, (int)recommendWeapon.HideAdd.Number);
			Singleton<GameDataManager>.Instance.EquipWeapon(recommendWeapon.ResID);
		}

		/// <summary>
		/// 回到主城界面
		/// </summary>
		private void BackMainCity()
		{
            // Sets the give-up flag, asks the main city to load via CMD_ENTERMAINCITY, and ends
            // the level's mission statistic with the reason "dead".
            BeldeVia.Data.Global.GiveUp = true;
            Message msg = new Message("CMD_ENTERMAINCITY");
            Singleton<MsgManager>.Instance.SendMessage(msg);

            DataStatisticOperator.EndMission(BeldeVia.Data.Global.LevelID.ToString(), true, "dead");
		}

		private void SetWeaponInfo()
		{
			string weaponid=string.Empty;
			// The outline row is keyed by the current level number as text.
			BeldeVia.Deploy.Outline outline = DataContainer<string, BeldeVia.Deploy.Outline>.Instance.Items[BeldeVia.Data.Global.LevelID.ToString()];
			List<string> ids= outline.losead;
			// With no lose-ad entries, or a weapon type of 0, there is nothing to recommend, so
			// the window leaves at once.
			if (ids.Count==0||outline.loseweapons==0)
			{
				BackMainCity();
				Close();
				return;
			}
			// The integer Random.Range excludes its upper bound, so the index is always between 0
			// and Count minus 1.
			int ranum = UnityEngine.Random.Range(0,ids.Count);
			string loseadid = ids [ranum];

            // The outline's loseweapons value acts as the weapon type for the chain lookup, from 1
            // to 4.
            weaponid = GetWeaponIDFromLoseAD(loseadid, outline.loseweapons);

			if(weaponid == string.Empty)
			{
				BackMainCity();
				Close();
				return;
			}
			
			recommendWeapon = new WeaponDataEntity(weaponid, 1, 1, 1, 1);
			WeaponProperty weaponProperty = Singleton<PropertyManager>.Instance.GetWeaponProperty(recommendWeapon.ResID);
			// The preview uses the weapon prefab name with "_Show" appended. If it is missing, an
			// error is logged and the window leaves.
			UnityEngine.Object obj= Singleton<ResourceManager>.Instance.LoadGameObject(weaponProperty.Prefab + "_Show");
			if(obj == null)
			{
				Debug.LogError("没有模型："+weaponProperty.Prefab + "_Show");
				Close();
				BackMainCity ();
				return;
			}

			mWeaponObject = GameObject.Instantiate(obj) as GameObject;
			mWeaponObject.layer = LayerMask.NameToLayer("UI");
			// GetComponentsInChildren also returns the root, so the root and every child end up on
			// the UI layer.
			Transform[] trans = mWeaponObject.GetComponentsInChildren<Transform>();
			foreach(Transform transt in trans)
			{
				transt.gameObject.layer = LayerMask.NameToLayer("UI");
			}
			mWeaponObject.AddComponent<ScaleAndRotate>();
			mWeaponObject.transform.parent = mWidget_WeaponPoint.transform;
			// The anchor and model offsets place the model inside the window at a fixed scale and
			// a 140-degree turn.
			mWidget_WeaponPoint.transform.localPosition = new Vector3(-1800f, 43f, -200f);
			mWeaponObject.transform.localScale = new Vector3(200f, 200f, 200f);
			mWeaponObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 140f, 0f));
			mWeaponObject.transform.localPosition = new Vector3(-750f, 0, 0f);
			
			mSprite_Quality.spriteName = WeaponQuality[recommendWeapon.QualityValue];
			mLabel_Name.text = Localization.Get(recommendWeapon.Name);
			mLabel_BrevityChapter.text = Localization.Get(recommendWeapon.Hint);
			// Damage is the sum of the four attack types, so 100 physical and 20 fire show as 120.
			mLabel_Damage.text = (recommendWeapon.PhysicalAttack + recommendWeapon.FireAttack + recommendWeapon.IceAttack +recommendWeapon.ThunderAttack).ToString();
			mLabel_Distance.text = recommendWeapon.CurrentShootDistValue + "M";
			// A magazine size of 0 shows localized text. Otherwise it shows the magazine size over
			// the maximum magazine value.
			mLabel_Ammo.text = recommendWeapon.MagazineBullets == 0 ? Localization.Get("1080010") : recommendWeapon.MagazineBullets + "/" + recommendWeapon.CurrentMaxMagazineNumLvValue;
			mLabel_DOTDMG.text = Localization.Get(DataContainer<string, BUFF>.Instance[recommendWeapon.CurrentBuffValue].Name);
			mLabel_FireRate.text = Localization.Get(recommendWeapon.ShootSpeed);
			mLabel_Des.text = Localization.Get(recommendWeapon.Description);
			
			mSprite_Spend.spriteName = WndWeaponInfo.PriceIcons[recommendWeapon.UnLockType];
			// NGUI's [s] markup strikes through the original cost, shown beside the same number as
			// the current price.
			mLabel_OriginalCost.text = string.Format("[s]{0}[/s]", recommendWeapon.UnLockSpend);
			mLabel_Spend.text = recommendWeapon.UnLockSpend.ToString();
		}

		protected override bool OnClose()
		{
			// The preview model and the window's own GameObject are both destroyed and their
			// references nulled, so nothing of this window remains after closing.
			if(mWeaponObject!=null)
			{
				GameObject.Destroy(mWeaponObject);
				mWeaponObject = null;
			}
			if(mWndObject!=null)
			{
				GameObject.Destroy(mWndObject);
				mWndObject = null;
			}
			
			return true;
		}

		protected override void OnDispose()
		{
		}

		/// <summary>
		/// Walks the lose-ad chain by recursion. Type 1 compares against the current speed weapon,
		/// 2 scope, 3 snipe and 4 near, and returns empty if the player has no weapon of that type.
		/// Any other type keeps the current value at 0. If the current value is 300 and entry A has
		/// value 200 with next B, and B has value 500, the result is B's weapon ID.
		/// </summary>
		private string GetWeaponIDFromLoseAD(string loseadid, uint weaponType)
		{
			if(weaponType == 0)
			{
				return string.Empty;
			}

			BeldeVia.Deploy.losead losead = DataContainer<string, BeldeVia.Deploy.losead>.Instance.Items[loseadid];
			uint curweaponvalue = 0;
			switch(weaponType)
			{
				case 1:
                    if (Singleton<GameDataManager>.Instance.CurSpeedWeapon != null)
                    {
                        curweaponvalue = Singleton<GameDataManager>.Instance.CurSpeedWeapon.value;
                    }
                    else
                    {
                        return string.Empty;
                    }
					break;
				case 2:
                    if (Singleton<GameDataManager>.Instance.CurScopeWeapon != null)
                    {
                        curweaponvalue = Singleton<GameDataManager>.Instance.CurScopeWeapon.value;
                    }
                    else
                    {
                        return string.Empty;
                    }
					break;
				case 3:
                    if (Singleton<GameDataManager>.Instance.CurSnipeWeapon != null)
                    {
                    curweaponvalue = Singleton<GameDataManager>.Instance.CurSnipeWeapon.value;
                    }
                    else
                    {
                        return string.Empty;
                    }
					break;
				case 4:
                    if (Singleton<GameDataManager>.Instance.CurNearWeapon != null)
                    {
                        curweaponvalue = Singleton<GameDataManager>.Instance.CurNearWeapon.value;
                    }
                    else
                    {
                        return string.Empty;
                    }
					break;
			}

            // The first entry whose value is strictly greater than the current weapon's value
            // wins. An equal value moves on along the chain.
            if (losead.value > curweaponvalue)
			{
				return losead.weaponid;
			}
			else
			{
				// A next ID of "0" ends the chain with no recommendation.
				if (losead.nextloseid != "0")
				{
					return GetWeaponIDFromLoseAD(losead.nextloseid, weaponType);
				}
				else
				{
					return string.Empty;
				}
			}
		}
	}
}
