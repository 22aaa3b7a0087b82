/*
 * Player profile window showing the level, current military rank and a country picker. OnOpen
 * binds the level and rank widgets and registers two refresh messages, which OnClose unregisters.
 * OnShow binds the country widgets, rebuilds CountryData from the Country table, fills the slide
 * list, resolves the stored country ID and name to one table entry, refreshes the labels and sends
 * UI_ShowRole. CountryBtnOnClick applies a chosen country and, when the name changes and the
 * player has a PVP rank, uploads the defending role and weapon with the new country.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeVia.Deploy;
using PB;
namespace BeldeVia
{
    public class WndAccountPlayerInfo : Window<WndAccountPlayerInfo>
    {
        private UILabel mLabel_Lv;
        private UISprite mSprite_RankIcon;
        private UILabel mLabel_RankIcon;
        private UISprite mSprite_Country;
        private UILabel mLabel_Country;
        private UIWidget mWidget_Countries;

        /// <summary>
        /// Set in OnShow from the stored country ID or name, or the fallback entry with key 0.
        /// </summary>
        private Country theSelectedCountry = null;

        /// <summary>
        /// Rebuilt on every show and used in OnShow to look up a country by name.
        /// </summary>
        public List<Country> CountryData = new List<Country>();

        public WndAccountPlayerInfo()
        {

        }

        public override string PrefabName
        {
            get
            {
                return "WndAccountPlayerInfo";
            }
        }

        protected override bool OnOpen()
        {
            mLabel_Lv = Label("Label_Lv");

            MsgManager.Instance.Register("RefreshPlayerLevel", OnMessage);

            mSprite_RankIcon = Sprite("Sprite_RankIcon");
            mLabel_RankIcon = Label("Label_RankIcon");

            MsgManager.Instance.Register("RefreshPlayerCurrentRankInfo", OnMessage);

            return base.OnOpen();
        }

        protected override bool OnShow()
        {
            mSprite_Country = Sprite("Sprite_Country");
            mLabel_Country = Label("Label_Country");
            mWidget_Countries = UWidget("Widget_Countries");

            List<uint> IDList = new List<uint>(DataContainer<uint, Country>.Instance.IDs);

            if ((null != IDList) && (IDList.Count > 0))
            {
                CountryData.Clear();
                // Starts at 1, so the first ID in the table's order is left out of CountryData.
                // When the table is empty the previous contents are kept.
                for (int i = 1; i < IDList.Count; i++)
                {
                    CountryData.Add(DataContainer<uint, Country>.Instance[IDList[i]]);
                }
            }

            // The slide list is filled from GameDataManager.CountryDataList, not from CountryData,
            // and starts closed.
            mWidget_Countries.gameObject.GetComponent<SlideList_UI>().Init<CountryData>(GameDataManager.Instance.CountryDataList);
            mWidget_Countries.gameObject.SetActive(false);

            // Resolution order: the stored ID if it exists and its name matches the stored name;
            // else the first CountryData entry with the stored name, which also rewrites
            // CountryID; else the entry with key 0. Example: stored ID 5 whose table name differs,
            // with entry 7 carrying the stored name, sets CountryID to 7.
            if (DataContainer<uint, Country>.Instance.Contains(GameDataManager.Instance.CountryID) && DataContainer<uint, Country>.Instance[GameDataManager.Instance.CountryID].Name == GameDataManager.Instance.CountryName)
            {
                theSelectedCountry = DataContainer<uint, Country>.Instance[GameDataManager.Instance.CountryID];
                mSprite_Country.spriteName = theSelectedCountry.Icon;
                // The country label is shown only when the resolved ID is 0.
                mLabel_Country.gameObject.SetActive(GameDataManager.Instance.CountryID == 0);
            }
            else
            {
                bool FindData = false;

                for (int i = 0; i < CountryData.Count; i++)
                {
                    if (CountryData[i].Name == GameDataManager.Instance.CountryName)
                    {
                        theSelectedCountry = CountryData[i];
                        GameDataManager.Instance.CountryID = CountryData[i].ID;
                        mSprite_Country.spriteName = theSelectedCountry.Icon;
                        mLabel_Country.gameObject.SetActive(false);
                        FindData = true;

                        break;
                    }
                }

                if (!FindData)
                {
                    // Fallback relies on an entry with key 0 and overwrites both the stored ID and
                    // name with it.
                    theSelectedCountry = DataContainer<uint, Country>.Instance[0];
                    GameDataManager.Instance.CountryID = theSelectedCountry.ID;
                    GameDataManager.Instance.CountryName = theSelectedCountry.Name;
                    mSprite_Country.spriteName = theSelectedCountry.Icon;
                    mLabel_Country.gameObject.SetActive(true);
                }
            }

            // Both refreshes run on each show, as well as on their messages.
            UpdatePlayerLevelInfo();
            UpdatePlayerCurrentRankInfo();

            Message msg = new Message("UI_ShowRole");
            MsgManager.Instance.SendMessage(msg);

            return base.OnShow();
        }

        protected override bool OnClose()
        {
            MsgManager.Instance.Unregister("RefreshPlayerLevel", OnMessage);
            MsgManager.Instance.Unregister("RefreshPlayerCurrentRankInfo", OnMessage);
            return base.OnClose();
        }

        public void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                case "RefreshPlayerLevel":
                    UpdatePlayerLevelInfo();
                    break;
                case "RefreshPlayerCurrentRankInfo":
                    UpdatePlayerCurrentRankInfo();
                    break;
            }
        }

        /// <summary>
        /// Sends UI_HideRole and returns true without calling base.OnHide.
        /// </summary>
        protected override bool OnHide()
        {
            Message msg = new Message("UI_HideRole");
            MsgManager.Instance.SendMessage(msg);

            return true;
        }

        public void UpdatePlayerLevelInfo()
        {
            // Example: CurrentLevel 12 shows "Lv:12".
            mLabel_Lv.text = "Lv:" + (GameDataManager.Instance.Player.CurrentLevel);
        }

        public void UpdatePlayerCurrentRankInfo()
        {
            // Rank label and icon change only when the icon is bound and a current rank exists.
            if (mSprite_RankIcon != null)
            {
                PLAYER_RANK playerRank = MilitaryRankManager.Instance.GetCurrentRankInfo();
                if (playerRank != null)
                {
                    mSprite_RankIcon.spriteName = playerRank.Icon;
                    mLabel_RankIcon.text = Localization.Get(playerRank.Name);
                }
            }
        }

        protected override void OnClicked(GameObject go)
        {
			AudioManager.Instance.Play("Audio_Button_True",3);
            switch (go.name)
            {
                case "Button_Military":
                    // Hides this window and opens the military window, whose close button shows
                    // this one again.
                    Hide();
                    (Window<WndAccountMilitary>.Instance).OpenAndShow();
                    break;
                case "Button_Country":
                    // Toggles the list based on whether it is currently active in the hierarchy.
                    mWidget_Countries.gameObject.SetActive(!mWidget_Countries.gameObject.activeInHierarchy);
                    break;
                case "Button_CountryBack":
                    mWidget_Countries.gameObject.SetActive(false);
                    break;
            }

            // Matches country entry buttons but not Button_CountryBack, since "Button_Country" is
            // followed by "B" there. Only the displayed icon changes here; the stored country is
            // changed in CountryBtnOnClick.
            if (go.name.StartsWith("Button_Country_"))
            {
                mSprite_Country.spriteName = go.transform.FindChild("icon").GetComponent<UISprite>().spriteName;
                mLabel_Country.gameObject.SetActive(false);
                mWidget_Countries.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Null data just closes the list. CountryID is written straight away, before the
        /// connection check.
        /// </summary>
        public void CountryBtnOnClick(Country data)
        {
            AudioManager.Instance.Play("Audio_Button_True", 3);
            if (data != null)
            {
                mSprite_Country.spriteName = data.Icon;
                mLabel_Country.gameObject.SetActive(false);
                
                GameDataManager.Instance.CountryID = data.ID;

                // The upload happens only when the name differs from the stored one and PvpRank is
                // above 0.
                if (GameDataManager.Instance.CountryName != data.Name &&
                    GameDataManager.Instance.PvpRank > 0)
                {
                    // Without a server connection this returns before CountryName is updated and
                    // before the list is closed.
                    if (!AccountDataManager.Instance.CheckGameServerConnected())
                        return;

                    item_role itemRole = new item_role();
                    item_weapon itemWeapon = new item_weapon();
                    
                    RoleDataEntity roleData = GameDataManager.Instance.GetRoleById(GameDataManager.Instance.DefendRoleId);
                    itemRole.id = Helper.ConvertStringToByteArrayForProtocolBuffer(roleData.ResID);
                    // Role level string is role level and skill level joined by "-", for example
                    // "10-3".
                    itemRole.lv = Helper.ConvertStringToByteArrayForProtocolBuffer(roleData.CurrentRoleLevel.ToString() + "-" + roleData.CurrentSkillLevel.ToString());

                    // The equipment string is built from the CurEquiped entry for the role's
                    // ResID.
                    string strCurEquip = AccountDataManagerHelper.Instance.CurEquipToString(GameDataManager.Instance.CurEquiped[roleData.ResID]);
                    itemRole.equip = Helper.ConvertStringToByteArrayForProtocolBuffer(strCurEquip);

                    WeaponDataEntity weaponData = GameDataManager.Instance.GetWeaponById(GameDataManager.Instance.DefendWeaponId);
                    itemWeapon.id = Helper.ConvertStringToByteArrayForProtocolBuffer(weaponData.ResID);
                    // 一堆攻击相关字段
                    itemWeapon.lv = Helper.ConvertStringToByteArrayForProtocolBuffer(weaponData.CurrentAttackLv + "-" + weaponData.CurrentMaxMagazineNumLv + "-" + weaponData.CurrentShootDistLv + "-" + weaponData.CurrentBuffLv);

                    itemWeapon.get = true;
                    // Sends the player name, the new country name, the growth ID as an int, 0, the
                    // role, the weapon and null.
                    AccountDataManagerHelper.Instance.UpDatePvpData(GameDataManager.Instance.PlayerName, data.Name, (int)GameDataManager.Instance.Player.ID__PLAYER_GROWTH_LV, 0, itemRole, itemWeapon, null);
                }

                // Updated after the upload, so the comparison above saw the old name.
                GameDataManager.Instance.CountryName = data.Name;
            }
            mWidget_Countries.gameObject.SetActive(false);
        }
    }
}
