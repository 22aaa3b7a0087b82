/*
 * Drives the PvP entry screen. OnOpen caches its widgets. OnShow decides whether the mode is
 * locked and fills the unlock tip and the remaining-challenge label. OnClicked either returns to
 * the main window or, for the unlocked mode button, starts a chain of server calls: login to the
 * local server, then OnPvpButtonClick uploading the defending role and weapon, then
 * UpdatePvpSucceed storing the returned rank and asking for opponents, then GetPvpPlayersSucceed
 * replacing this window with WndPvpRanking and requesting the weekly settlement award. Each step
 * continues only from the previous step's callback, so nothing later runs if a request never
 * answers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PB;
using BeldeVia;
using BeldeVia.Deploy;
namespace BeldeVia
{
    public class WndPvpMain : WindowT
    {
        /// <summary>
        /// Created lazily by Instance; SetInstanceNull clears it so the next Instance access builds
        /// a new window object.
        /// </summary>
        private static WndPvpMain mInstance;

        /////////////////////
        private UILabel mLabel_Option0_Num;
        private UILabel mLabel_ModeUnlockTips_0;
        private UISprite mSprite_Lock_0;
        private UISprite mSpriteUnlockPvp;
        /// <summary>
        /// Starts true so the mode button is ignored until OnShow has compared the player's
        /// progress against the unlock level.
        /// </summary>
        private bool pvpmodeIsLocked = true;

        /// <summary>
        /// These hold the ResIDs of the role and weapon most recently sent by OnPvpButtonClick.
        /// </summary>
        private string _TempRoleId = string.Empty;
        private string _TempWeaponId = string.Empty;
        public WndPvpMain() : base() { }

        public override string PrefabName
        {
            get { return "WndPvpMain"; }
        }

        public static WndPvpMain Instance
        {
            get
            {
                // Creation also stores the object in the base field msInstance, so code in the
                // base class sees the same window.
                if (mInstance == null)
                {
                    mInstance = new WndPvpMain();
                    mInstance.msInstance = mInstance;
                }
                return mInstance;
            }
        }

        public static bool Exist
        {
            // False before the first creation and also when the instance exists but its WndObject
            // is null.
            get { return mInstance != null && mInstance.WndObject != null; }
        }

        public static void NewbieCourseInit()
        {
            // Going through Instance means the WndPvpMain object is created here if it did not
            // exist yet.
            WindowT.Instance = Instance;
        }

        protected override void SetInstanceNull()
        {
            // Clearing the static field first makes Exist false and makes Instance create a fresh
            // object afterwards.
            mInstance = null;
            base.SetInstanceNull();
        }

        protected override bool OnOpen()
        {
            // These widgets are looked up only here, so OnShow and OnPvpButtonClick depend on
            // OnOpen having run first.
            mSpriteUnlockPvp = Sprite("Sprite_UnlockPvp");
            mLabel_ModeUnlockTips_0 = Label("Label_ModeUnlockTips_0");
            mSprite_Lock_0 = Sprite("Sprite_Lock_0");
            mLabel_Option0_Num = Label("Label_Option0_Num");
            
            return true;
        }

        private int GetCurPassLevel()
        {
            // OnShow compares this value against PVPUnlockLevelID to decide whether the mode is
            // still locked.
            return Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex;
        }

        protected override bool OnShow()
        {
            // The new-unlock badge is visible only while PvpCopyUnLockState equals 1;
            // OnPvpButtonClick clears that state and hides the badge.
            mSpriteUnlockPvp.gameObject.SetActive(Singleton<GameDataManager>.Instance.PvpCopyUnLockState.Equals(1));
            // The mode stays locked while the waiting level index is strictly below the unlock
            // level, so reaching exactly that index unlocks it.
            pvpmodeIsLocked = GetCurPassLevel() < Singleton<GameDataManager>.Instance.Player.PVPUnlockLevelID;

            int nLevels = (int)Singleton<GameDataManager>.Instance.Player.PVPUnlockLevelID;
            // Ceiling division gives the 1-based chapter, and the remainder gives the level within
            // it, with a remainder of zero meaning the chapter's last level. With
            // ChapterIncludeLevelNum 10, unlock level 25 gives chapter 3 section 5, and unlock
            // level 30 gives chapter 3 section 10.
            int chapter = nLevels / GameDataManager.ChapterIncludeLevelNum + (nLevels % GameDataManager.ChapterIncludeLevelNum == 0 ? 0 : 1);
            int section = (int)Singleton<GameDataManager>.Instance.Player.PVPUnlockLevelID % GameDataManager.ChapterIncludeLevelNum == 0 ? GameDataManager.ChapterIncludeLevelNum : (int)Singleton<GameDataManager>.Instance.Player.PVPUnlockLevelID % GameDataManager.ChapterIncludeLevelNum;
            mLabel_ModeUnlockTips_0.text = string.Format(Localization.Get("1250004"), chapter, section);

            mSprite_Lock_0.gameObject.SetActive(pvpmodeIsLocked);

            // Shows the current and maximum challenge counts through a localized format string.
            mLabel_Option0_Num.text = string.Format(Localization.Get("1250005"), Singleton<GameDataManager>.Instance.PvpNum,
                Singleton<GameDataManager>.Instance.MaxPvpNum);
            
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            // The return button is handled before the settlement-time check, so leaving always
            // works.
            if (go.name.Equals("Button_Return"))
            {
                Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", Audio3DType.None);

                UIHelper.ActionModelArcBall(true);

                Close();

                WndMain.Instance.Show();

                return;
            }
            // During the settlement period every other button only shows a prompt, and both its
            // confirm and cancel callbacks just hide it.
            if (Singleton<GameDataManager>.Instance.CheckIsPvpSettlementTime())
            {
                System.Action callback = () =>
                    {
                        Window<WndPromptBox>.Instance.Hide();                        
                    };
                Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1140021"),
                                                           callback, callback, "确定");
                Window<WndPromptBox>.Instance.Show();
                return;
            }
            switch (go.name)
            {
                case "Button_Option_0":
                    {
                        // A locked mode ignores the click silently, with no sound and no login
                        // request.
                        if (pvpmodeIsLocked)
                        {
                            break;
                        }
                        Singleton<AudioManager>.Instance.Play("Audio_Button_True", Audio3DType.None);

                        // OnPvpButtonClick runs only after the local-server login request calls
                        // back.
                        Singleton<AccountDataManager>.Instance.RequestLoginLocalServer(OnPvpButtonClick);
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs the same login-then-upload sequence as the unlocked mode button, for callers
        /// outside this window.
        /// </summary>
        public void ContinuePvp()
        {
            Singleton<AccountDataManager>.Instance.RequestLoginLocalServer(OnPvpButtonClick);
        }

        private void OnPvpButtonClick()
        {
            // Builds the protocol-buffer role and weapon entries from the current defending role
            // and weapon. Both lookups use the Defend ids, so those ids must resolve to entities.
            item_role role = new item_role();
            item_weapon weapon = new item_weapon();
            RoleDataEntity roleDataentity = Singleton<GameDataManager>
                .Instance.GetRoleById(Singleton<GameDataManager>.Instance.DefendRoleId);
            role.id = Helper.ConvertStringToByteArrayForProtocolBuffer(roleDataentity.ResID);
            // The level field is the role level and skill level joined by a dash; for example,
            // level 12 with skill level 3 gives "12-3".
            role.lv = Helper.ConvertStringToByteArrayForProtocolBuffer(
                string.Format(roleDataentity.CurrentRoleLevel + "-" + roleDataentity.CurrentSkillLevel));
            // Equipment is read from CurEquiped using the role's ResID as the key, so that key
            // must be present for the dictionary lookup.
            role.equip = Helper.ConvertStringToByteArrayForProtocolBuffer(
                Singleton<AccountDataManagerHelper>.Instance.CurEquipToString(Singleton<GameDataManager>
                .Instance.CurEquiped[roleDataentity.ResID]));
            WeaponDataEntity weaponDataentity = Singleton<GameDataManager>
                .Instance.GetWeaponById(Singleton<GameDataManager>.Instance.DefendWeaponId);
            weapon.id = Helper.ConvertStringToByteArrayForProtocolBuffer(weaponDataentity.ResID);
            // Joins four upgrade levels with dashes in the order attack, magazine, shoot distance,
            // buff; for example, "2-1-3-0".
            weapon.lv = Helper.ConvertStringToByteArrayForProtocolBuffer(
                weaponDataentity.CurrentAttackLv + "-" + weaponDataentity.CurrentMaxMagazineNumLv
                + "-" + weaponDataentity.CurrentShootDistLv + "-" + weaponDataentity.CurrentBuffLv);
            weapon.get = true;
            _TempRoleId = roleDataentity.ResID;
            _TempWeaponId = weaponDataentity.ResID;
            // Sends the player name, country, growth level, a literal 0 and the two entries;
            // UpdatePvpSucceed continues the flow when the server answers.
            Singleton<AccountDataManagerHelper>.Instance.UpDatePvpData(
                Singleton<GameDataManager>.Instance.PlayerName, Singleton<GameDataManager>.Instance.CountryName,
                (int)Singleton<GameDataManager>.Instance.Player.ID__PLAYER_GROWTH_LV, 0, role, weapon, UpdatePvpSucceed);
            // The unlock state is cleared right after the upload is sent, without waiting for its
            // reply.
            if (Singleton<GameDataManager>.Instance.PvpCopyUnLockState.Equals(1))
            {
                Singleton<GameDataManager>.Instance.SetUnLockPvpCopyOver();
                mSpriteUnlockPvp.gameObject.SetActive(false);
            }
        }

        private void UpdatePvpSucceed(HC_UPDATE_PVP_DATA ret)
        {
            // A rank of 0 leaves the stored ranks untouched; any other rank is kept in memory and
            // in PlayerPrefs.
            if (ret.rank != 0)
            {
                Singleton<GameDataManager>.Instance.PvpRank = ret.rank;
                PlayerPrefs.SetInt("PvpRank", ret.rank);
                // Smaller numbers are better ranks, so MaxPvpRank holds the lowest rank seen. With
                // MaxPvpRank at 50, a rank of 12 replaces it, while a rank of 60 only updates
                // PvpRank.
                if (ret.rank < Singleton<GameDataManager>.Instance.MaxPvpRank)
                {
                    Singleton<GameDataManager>.Instance.MaxPvpRank = ret.rank;
                    PlayerPrefs.SetInt("MaxPvpRank", ret.rank);
                }
            }
            // The opponent list is requested whether or not the rank changed.
            Singleton<AccountDataManagerHelper>.Instance.GetPvpPlayers(GetPvpPlayersSucceed);
        }

        private void GetPvpPlayersSucceed(HC_GET_PVP_DATA ret)
        {
            // If no opponents are returned, nothing happens and this window stays open.
            if (ret.enemy.Count > 0)
            {
                // This window is closed before the ranking window is opened and filled with the
                // opponents.
                Close();
                Window<WndPvpRanking>.Instance.Open();
                Window<WndPvpRanking>.Instance.InitWndPvpRanking(ret.enemy);
                // The settlement callback turns the returned rank into rewards from the
                // PVPWEEKLYSETTLE table.
                Singleton<AccountDataManagerHelper>.Instance.PvpWeeklySettlement(delegate(PB.HC_PVP_SETTLEMENT msg)
                {
                    int rank = msg.rank;
                    List<MaterialItem> awardmaterialitem = new List<MaterialItem>();
                    Dictionary<string, PVPWEEKLYSETTLE> dictionary = DataContainer<string, PVPWEEKLYSETTLE>.Instance.Items;
                    // Takes the first row, in dictionary order, that matches the rank. A row whose
                    // Down equals its Up needs that exact rank; any other row needs the rank to
                    // lie between Down and Up inclusive, so rank 7 matches a row with Down 4 and
                    // Up 10.
                    foreach (var item in dictionary)
                    {
                        if (item.Value.Down == item.Value.Up)
                        {
                            if (rank == item.Value.Down)
                            {
                                awardmaterialitem = item.Value.Awards;
                                break;
                            }
                        }
                        else
                        {
                            if (rank >= item.Value.Down)
                            {
                                if (rank <= item.Value.Up)
                                {
                                    awardmaterialitem = item.Value.Awards;
                                    break;
                                }
                            }
                        }

                    }
                    List<string> listicon = new List<string>();
                    List<int> listnum = new List<int>();
                    // If no row matched, the list stays empty, so no items are granted and no
                    // reward popup appears.
                    if (awardmaterialitem.Count > 0)
                    {
                        for (int i = 0; i < awardmaterialitem.Count; i++)
                        {
                            // Each award is added to the inventory, and its id and its count cast
                            // to int are collected for the WndGetGoods popup.
                            Singleton<GameDataManager>.Instance.AddItemMap(awardmaterialitem[i].ID, awardmaterialitem[i].Number);
                            listicon.Add(awardmaterialitem[i].ID);
                            listnum.Add((int)awardmaterialitem[i].Number);
                        }
                        Window<WndGetGoods>.Instance.Push(listicon, listnum, false);
                    }
                });
            }
        }
    }
}
