/*
 * Shows one opponent entry in the PVP ranking list and, when its Button_Go is clicked, prepares
 * and starts a PVP match against that opponent. InitInfo converts the protocol-buffer byte fields
 * of an item_pvp into labels, a nationality flag and a role avatar. It also keeps the opponent's
 * ids, dash-separated level strings, equipment string and rank in fields. StartPvpCopy later reads
 * those fields: it checks the game-server connection and the remaining challenges, writes role,
 * weapon and equipment data into GameDataManager, fills the shared PvpCombat record and switches
 * to the PVP game state. When no challenge is available, ShowPurchaseTimesPromptBox offers to buy
 * more with gold or diamonds, so InitInfo has to run before the button is clicked.
 */
using System;
using System.Collections.Generic;
using PB;
using BeldeVia.Deploy;
namespace BeldeVia
{
	public class ItemPvpPlayer : WindowItem
	{
		private UISprite mSprite_Icon;
		private UISprite mSprite_Gj;

		private UILabel mLabel_Name;
		private UILabel mLabel_Lv;
		private UILabel mLabel_Ranking;

		/// <summary>
		/// Opponent's user id, written into PvpCombat as enemy_user_id when the match starts.
		/// </summary>
		private string mUser_Id;
		//角色模板Id
		private string mRole_Id;
		/// <summary>
		/// Dash-separated role levels; StartPvpCopy reads the first two parts, e.g. "3-5" gives 3
		/// and 5.
		/// </summary>
		private string mRole_Lv;
		//武器模板Id
		private string mWeapon_Id;
		/// <summary>
		/// Dash-separated weapon levels; StartPvpCopy reads four parts, e.g. "2-1-0-4" gives 2, 1,
		/// 0 and 4.
		/// </summary>
		private string mWeapon_Lv;
		/// <summary>
		/// Opponent's equipment as one string, parsed by StringToCurEquip when the match starts.
		/// </summary>
		private string mRoleEquips;

		/// <summary>
		/// Opponent's rank, handed to PvpManager.EnemyRank when the match starts.
		/// </summary>
		private int mRank;

		/// <summary>
		/// Child widgets are looked up by name in the item's prefab once, here; InitInfo and
		/// StartPvpCopy reuse them.
		/// </summary>
		public ItemPvpPlayer(WindowBase owner, UnityEngine.GameObject parent, string rename) : base(owner, parent, rename)
		{
			mSprite_Icon = Sprite("Sprite_Icon");
			mSprite_Gj = Sprite("Sprite_Gj");

			mLabel_Name = Label("Label_Name");
			mLabel_Lv = Label("Label_Lv");
			mLabel_Ranking = Label("Label_Ranking");
		}

		public override string PrefabName
		{
			get { return "ItemPvpPlayer"; }
		}
		public static string[] Roles = new string[] {"4","1","2","6","5","8","7","11","12"};
		//狙击
		public static string[] SnipeWeapons = new string[]
		{ "WQ04002", "WQ18002", "WQ09001" };
		//瞄准
		public static string[] ScopeWeapons = new string[]
		{ "WQ02001", "WQ20001", "WQ11001"};
		//突击
		public static string[] SpeedWeapons = new string[]
		{ "WQ19002", "WQ03001", "WQ12003", "WQ05001" };
		//近战
		public static string[] NearWeapons = new string[]
		{ "WQ14003", "WQ17002"};
		public static bool[] Haves = new bool[]{true,false,true,true,false,true,false,true,false,false,true,true};
		
