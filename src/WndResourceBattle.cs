/*
 * Runs matchmaking for the resource PvP mode. PVPResourcePlayerInfo flattens three kinds of server
 * reply into one display model. WndResourceBattle shows the local player, built from
 * PvpResMainManager.SelfRankData, beside placeholder opponent fields. The Match button toggles
 * between starting and cancelling a match request, and an external caller must drive Update with a
 * frame delta to run the elapsed-time label. When a match reply arrives while still matching, the
 * screen locks the Match button, fills in the opponent, publishes the opponent's roles and
 * equipment to PvpResManager and GameDataManager, and schedules the switch into the fight state
 * through TimerManager.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// Display model for one player's resource PvP record; when a reply's result is nonzero, every
    /// field keeps its default of empty strings, zeros and empty dictionaries.
    /// </summary>
    public class PVPResourcePlayerInfo
    {
        public string mUser_id = string.Empty;
        public string mName=string.Empty;
        public int mWin;
        public int mLose;
        public float mWinRate;
        public int mRankValue;
        public int mRank;
        public Dictionary<RoleDataEntity, WeaponDataEntity> DefenceRoles = new Dictionary<RoleDataEntity, WeaponDataEntity>();
        public Dictionary<string, List<EquipmentDataEntity>> RoleEquipment = new Dictionary<string, List<EquipmentDataEntity>>();
        public string DuanWeiString = string.Empty;
        /// <summary>
        /// Built from a revenge reply, which includes the defending roles.
        /// </summary>
        public PVPResourcePlayerInfo(PB.HC_REVENGE data)
        {
            if (data.result == 0)
            {
                mUser_id = data.user_id;
                mName = string.Empty;
                mWin = data.num_win;
                mLose = data.num_lost;
                int total = data.num_win + data.num_lost;
                // Win rate as a percentage: 3 wins and 1 loss give 75, and a player with no games
                // gets 0 rather than a division by zero.
                mWinRate = total > 0 ? (float)data.num_win / total * 100 : 0;
                mRankValue = data.jifen;
                mRank = data.rank;  
                DuanWeiString = GameDataManager.Instance.GetPvpResDuanWei(data.num_win,data.rank);
                // Role and skill levels arrive as strings and are parsed with uint.Parse, which
                // throws on non-numeric text; weapon levels are cast from their numeric fields.
                foreach (PB.res_item_role role in data.role_defend)
                {
                    RoleDataEntity roleDataEntity = new RoleDataEntity(role.role_id, uint.Parse(role.role_lv), uint.Parse(role.skill_lv));
                    WeaponDataEntity weaponDataEntity = new WeaponDataEntity(role.weapon_id, (uint)role.weapon_lv_attack, (uint)role.weapon_lv_maxmagazine, (uint)role.weapon_lv_shootdist, (uint)role.weapon_lv_buff);
                    DefenceRoles.Add(roleDataEntity, weaponDataEntity);
                    // Dictionary.Add throws if two defending entries share a role_id, because
                    // RoleEquipment is keyed by that id.
                    RoleEquipment.Add(role.role_id, Singleton<AccountDataManagerHelper>.Instance.StringToCurEquip(role.equipment));
                }
            } 
        }

        /// <summary>
        /// Same mapping as the revenge constructor, applied to the match-start reply that describes
        /// the opponent.
        /// </summary>
        public PVPResourcePlayerInfo(PB.HC_START_RESCOMBAT data)
        {
            if (data.result == 0)
            {
                mUser_id = data.user_id;
                mName = string.Empty;
                mWin = data.num_win;
                mLose = data.num_lost;
                int total = data.num_win + data.num_lost;
                mWinRate = total > 0 ? (float)data.num_win / total * 100 : 0;
                mRankValue = data.jifen;
                mRank = data.rank;
                DuanWeiString = GameDataManager.Instance.GetPvpResDuanWei(data.num_win, data.rank);
                foreach (PB.res_item_role role in data.role_defend)
                {
                    RoleDataEntity roleDataEntity = new RoleDataEntity(role.role_id,uint.Parse(role.role_lv), uint.Parse(role.skill_lv));
                    WeaponDataEntity weaponDataEntity = new WeaponDataEntity(role.weapon_id, (uint)role.weapon_lv_attack,(uint)role.weapon_lv_maxmagazine, (uint)role.weapon_lv_shootdist,(uint)role.weapon_lv_buff);
                    DefenceRoles.Add(roleDataEntity, weaponDataEntity);
                    RoleEquipment.Add(role.role_id, Singleton<AccountDataManagerHelper>.Instance.StringToCurEquip(role.equipment));
                }
            }
        }

        /// <summary>
        /// Built from the player's own rank reply; it carries no defending roles, and mUser_id
        /// stays empty.
        /// </summary>
        public PVPResourcePlayerInfo(PB.HC_JOIN_RES data)
        {
            if (data.result == 0)
            {
                mName = string.Empty;
                mWin = data.num_win;
                mLose = data.num_lost;
                int total = data.num_win + data.num_lost;
                mWinRate = total > 0 ? (float)data.num_win / total * 100 : 0;
                mRankValue = data.jifen;
                mRank = data.rank;
                DuanWeiString = GameDataManager.Instance.GetPvpResDuanWei(data.num_win, data.rank);
            }
        }
    }
    public class WndResourceBattle : Window<WndResourceBattle>
    {
        private UIWidget mWidget_LocalPlayer;

        private UISprite mSprite_LocalRoleIcon;
        private UISprite mSprite_LocalRoleRank;
        private UILabel mLabel_LocalRoleRank;
        private UILabel mLabel_LocalRoleName;
        private UILabel mLabel_LocalRoleWin;
        private UILabel mLabel_LocalRoleLose;
        private UILabel mLabel_LocalRoleRate;

        private UIWidget mWidget_NetWorkPlayer;

        private UISprite mSprite_NetWorkRoleIcon;
        private UISprite mSprite_NetWorkRoleRank;
        private UILabel mLabel_NetWorkRoleRank;
        private UILabel mLabel_NetWorkRoleName;
        private UILabel mLabel_NetWorkRoleWin;
        private UILabel mLabel_NetWorkRoleLose;
        private UILabel mLabel_NetWorkRoleRate;


        /// <summary>
        /// Index into GameDataManager.mAttackRoles for the local icon; nothing in this class
        /// assigns it, so it stays 0.
        /// </summary>
        private int CurLocalPlayerIndex;

        /// <summary>
        /// Seconds accumulated by Update while matching; only CancelMatch resets it to zero.
        /// </summary>
        private float matchTime;
        /// <summary>
        /// The matching flag gates Update, SetAIPlayerInfo and CompleteMatch, so a match reply that
        /// arrives after a cancel is dropped.
        /// </summary>
        private bool mMatching;
        private UIButton mButton_ChangeAttackRole;
        private UIButton mButton_Match;
        private UILabel mLabel_Match;
        private UILabel mLabel_Tips;
        private UILabel mLabel_MatchTime;
        public WndResourceBattle()
        {
        }
        protected override bool OnOpen()
        {
            // Child lookups; OnShow relies on these fields, so OnOpen must run first.
            mWidget_LocalPlayer = UWidget("Widget_LocalPlayer");
            mSprite_LocalRoleIcon=Sprite("Sprite_LocalRoleIcon");
            mSprite_LocalRoleRank = Sprite("Sprite_LocalRoleRank");
            mLabel_LocalRoleRank = Label("Label_LocalRoleRank");
            mLabel_LocalRoleName = Label("Label_LocalRoleName");
            mLabel_LocalRoleWin = Label("Label_LocalRoleWin");
            mLabel_LocalRoleLose = Label("Label_LocalRoleLose");
            mLabel_LocalRoleRate = Label("Label_LocalRoleRate");

            mWidget_NetWorkPlayer = UWidget("Widget_NetWorkPlayer");
            mSprite_NetWorkRoleIcon=Sprite("Sprite_NetWorkRoleIcon");
            mSprite_NetWorkRoleRank = Sprite("Sprite_NetWorkRoleRank");
            mLabel_NetWorkRoleRank=Label("Label_NetWorkRoleRank");
            mLabel_NetWorkRoleName = Label("Label_NetWorkRoleName");
            mLabel_NetWorkRoleWin = Label("Label_NetWorkRoleWin");
            mLabel_NetWorkRoleLose = Label("Label_NetWorkRoleLose");
            mLabel_NetWorkRoleRate = Label("Label_NetWorkRoleRate");
            mButton_ChangeAttackRole = UButton("Button_ChangeAttackRole");
            mButton_Match = UButton("Button_Match");
            mLabel_Tips = Label("Label_Tips");
            mLabel_Match=Label("Label_Match");
            mLabel_MatchTime=Label("mLabel_MatchTime");
            return base.OnOpen();
        }

        protected override bool OnShow()
        {
            // Each show rebuilds the local panel and resets the opponent panel to placeholders.
            InitLocalPlayInfo();
            InitAIPlayerInfo();
            return base.OnShow();
        }

        public void Update(float fTick)
        {
            if(mMatching)
            {
                // Adds the frame delta, so ticks of 0.5 over four frames show 2 seconds formatted
                // by Helper.FormatTime; when not matching the label is blanked instead.
                matchTime += fTick;
                mLabel_MatchTime.text=Helper.FormatTime(matchTime);
            }
            else
            {
                mLabel_MatchTime.text = string.Empty;
            }
        }
        public override string PrefabName
        {
            get {return "WndResourceBattle"; }
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_ChangeAttackRole":
                    {
                        Hide();
                        WndAttackRoleInfo.Instance.Open(true);
                    }
                    break;
                case "Button_Return":
                    {
                        // Shows the main resource screen before closing this one.
                        WndPvpResMain.Instance.Show();
                        Close();
                    }
                    break;
                // The Left and Right buttons are accepted here but do nothing.
                case "Button_Left":
                    break;
                case "Button_Right":
                    break;
                case "Button_Match":
                    {
                        // The same button cancels while a match is pending and starts one
                        // otherwise.
                        if (mMatching)
                        {
                            CancelMatch() ;
                        }
                        else
                        {
                            StartMatch();
                        }
                    }
                    break;
            }
        }

        private void InitAIPlayerInfo()
        {
            // Fixed placeholder sprite names and question-mark labels until a match reply fills
            // them.
            mSprite_NetWorkRoleIcon.spriteName = "ui_pvpresmain_role";
            mSprite_NetWorkRoleRank.spriteName = "ui_pvpresmain_block";
            mLabel_NetWorkRoleRank.text = "???";
            mLabel_NetWorkRoleName.text = "???";
            mLabel_NetWorkRoleWin.text = "???";
            mLabel_NetWorkRoleLose.text = "???";
            mLabel_NetWorkRoleRate.text = "???";
        }
        private void SetAIPlayerInfo(PB.HC_START_RESCOMBAT data)
        {
            if (mMatching)
            {
                // The opponent model goes to PvpResManager.EnemyData, and its role and equipment
                // dictionaries replace GameDataManager's. The old dictionaries are emptied first
                // and then the references are swapped for the ones held by info.
                PVPResourcePlayerInfo info = new PVPResourcePlayerInfo(data);
                PvpResManager.Instance.EnemyData = info;
                GameDataManager.Instance.AIPlayerPvpResDataDic.Clear();
                GameDataManager.Instance.PVPResAIPlayerEquipment.Clear();
                GameDataManager.Instance.AIPlayerPvpResDataDic = info.DefenceRoles;
                GameDataManager.Instance.PVPResAIPlayerEquipment = info.RoleEquipment;
                // The opponent icon is cleared, and the name label ends up blank because every
                // constructor sets mName to an empty string.
                mSprite_NetWorkRoleIcon.spriteName = string.Empty;
                mSprite_NetWorkRoleRank.spriteName = info.DuanWeiString;
                // Appending string.Empty converts the numbers to text; the float win rate uses
                // default formatting, so 2 wins out of 3 shows as 66.66667.
                mLabel_NetWorkRoleRank.text = info.mRankValue + string.Empty;
                mLabel_NetWorkRoleName.text = info.mName + string.Empty;
                mLabel_NetWorkRoleWin.text = info.mWin + string.Empty;
                mLabel_NetWorkRoleLose.text = info.mLose + string.Empty;
                mLabel_NetWorkRoleRate.text = info.mWinRate + string.Empty;
            }
        }
        private void MatchFail()
        {
        }
        private void InitLocalPlayInfo()
        {    
            // Requires SelfRankData to be non-null, since the constructor reads data.result;
            // WndPvpResMain.OnShow is where that cache gets filled.
            PVPResourcePlayerInfo info = new PVPResourcePlayerInfo(PvpResMainManager.Instance.SelfRankData);
            mSprite_LocalRoleIcon.spriteName = GetAttackPlayerSpriteName(CurLocalPlayerIndex);
            mSprite_LocalRoleRank.spriteName = info.DuanWeiString;
            mLabel_LocalRoleRank.text = info.mRankValue + string.Empty;
            mLabel_LocalRoleName.text = GameDataManager.Instance.PlayerName;
            mLabel_LocalRoleWin.text = info.mWin + string.Empty;
            mLabel_LocalRoleLose.text = info.mLose + string.Empty;
            mLabel_LocalRoleRate.text = info.mWinRate + string.Empty;
        }
        private string GetAttackPlayerSpriteName(int index)
        {
            // Returns an empty sprite name when there are no attack roles; otherwise the index
            // must be within the list's bounds.
            if (GameDataManager.Instance.mAttackRoles.Count == 0)
                return string.Empty;
            return GameDataManager.Instance.mAttackRoles[index].Icon;
        }

        /// <summary>
        /// Timer callback: it marks the fight as a normal match rather than a revenge, resets the
        /// game and enters the resource PvP fight state. The parameters are ignored.
        /// </summary>
        public void EnterFightSence(params object[] param)
        {
            PvpResManager.Instance.IsRevenge = false;
            GameManager.Instance.Reset();
            GameStateManager.Instance.ChangeState(EGameStateType.EGST_PvpResState);
        }

        private void StartMatch()
        {
            // Disables both the button and its collider so the attacking team can't be changed
            // mid-search, then flips the labels and sends the match request.
            mButton_ChangeAttackRole.enabled = false;
            mButton_ChangeAttackRole.GetComponent<BoxCollider>().enabled = false;
            mLabel_Tips.text="正在匹配";
            mLabel_Match.text = "取消匹配";
            mMatching = true;
            AccountDataManager.Instance.RequestPVPResMatch(CompleteMatch, MatchFail);
        }
        /// <summary>
        /// Only local state is reset here and no request is withdrawn; a late reply is discarded by
        /// the mMatching check in CompleteMatch.
        /// </summary>
        private void CancelMatch()
        {
            mButton_ChangeAttackRole.enabled = true;
            mButton_ChangeAttackRole.GetComponent<BoxCollider>().enabled = true;
            mLabel_Tips.text = string.Empty;
            mLabel_Match.text = "开始匹配";
            matchTime = 0.0f;
            mMatching = false;
        }
        private void CompleteMatch(PB.HC_START_RESCOMBAT data)
        {
            // A reply arriving after a cancel is ignored.
            if (!mMatching)
                return;
            // Locks the Match button so a found match can't be cancelled during the countdown.
            mButton_Match.enabled = false;
            mButton_Match.GetComponent<BoxCollider>().enabled = false;
            mLabel_Tips.text="匹配成功,5秒后进入战斗";
            mLabel_Match.text="匹配成功";
            SetAIPlayerInfo(data);
            // Schedules EnterFightSence through TimerManager, passing 5 as the first argument,
            // which is the same count the tip text shows.
            TimerManager.Instance.AddTimer(5, false, 0, EnterFightSence);
        }
    }
}
