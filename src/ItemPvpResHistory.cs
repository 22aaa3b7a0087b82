/*
 * Shows one entry of the resource-PVP battle record, either an attack the player made or a defence
 * against another player, with name, score change, tier icons, result text and up to four roles.
 * Each role slot is a DefenceRole that pairs an icon sprite with a death marker. For defence
 * entries the opponent's id is kept, so that the Revenge button can request a revenge match. On
 * success the returned data is written into PvpResManager and GameDataManager, and the game
 * switches to the resource-PVP state.
 */
using PB;
using System.Collections.Generic;
namespace BeldeVia
{
	public class ItemPvpResHistory : WindowItem
	{
		private UILabel mLabel_Name;
		private UILabel mLabel_RankChangeValue;
		private UILabel mLabel_RankValue;
		private UILabel mLabel_Result;
		private UILabel mLabel_GoldChangeValue;

		private UISprite mSprite_PVPDuanWeiAdd;
		private UISprite mSprite_PVPDuanWei;

		//記錄防守棒次時所須要用到的角色
		private UISprite mSprite_RoleIcon1, mSprite_RoleIcon2, mSprite_RoleIcon3, mSprite_RoleIcon4;
		private UISprite mSprite_RoleDead1, mSprite_RoleDead2, mSprite_RoleDead3, mSprite_RoleDead4;

		private UIButton mButton_Revenge;

		/// <summary>
		/// Set only for defence entries; Revenge sends nothing while it is still empty.
		/// </summary>
		private string EnmeyId = string.Empty;

		/// <summary>
		/// Four slots in on-screen order, filled front to back by InitInfo from the combat's role
		/// list.
		/// </summary>
		private List<DefenceRole> UseRoles = new List<DefenceRole>();
		public ItemPvpResHistory (WindowBase owner, UnityEngine.GameObject parent, string rename) : base(owner, parent, rename)
		{
			mLabel_Name = Label ("Label_Name");
			mLabel_RankChangeValue = Label ("Label_RankChangeValue");
			mLabel_RankValue = Label ("Label_RankValue");
			mLabel_Result = Label ("Label_Result");
			mLabel_GoldChangeValue = Label ("Label_GoldChangeValue");

			mSprite_PVPDuanWeiAdd = Sprite ("Sprite_PVPDuanWeiAdd");
			mSprite_PVPDuanWei = Sprite ("Sprite_PVPDuanWei");

			mSprite_RoleIcon1 = Sprite ("Sprite_RoleIcon1");
			mSprite_RoleIcon2 = Sprite ("Sprite_RoleIcon2");
			mSprite_RoleIcon3 = Sprite ("Sprite_RoleIcon3");
			mSprite_RoleIcon4 = Sprite ("Sprite_RoleIcon4");
			mSprite_RoleDead1 = Sprite ("Sprite_RoleDead1");
			mSprite_RoleDead2 = Sprite ("Sprite_RoleDead2");
			mSprite_RoleDead3 = Sprite ("Sprite_RoleDead3");
			mSprite_RoleDead4 = Sprite ("Sprite_RoleDead4");

			// Each DefenceRole clears its icon and hides its death marker on creation, so slots
			// left unfilled stay blank.
			UseRoles.Add (new DefenceRole (mSprite_RoleIcon1, mSprite_RoleDead1));
			UseRoles.Add (new DefenceRole (mSprite_RoleIcon2, mSprite_RoleDead2));
			UseRoles.Add (new DefenceRole (mSprite_RoleIcon3, mSprite_RoleDead3));
			UseRoles.Add (new DefenceRole (mSprite_RoleIcon4, mSprite_RoleDead4));

			mButton_Revenge = UButton("Button_Revenge");
		}

		public override string PrefabName {
			get {
				return "ItemPvpResHistory";
			}
		}

		protected override void OnClicked(UnityEngine.GameObject go)
		{
			switch(go.name)
			{
			case "Button_Revenge":
				Revenge(EnmeyId);
				break;
			}
			// The base handler runs for every click, including Button_Revenge.
			base.OnClicked(go);
		}

		private void Revenge(string userid)
		{

			if(userid != string.Empty)
			{
				CH_REVENGE data = new CH_REVENGE();
				data.user_id = userid;
				// The request carries only the opponent id; the result comes back through the two
				// callbacks.
				Singleton<AccountDataManager>.Instance.RequestPVPResRevenge(data, RequestRevengeSuccess, RequestRevengeFail);
			}
		}