		public void InitInfo(PB.item_pvp item)
		{
			// Name, nationality and ids arrive as protocol-buffer byte arrays and are converted to
			// strings before use.
			mLabel_Name.text = Helper.ConvertByteArrayToStringForProtocolBuffer(item.name);
			mLabel_Lv.text = "LV:" + item.level.ToString();
			mLabel_Ranking.text = Localization.Get("1000064") + " "+ item.rank.ToString();

			BeldeVia.Deploy.Country country = Singleton<GameDataManager>.Instance.GetCountryByName(Helper.ConvertByteArrayToStringForProtocolBuffer(item.nationality));
			// An unknown nationality leaves the flag sprite blank.
			if (country != null)
			{
				mSprite_Gj.spriteName = country.Icon;
			}
			else
			{
				mSprite_Gj.spriteName = string.Empty;
			}

			mUser_Id = Helper.ConvertByteArrayToStringForProtocolBuffer(item.user_id);
			mRole_Id = Helper.ConvertByteArrayToStringForProtocolBuffer(item.role.id);
			mRole_Lv = Helper.ConvertByteArrayToStringForProtocolBuffer(item.role.lv);
			mWeapon_Id = Helper.ConvertByteArrayToStringForProtocolBuffer(item.weapon.id);
			mWeapon_Lv = Helper.ConvertByteArrayToStringForProtocolBuffer(item.weapon.lv);
			mRoleEquips = Helper.ConvertByteArrayToStringForProtocolBuffer(item.role.equip);
			// The avatar comes from the ROLE table, keyed by the opponent's role id.
			mSprite_Icon.spriteName = DataContainer<string, Deploy.ROLE>.Instance[mRole_Id].AvatarIcon;
			mRank = item.rank;
		}
		
		private void HidePromptBox()
		{
			// Shared callback for both buttons of the disconnection prompt.
			Window<WndPromptBox>.Instance.Hide();
		}

		protected override void OnClicked(UnityEngine.GameObject go)
		{
			// Only Button_Go reacts; every other click is ignored.
			switch(go.name)
			{
			case "Button_Go":
				StartPvpCopy();
				break;

			default:
				break;
			}
		}

		private void StartPvpCopy()
		{
			// Without a game-server connection no match data is written; a prompt box is shown
			// instead.
			if(!CPackageTransceiver.GameServer.IsConnected)
			{
				// The prompt window is opened only when it does not exist yet, so SettingPanel has
				// an instance to configure.
				if(!Window<WndPromptBox>.Exist)
				{
					Window<WndPromptBox>.Instance.Open(true);
				}

				Window<WndPromptBox>.Instance.SettingPanel(Localization.Get("1140023"),Localization.Get("1140024"),HidePromptBox,HidePromptBox,"确定");
				Window<WndPromptBox>.Instance.Show();
				return;
			}


			// When ChallengePvpCopy returns false, the purchase prompt is shown and nothing below
			// runs.
			if(!Singleton<GameDataManager>.Instance.ChallengePvpCopy())
			{
				ShowPurchaseTimesPromptBox();
				return;
			}

			//设定玩家自己信息
			//武器
			Singleton<GameDataManager>.Instance.EquipWeapon(Window<WndPvpRanking>.Instance.CurSelWeapon);
			//等级
			string[] e_role_lvs = mRole_Lv.Split('-');
			// PvpRole is set from the opponent's role id and the first two parts of mRole_Lv, e.g.
			// "3-5" gives SetRoleData(id, 3, 5).
			Singleton<GameDataManager>.Instance.PvpRole.SetRoleData(mRole_Id, Convert.ToUInt32(e_role_lvs[0]), Convert.ToUInt32(e_role_lvs[1]));

			//设定敌方信息
			//武器
			BeldeVia.Deploy.WEAPON weapon = DataContainer<string, BeldeVia.Deploy.WEAPON>.Instance[mWeapon_Id];

			//清除武器
			Singleton<GameDataManager>.Instance.PvpSnipeWeapon.SetWeaponData(false,null ,1, 1, 1, 1);
			Singleton<GameDataManager>.Instance.PvpScopeWeapon.SetWeaponData(false,null ,1, 1, 1, 1);
			Singleton<GameDataManager>.Instance.PvpSpeedWeapon.SetWeaponData(false,null ,1, 1, 1, 1);
			Singleton<GameDataManager>.Instance.PvpNearWeapon.SetWeaponData(false,null ,1, 1, 1, 1);

			// All four PVP weapon slots were disabled just above, so after this switch only the
			// slot matching the opponent's weapon Type is enabled, with the four level parts; e.g.
			// a near weapon with "2-1-0-4" fills PvpNearWeapon with 2, 1, 0, 4. A Type outside
			// these four cases leaves every slot disabled.
			string[] e_weapon_lvs = mWeapon_Lv.Split('-');
			switch (weapon.Type)
			{
			case WeaponType.EWT_Near:
				Singleton<GameDataManager>.Instance.PvpNearWeapon.SetWeaponData(true, mWeapon_Id, Convert.ToUInt32(e_weapon_lvs[0]),
					Convert.ToUInt32(e_weapon_lvs[1]), Convert.ToUInt32(e_weapon_lvs[2]), Convert.ToUInt32(e_weapon_lvs[3]));
				break;
			case WeaponType.EWT_Scope:
				Singleton<GameDataManager>.Instance.PvpScopeWeapon.SetWeaponData(true, mWeapon_Id, Convert.ToUInt32(e_weapon_lvs[0]),
					Convert.ToUInt32(e_weapon_lvs[1]), Convert.ToUInt32(e_weapon_lvs[2]), Convert.ToUInt32(e_weapon_lvs[3]));
				break;
			case WeaponType.EWT_Snipe:
				Singleton<GameDataManager>.Instance.PvpSnipeWeapon.SetWeaponData(true, mWeapon_Id, Convert.ToUInt32(e_weapon_lvs[0]),
					Convert.ToUInt32(e_weapon_lvs[1]), Convert.ToUInt32(e_weapon_lvs[2]), Convert.ToUInt32(e_weapon_lvs[3]));
				break;
			case WeaponType.EWT_Speed:
				Singleton<GameDataManager>.Instance.PvpSpeedWeapon.SetWeaponData(true, mWeapon_Id, Convert.ToUInt32(e_weapon_lvs[0]),
					Convert.ToUInt32(e_weapon_lvs[1]), Convert.ToUInt32(e_weapon_lvs[2]), Convert.ToUInt32(e_weapon_lvs[3]));
				break;
			}
			
			//设定装备
			Singleton<GameDataManager>.Instance.PvpEquipments.Clear();
			// PvpEquipments is cleared first so earlier opponents' gear does not remain; each
			// parsed entry keeps only its ID and EquipLvID and is rebuilt with fixed values 1 and
			// 0 for the other two arguments.
			List<EquipmentDataEntity> es = Singleton<AccountDataManagerHelper>.Instance.StringToCurEquip(mRoleEquips);
			for (int i = 0; i < es.Count; i++)
			{
				EquipmentDataEntity e = new EquipmentDataEntity(es[i].ID, es[i].EquipLvID, 1, 0);
				Singleton<GameDataManager>.Instance.PvpEquipments.Add(e);
			}

			//战斗数据
			item_combat combat = Singleton<PvpManager>.Instance.PvpCombat;
			// The shared PvpCombat record receives both sides: the player's own id, name, current
			// role and the weapon selected in WndPvpRanking, and the opponent's id, name, role and
			// weapon.
			combat.user_id = Helper.ConvertStringToByteArrayForProtocolBuffer(Singleton<AccountDataManager>.Instance.User_id);
			combat.user_name = Helper.ConvertStringToByteArrayForProtocolBuffer(Singleton<GameDataManager>.Instance.PlayerName);
			combat.enemy_user_id = Helper.ConvertStringToByteArrayForProtocolBuffer(mUser_Id);
			// The enemy name is read back from the label text that InitInfo set.
			combat.enemy_name = Helper.ConvertStringToByteArrayForProtocolBuffer(mLabel_Name.text);
			combat.enemy_role_id = Helper.ConvertStringToByteArrayForProtocolBuffer(mRole_Id);
			combat.enemy_weapon_id = Helper.ConvertStringToByteArrayForProtocolBuffer(mWeapon_Id);
			combat.self_role_id = Helper.ConvertStringToByteArrayForProtocolBuffer(Singleton<GameDataManager>.Instance.CurRole.ResID);
			combat.self_weapon_id = Helper.ConvertStringToByteArrayForProtocolBuffer(Window<WndPvpRanking>.Instance.CurSelWeapon.ResID);
			Singleton<PvpManager>.Instance.EnemyRank = mRank;
			
			// GameManager is reset before the switch to EGST_PvpState starts the match.
			GameManager.Instance.Reset();
			Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_PvpState);
		}