		private void RequestRevengeSuccess(HC_REVENGE data)
		{
			// The returned data becomes PvpResManager's enemy, and its defending roles and
			// equipment replace GameDataManager's AI player collections after those are cleared.
			PVPResourcePlayerInfo pvpResData = new PVPResourcePlayerInfo(data);
			Singleton<PvpResManager>.Instance.EnemyData = pvpResData;
			Singleton<GameDataManager>.Instance.AIPlayerPvpResDataDic.Clear();
			Singleton<GameDataManager>.Instance.PVPResAIPlayerEquipment.Clear();
			Singleton<GameDataManager>.Instance.AIPlayerPvpResDataDic = pvpResData.DefenceRoles;
			Singleton<GameDataManager>.Instance.PVPResAIPlayerEquipment = pvpResData.RoleEquipment;
			// IsRevenge marks the coming match as a revenge before GameManager is reset and the
			// state changes.
			Singleton<PvpResManager>.Instance.IsRevenge = true;
			GameManager.Instance.Reset();
			
			Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_PvpResState);
		}

		/// <summary>
		/// A failed request does nothing.
		/// </summary>
		private void RequestRevengeFail()
		{

		}

		/// <summary>
		/// isAttack selects which side of the record is shown: attacks use the enemy's name, score,
		/// tier and roles, while defences use the self_ fields and keep user_id for revenge.
		/// </summary>
		public void InitInfo(bool isAttack, res_item_combat data)
		{
			if(isAttack)
			{
				// Attack entries never offer revenge.
				mButton_Revenge.gameObject.SetActive(false);
				mLabel_Name.text = data.enemy_name;
				if(data.self_jifen_change>=0)
				{
					// Non-negative changes get a plus sign in green markup, negative ones show in
					// red with their own minus sign, e.g. 15 gives "+15" and -8 gives "-8".
					mLabel_RankChangeValue.text = string.Format("[13EE42FF]+{0}[-]",data.self_jifen_change);
				}
				else
				{
					mLabel_RankChangeValue.text = string.Format("[FF0000FF]{0}[-]",data.self_jifen_change);
				}
				mLabel_RankValue.text = data.enemy_jifen.ToString();
				mLabel_Result.text = data.is_win?"you win" : "you lost";
				mLabel_GoldChangeValue.text = data.self_gold.ToString();



				mSprite_PVPDuanWeiAdd.spriteName = Singleton<GameDataManager>.Instance.GetPvpResDuanWei(data.self_duanwei);
				mSprite_PVPDuanWei.spriteName = Singleton<GameDataManager>.Instance.GetPvpResDuanWei(data.enemy_duanwei);


				int i = 0;
				foreach(var k in data.enemy_role)
				{
					UseRoles[i].SetData(k.role_id,k.is_die);
					i++;
				}

				// A won attack flagged is_active_attack replaces the result text with the
				// revenge-success message.
				if (data.is_active_attack == true && data.is_win)
				{
					mLabel_Result.text = "复仇成功";
				}

			}
			else
			{
				// Only defence entries store an id to take revenge on.
				EnmeyId = data.user_id;
				mLabel_Name.text = data.self_name;
				if(data.enemy_jifen_change>=0)
				{
					mLabel_RankChangeValue.text = string.Format("[13EE42FF]+{0}[-]",data.enemy_jifen_change);
				}
				else
				{
					mLabel_RankChangeValue.text = string.Format("[FF0000FF]{0}[-]",data.enemy_jifen_change);
				}
				mLabel_RankValue.text = data.self_jifen.ToString();
				// Here is_win is the attacker's outcome, so true reads as a lost defence.
				mLabel_Result.text = data.is_win?"you defence lose" : "you defence succcess";
				mLabel_GoldChangeValue.text = string.Empty;

				// The revenge button is hidden when the defence held, that is when is_win is
				// false.
				if(!data.is_win)
				{
					mButton_Revenge.gameObject.SetActive(false);
				}

				mSprite_PVPDuanWeiAdd.spriteName = Singleton<GameDataManager>.Instance.GetPvpResDuanWei(data.enemy_duanwei);
				mSprite_PVPDuanWei.spriteName = Singleton<GameDataManager>.Instance.GetPvpResDuanWei(data.self_duanwei);

				int i = 0;
				foreach(var k in data.self_role)
				{
					UseRoles[i].SetData(k.role_id,k.is_die);
					i++;
				}
			}
		}
	}
	/// <summary>
	/// Binds one role icon sprite to its death-marker sprite.
	/// </summary>
	public class DefenceRole
	{
		UISprite roleicon;
		UISprite roledead;

		public DefenceRole(UISprite roleIcon,UISprite roleDead)
		{
			roleicon = roleIcon;
			roledead = roleDead;

			Init ();
		}

		void Init()
		{
			roleicon.spriteName = string.Empty;
			roledead.gameObject.SetActive (false);
		}

		public void SetData(string roleid,bool isDead)
		{
			// The icon comes from a RoleDataEntity built for the role id with fixed values 1 and
			// 1; the death marker is shown only when isDead is true.
			RoleDataEntity roleData = new RoleDataEntity (roleid, 1, 1);
			roleicon.spriteName = roleData.Icon;
			roledead.gameObject.SetActive(isDead);
		}
	}
}