		/// <summary>
		/// Fills the prompt box with either a purchase offer or a plain message and then shows it;
		/// the limit and costs come from the PLAYER table row "normal".
		/// </summary>
		protected void ShowPurchaseTimesPromptBox()
		{
            string character = "normal";
            Deploy.PLAYER playerBaseData = DataContainer<string, Deploy.PLAYER>.Instance[character];

			// Empty callback passed to the prompt box as an extra action.
			Action callback_left = ()=>
			{};

			int curPurchaseTimes = Singleton<GameDataManager>.Instance.PvpCopyPurchaseTimes;
			// The offer appears only while the purchase count is below MaxPvpPurchaseTimes and
			// PvpCopyPurchaseRecord is above zero; otherwise the plain message branch runs.
			if(curPurchaseTimes < playerBaseData.MaxPvpPurchaseTimes && Singleton<GameDataManager>.Instance.PvpCopyPurchaseRecord > 0)
			{
				uint amount = Singleton<GameDataManager>.Instance.PvpCopyPurchaseRecord;

				int index = curPurchaseTimes;
				// The cost is picked by how many purchases were made so far, e.g. after 2
				// purchases the third entry of PvpTimesPurchaseCost applies.
				uint needAmount = playerBaseData.PvpTimesPurchaseCost[index];

				string needItemName = Localization.Get("1140001");

				// The message is formatted with the cost, the currency name and the
				// PvpCopyPurchaseRecord amount.
				string str_msg = string.Format(Localization.Get("1250023"), needAmount, needItemName, amount);

				// Confirming hides the box, then pays in diamonds when PvpTimesPurchaseCostType is
				// 2 and in gold otherwise; only the payment callback calls PurchasePvpCopy and
				// posts UI_RefreshWndPvpRanking.
				Action callback_right = ()=>
					{
						Window<WndPromptBox>.Instance.Hide();

						// cost gold or diamond
						if(playerBaseData.PvpTimesPurchaseCostType == 2)
						{
							Singleton<GameDataManager>.Instance.CostDiamond(needAmount, 
								() =>
								{
									Singleton<GameDataManager>.Instance.PurchasePvpCopy();
									Singleton<MsgManager>.Instance.PostMessage(new Message("UI_RefreshWndPvpRanking"));
								});
						}
						else
						{
							Singleton<GameDataManager>.Instance.CostGold(needAmount,
								() =>
								{
									Singleton<GameDataManager>.Instance.PurchasePvpCopy();
									Singleton<MsgManager>.Instance.PostMessage(new Message("UI_RefreshWndPvpRanking"));
								});
						}
					};

				Action CloseBox = ()=>
					{
						Window<WndPromptBox>.Instance.Hide();
					};

				Window<WndPromptBox>.Instance.SettingPanel(Localization.Get("1250022"),
					str_msg,
					callback_right,
					CloseBox,callback_left,Localization.Get("1250024"),Localization.Get("1250025"));
			}
			else
			{
				Action CloseBox = ()=>
					{
						Window<WndPromptBox>.Instance.Hide();
					};
				// Without an offer the box shows a fixed message, and its button only closes it.
				Window<WndPromptBox>.Instance.SettingPanel(Localization.Get("1250022"),
					Localization.Get("1000023"),
					CloseBox,callback_left,Localization.Get("1250024"));
			}

			// Both branches share this Show call.
			Window<WndPromptBox>.Instance.Show();
		}
	}
}
