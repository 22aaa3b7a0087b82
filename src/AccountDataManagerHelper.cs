/*
 * Moves account data between local game state and the server's protobuf messages. Each public
 * operation checks local balances or levels where needed, builds a request and passes it to
 * AccountDataManager along with a private callback. Each operation keeps one pending success
 * action in a field, which its callback runs once and then clears, so a second call before the
 * reply replaces the first caller's action. LoadGameData copies a full server snapshot into
 * PlayerPrefs, and UploadGameData rebuilds the same snapshot from PlayerPrefs and GameDataManager
 * using matching key layouts. The PVP helpers mostly forward to AccountDataManager, and
 * UpDataPvpDataForWnd chains an upload, a rank update and an opponent refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Deploy;
using PB;

namespace BeldeVia
{
    public sealed class AccountDataManagerHelper : Singleton<AccountDataManagerHelper>
    {
        /// <summary>
        /// BuyWeaponOrRole only tests for BWR_BuyWeapon, so any other value, BWR_BuyRole included,
        /// takes the role path.
        /// </summary>
        public enum BWR_TYPE
        {
            BWR_BuyWeapon = 0,
            BWR_BuyRole = 1,
        };

        #region 私有变量
        /// <summary>
        /// Success action for a pending weapon purchase. BuyWeaponOrRole sets it before its balance
        /// check and clears it directly when the balance is short; otherwise
        /// BuyWeaponOrRoleCallback runs it once and clears it.
        /// </summary>
        private System.Action _BuyWeaponSucceedAction;
        /// <summary>
        /// Role counterpart of the weapon purchase action. BuyWeaponOrRoleCallback handles it in
        /// the same reply, after the weapon action.
        /// </summary>
        private System.Action _BuyRoleSucceedAction;
        /// <summary>
        /// Pending weapon upgrade action. It shares UpLvWeaponOrRoleCallback with the role upgrade
        /// action, and that callback runs whichever of the two is set.
        /// </summary>
        private System.Action _UpLvWeaponSucceedAction;
        /// <summary>
        /// Pending role upgrade action. It is cleared on the gold or max-level failure paths of
        /// UpLvRole, so only a sent request can ever run it.
        /// </summary>
        private System.Action _UpLvRoleSucceedAction;
        private System.Action _GetGrowUpTaskAwardSucceedAction;
        private System.Action _GetDailyTaskAwardSucceedAction;
        private System.Action _GetAchievementAwardSucceedAction;
        private System.Action _UnLockAchievementSucceedAction;
        private System.Action _CompleteGrowUpTaskSucceedAction;
        /// <summary>
        /// Runs only from LevelSettlementCallback, after the second, base-attribute request of a
        /// settlement has answered, not after the first item request.
        /// </summary>
        private System.Action _LevelSettlementTaskSucceedAction;
        /// <summary>
        /// Settlement type stored by LevelSettlement so that LevelSettlementGetAwardCallback can
        /// choose its follow-up request. It is written even for Teach and None, which send nothing.
        /// </summary>
        private ELevelType _LevelType;
        /// <summary>
        /// Hero level taken from param[3] of a default-type settlement. Only the default branch of
        /// LevelSettlementGetAwardCallback sends it, as hero_lv.
        /// </summary>
        private int _TempLv;
        /// <summary>
        /// Level step taken from param[4] of a default-type settlement and sent as pve_step in the
        /// follow-up base request. Other settlement types neither write nor send it.
        /// </summary>
        private int _TempLevelStep;
        private System.Action _GetSignAwardSucceedAction;
        private System.Action _BuyItemFromDiamondSucceedAction;
        #endregion
        #region 外部接口
        public void Init()
        {

        }
        public void Release()
        {
        }       
        /// <summary>
        /// Turns reward items into one CH_UPDATE_DATA_ATTR by looking up each item ID in the
        /// ITEM_MAP table and routing it by TypeValue. Currencies go to the gold, diamond,
        /// achieve_gold or pvp_gold fields. Weapons, roles and usable items go to lists created on
        /// first use. An empty list gives a message with no fields set, and the caller may add more
        /// to the result afterwards.
        /// </summary>
        private PB.CH_UPDATE_DATA_ATTR GetDataBasedOnItemMap(List<MaterialItem> items)
        {
            PB.CH_UPDATE_DATA_ATTR data = new PB.CH_UPDATE_DATA_ATTR();

            for (int i = 0; i < items.Count; ++i)
            {
                string itemKey = items[i].ID;
                int itemNum = (int)items[i].Number;
                // The row's TypeValue decides the branch below, and for currencies its
                // SubTypeValue picks the field.
                ITEM_MAP itemMap = DataContainer<string, ITEM_MAP>.Instance.Items[itemKey];

                // 虚拟货币
                if ( 6 == itemMap.TypeValue )
                {
                    // Currency amounts are assigned, not added. Of two entries with the same sub
                    // type only the later counts: gold entries of 100 then 50 give data.gold = 50.
                    // Sub types other than 0, 1, 10 and 11 set nothing.
                    switch ( (int)itemMap.SubTypeValue )
                    {
                        // 金币
                        case 0:
                            {
                                data.gold = itemNum;
                                break;
                            }
                        // 钻石
                        case 1:
                            {
                                data.diamond = itemNum; 
                                break;
                            }
                        // 成就币
                        case 10:
                            {
                                data.achieve_gold = itemNum; 
                                break;
                            }
                        // PVP币
                        case 11:
                            {
                                data.pvp_gold = itemNum;
                                break;
                            }
                    }
                }
                // 猎人武器
                else if ( 0 == itemMap.TypeValue )
                {
                    // The weapon list is created on the first weapon item and reused after that,
                    // so several weapons in one reward travel in a single data_weapon. Granted
                    // weapons start at level string "1-1-1-1" with get set, the same as in
                    // BuyWeaponOrRole.
                    PB.data_weapon weaponData = data.weapon ?? new PB.data_weapon();
                    PB.item_weapon itemWeapon = new PB.item_weapon();
                    itemWeapon.id = Helper.ConvertStringToByteArrayForProtocolBuffer(itemMap.BagItemResID);
                    itemWeapon.lv = Helper.ConvertStringToByteArrayForProtocolBuffer("1-1-1-1");
                    itemWeapon.get = true;
                    weaponData.weapon.Add(itemWeapon);
                    data.weapon = weaponData;
                }
                // 猎人体系
                else if ( 3 == itemMap.TypeValue )
                {
                    // Roles gather in the same way into one data_role, each starting at the
                    // two-part level string "1-1" that UpLvRole later raises.
                    PB.data_role roleData = data.role ?? new PB.data_role();
                    PB.item_role itemRole = new PB.item_role();
                    itemRole.id = Helper.ConvertStringToByteArrayForProtocolBuffer(itemMap.BagItemResID);
                    itemRole.lv = Helper.ConvertStringToByteArrayForProtocolBuffer("1-1");
                    roleData.role.Add(itemRole);
                    data.role = roleData;
                }
                // 装备
                else if ( 1 == itemMap.TypeValue )
                {
                    int emptyIndex = 0;
                    string backPackString = string.Empty;
                    foreach (KeyValuePair<string, int> itemInBackPack in Singleton<GameDataManager>.Instance.EquipmentBackpack)
                    {
                        backPackString += PlayerPrefs.GetString("Backpack_Item" + emptyIndex.ToString()) + "#";
                        ++emptyIndex;
                    }

                    BeldeVia.Deploy.Equipment equipment = DataContainer<string, BeldeVia.Deploy.Equipment>.Instance[itemMap.BagItemResID];
                    string tempItemCode = "Backpack_Item" + emptyIndex 
                        + equipment.ID + "|" + equipment.LevelGrowthIndex + "|" + 0 + "|" + itemNum;
                    backPackString += tempItemCode;
                }
                // 使用道具
                else if ( 5 == itemMap.TypeValue )
                {
                    // Usable items gather into one data_item with positive counts. LevelSettlement
                    // can later append negative counts for used items to this same list.
                    PB.data_item itemData = data.item ?? new PB.data_item();
                    PB.item_item item = new PB.item_item();
                    item.id = Helper.ConvertStringToByteArrayForProtocolBuffer(itemMap.BagItemResID);
                    item.num = itemNum;
                    itemData.item.Add(item);
                    data.item = itemData;
                }
            }

            return data;
        }       
        /// <summary>
        /// Serialises equipped slots as "slot|id|level|rate," per entry, with a trailing comma
        /// after each. An empty list gives an empty string. For example, slot 2 holding ID E01 at
        /// level 3 with rate 5 becomes "2|E01|3|5,". _SaveGameData and UpDataPvpDataForWnd send
        /// this text as a role's equip bytes.
        /// </summary>
        public string CurEquipToString(List<KeyValuePair<int, EquipmentDataEntity>> curEquip)
        {
            string str = string.Empty;
            for (int i = 0; i < curEquip.Count; i++)
            {
                /*
                * 存储格式
                * curEquip[i].Key 装备位置
                * curEquip[i].Value.ID  装备的key值
                * curEquip[i].Value.EquipLvID 装备的等级
                * curEquip[i].Value.AddIntensifyRate 强化的加成
                */
                str += string.Format("{0}|{1}|{2}|{3},", curEquip[i].Key, curEquip[i].Value.ID, curEquip[i].Value.EquipLvID, curEquip[i].Value.AddIntensifyRate);
            }

            return str;
        }
        /// <summary>
        /// Parses the CurEquipToString format back into entities. The slot field is split off but
        /// dropped, and the third constructor argument is always 1. Empty pieces from the trailing
        /// commas are discarded, so "2|E01|3|5," yields one entity with ID E01, level 3 and rate 5,
        /// and null or empty input gives an empty list.
        /// </summary>
        public List<EquipmentDataEntity> StringToCurEquip(string str)
        {
            List<EquipmentDataEntity> list = new List<EquipmentDataEntity>();
            if (!string.IsNullOrEmpty(str))
            {
                string[] noderesult = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string node in noderesult)
                {
                    // RemoveEmptyEntries also removes an empty field inside an entry, so "2||3|5"
                    // has three parts and fails the length test below.
                    string[] nodearr = node.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    // Entries without exactly four non-empty fields are skipped rather than
                    // failing, so malformed pieces shrink the result.
                    if (nodearr.Length.Equals(4))
                    {
                        string id = nodearr[1];
                        string lvid = nodearr[2];
                        string addNumber = nodearr[3];

                        // Convert.ToUInt32 and Convert.ToInt32 throw FormatException on
                        // non-numeric level or rate text, which ends the whole parse rather than
                        // skipping that entry.
                        EquipmentDataEntity entity = new EquipmentDataEntity(id, Convert.ToUInt32(lvid), 1, Convert.ToInt32(addNumber));
                        list.Add(entity);
                    }
                }
            }
            return list;
        }
        #endregion

        #region 内部实现
        /// <summary>
        /// Handles the server reply to a purchase. Each balance greater than zero is taken as the
        /// new total and written to GameDataManager, PlayerPrefs and the menu labels if the menu
        /// exists. A value of zero leaves the local balance as it was. Both pending purchase
        /// actions are then run and cleared, since one callback serves weapons and roles.
        /// </summary>
        private void BuyWeaponOrRoleCallback(PB.HC_DATA_RET ret)
        {
            if ( ret.gold > 0 )
            {
                // Overwrites the cached total rather than subtracting, so the reply value is what
                // the menu shows next.
                Singleton<GameDataManager>.Instance.PlayerGold = (uint)ret.gold;
                PlayerPrefs.SetInt("PlayerGold", ret.gold);
                if ( WndMenu.Exist )
                {
                    WndMenu.Instance.UpdatePlayerGold();
                }
            }

            if ( ret.diamond > 0 )
            {
                Singleton<GameDataManager>.Instance.PlayerDiamond = (uint)ret.diamond;
                PlayerPrefs.SetInt("PlayerDiamond", ret.diamond);
                if ( WndMenu.Exist )
                {
                    WndMenu.Instance.UpdatePlayerDiamond();
                }
            }

            if ( ret.achieve_gold > 0 )
            {
                Singleton<GameDataManager>.Instance.PlayerAchievementCoin = (uint)ret.achieve_gold;
                PlayerPrefs.SetInt("PlayerAchievementCoin", ret.achieve_gold);
                if ( WndMenu.Exist )
                {
                    WndMenu.Instance.UpdatePlayerAchievementCoin();
                }
            }

            if ( ret.pvp_gold > 0 )
            {
                Singleton<GameDataManager>.Instance.PlayerPvpCoin = (uint)ret.pvp_gold;
                PlayerPrefs.SetInt("PlayerPvpCoin", ret.pvp_gold);
                if ( WndMenu.Exist )
                {
                    WndMenu.Instance.UpdatePlayerPvpCoin();
                }
            }

            // Runs after the balances are stored, so the caller's action already sees the new
            // totals.
            if ( _BuyWeaponSucceedAction != null )
            {
                _BuyWeaponSucceedAction();
                _BuyWeaponSucceedAction = null;
            }

            if ( _BuyRoleSucceedAction != null )
            {
                _BuyRoleSucceedAction();
                _BuyRoleSucceedAction = null;
            }
        }      
        /// <summary>
        /// Buys a weapon or role with one of four currencies chosen by type. The branches below use
        /// gold for 2, diamonds for 3, achievement coins for 4 and PVP coins for 5, and any other
        /// value sends nothing. The price goes to the server as a negative amount in the same
        /// message as the new item at its starting level. When the local balance is short, a prompt
        /// offers a way to get more of that currency, and both pending actions are cleared before
        /// returning.
        /// </summary>
        public void BuyWeaponOrRole(AccountDataManagerHelper.BWR_TYPE buy_type, uint type, uint spend, string id, System.Action action)
        {
            // Cast to int so the request can carry the negated price: a spend of 300 is sent as
            // -300.
            int minus_spend = (int)spend;
            // Weapon and role containers are both made up front, but only the one matching
            // buy_type is filled and attached to the request.
            PB.data_weapon weaponData = new PB.data_weapon();
            PB.item_weapon itemWeapon = new PB.item_weapon();
            PB.data_role roleData = new PB.data_role();
            PB.item_role itemRole = new PB.item_role();
            if ( AccountDataManagerHelper.BWR_TYPE.BWR_BuyWeapon == buy_type )
            {
                itemWeapon.id = Helper.ConvertStringToByteArrayForProtocolBuffer(id);
                itemWeapon.lv = Helper.ConvertStringToByteArrayForProtocolBuffer("1-1-1-1");
                itemWeapon.get = true;
                weaponData.weapon.Add(itemWeapon);

                // Stored before the balance check, which is why every shortfall branch below
                // clears both action fields.
                _BuyWeaponSucceedAction = action;
            }
            else
            {
                itemRole.id = Helper.ConvertStringToByteArrayForProtocolBuffer(id);
                itemRole.lv = Helper.ConvertStringToByteArrayForProtocolBuffer("1-1");
                roleData.role.Add(itemRole);

                _BuyRoleSucceedAction = action;
            }

            // 金币
            if ( 2 == type )
            {
                // Compared with the locally cached balance only; the server reply later overwrites
                // the local total through BuyWeaponOrRoleCallback.
                if ( Singleton<GameDataManager>.Instance.PlayerGold < spend )
                {
                    if ( Window<WndPromptBox>.Exist )
                    {
                        // OK switches the store window to its gold tab if that window exists, then
                        // hides the prompt. Cancel and close only hide it.
                        System.Action oktodo = delegate()
                        {
                            if ( Window<WndDiamondGoldStore>.Exist )
                            {
                                Window<WndDiamondGoldStore>.Instance.SetShowType(EStoreGoodsType.Gold);
                            }
                            Window<WndPromptBox>.Instance.Hide();
                        };

                        System.Action canceltodo = delegate()
                        {
                            Window<WndPromptBox>.Instance.Hide();
                        };

                        Window<WndPromptBox>.Instance.SettingPanel("金币不足", "你的金币不足,你想获得更多的金币吗?", oktodo, canceltodo, canceltodo, "好的", "取消");
                        Window<WndPromptBox>.Instance.Show();
                    }
                    // Clearing both fields here means a purchase that never reached the server
                    // never runs the caller's action.
                    _BuyWeaponSucceedAction = null;
                    _BuyRoleSucceedAction = null;
                    return;
                }

                if ( AccountDataManagerHelper.BWR_TYPE.BWR_BuyWeapon == buy_type )
                {
                    // The negative gold and the granted weapon go in one message, so the charge
                    // and the grant go to the server in a single request.
                    PB.CH_UPDATE_DATA_ATTR updateData = new PB.CH_UPDATE_DATA_ATTR();
                    updateData.gold = -minus_spend;
                    updateData.weapon = weaponData;

                    Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, updateData, this.BuyWeaponOrRoleCallback, "金币购买武器超时", "金币购买武器失败");
                }
                else
                {
                    PB.CH_UPDATE_DATA_ATTR updateData = new PB.CH_UPDATE_DATA_ATTR();
                    updateData.gold = -minus_spend;
                    updateData.role = roleData;

                    Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, updateData, this.BuyWeaponOrRoleCallback, "金币购买角色超时", "金币购买角色失败");
                }
            }
            // 钻石
            else if ( 3 == type )
            {
                if ( Singleton<GameDataManager>.Instance.PlayerDiamond < spend )
                {
                    if ( Window<WndPromptBox>.Exist )
                    {
                        // Same prompt flow as gold, but OK opens the store on its diamond tab.
                        System.Action oktodo = delegate()
                        {
                            if (Window<WndDiamondGoldStore>.Exist)
                            {
                                Window<WndDiamondGoldStore>.Instance.SetShowType(EStoreGoodsType.Diamond);
                            }
                            Window<WndPromptBox>.Instance.Hide();
                        };

                        System.Action canceltodo = delegate()
                        {
                            Window<WndPromptBox>.Instance.Hide();
                        };

                        Window<WndPromptBox>.Instance.SettingPanel("钻石不足", "你的钻石不足,你想获得更多的钻石吗?", oktodo, canceltodo, canceltodo, "好的", "取消");
                        Window<WndPromptBox>.Instance.Show();
                    }
                    _BuyWeaponSucceedAction = null;
                    _BuyRoleSucceedAction = null;
                    return;
                }

                if ( AccountDataManagerHelper.BWR_TYPE.BWR_BuyWeapon == buy_type )
                {
                    PB.CH_UPDATE_DATA_ATTR updateData = new PB.CH_UPDATE_DATA_ATTR();
                    updateData.diamond = -minus_spend;
                    updateData.weapon = weaponData;

                    Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, updateData, this.BuyWeaponOrRoleCallback, "钻石购买武器超时", "钻石购买武器失败");
                }
                else
                {
                    PB.CH_UPDATE_DATA_ATTR updateData = new PB.CH_UPDATE_DATA_ATTR();
                    updateData.diamond = -minus_spend;
                    updateData.role = roleData;

                    Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, updateData, this.BuyWeaponOrRoleCallback, "钻石购买角色超时", "钻石购买角色失败");
                }
            }
            // 成就币
            else if ( 4 == type )
            {
                if ( Singleton<GameDataManager>.Instance.PlayerAchievementCoin < spend )
                {
                    if ( Window<WndPromptBox>.Exist )
                    {
                        // For achievement coins, OK closes the role and weapon list windows and
                        // shows the account window on secondary page 2 instead of opening a store.
                        System.Action oktodo = delegate()
                        {
                            if ( Window<WndRole>.Exist )  
                            { 
                                Window<WndRole>.Instance.Close(); 
                            }
                            if ( Window<WndWeaponList>.Exist ) 
                            {
                                Window<WndWeaponList>.Instance.Close(); 
                            }
                            if ( WndAccount.Exist )
                            {
                                WndAccount.Instance.Show();
                                WndAccount.Instance.SelectSecondaryWnd(2);
                            }
                            Window<WndPromptBox>.Instance.Hide();
                        };

                        System.Action canceltodo = delegate()
                        {
                            Window<WndPromptBox>.Instance.Hide();
                        };

                        Window<WndPromptBox>.Instance.SettingPanel("成就币不足", "你的成就币不足,你想获得更多的成就币吗?", oktodo, canceltodo, canceltodo, "好的", "取消");
                        Window<WndPromptBox>.Instance.Show();
                    }
                    _BuyWeaponSucceedAction = null;
                    _BuyRoleSucceedAction = null;
                    return;
                }

                if ( AccountDataManagerHelper.BWR_TYPE.BWR_BuyWeapon == buy_type )
                {
                    PB.CH_UPDATE_DATA_ATTR updateData = new PB.CH_UPDATE_DATA_ATTR();
                    updateData.achieve_gold = -minus_spend;
                    updateData.weapon = weaponData;

                    Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, updateData, this.BuyWeaponOrRoleCallback, "成就币购买武器超时", "成就币购买武器失败");
                }
                else
                {
                    PB.CH_UPDATE_DATA_ATTR updateData = new PB.CH_UPDATE_DATA_ATTR();
                    updateData.achieve_gold = -minus_spend;
                    updateData.role = roleData;

                    Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, updateData, this.BuyWeaponOrRoleCallback, "成就币购买角色超时", "成就币购买角色失败");
                }
            }
            // PVP币
            else if ( 5 == type )
            {
                if ( Singleton<GameDataManager>.Instance.PlayerPvpCoin < spend )
                {
                    if ( Window<WndPromptBox>.Exist )
                    {
                        // For PVP coins, OK closes the same two windows and opens the PVP ranking
                        // window.
                        System.Action oktodo = delegate()
                        {
                            if ( Window<WndRole>.Exist ) 
                            { 
                                Window<WndRole>.Instance.Close(); 
                            }
                            if ( Window<WndWeaponList>.Exist )  
                            { 
                                Window<WndWeaponList>.Instance.Close(); 
                            }
                            Window<WndPvpRanking>.Instance.Open(true);
                            Window<WndPromptBox>.Instance.Hide();
                        };

                        System.Action canceltodo = delegate()
                        {
                            Window<WndPromptBox>.Instance.Hide();
                        };

                        Window<WndPromptBox>.Instance.SettingPanel("PVP币不足", "你的PVP币不足,你想获得更多的PVP币吗?", oktodo, canceltodo, canceltodo, "好的", "取消");
                        Window<WndPromptBox>.Instance.Show();
                    }
                    _BuyWeaponSucceedAction = null;
                    _BuyRoleSucceedAction = null;
                    return;
                }

                if ( AccountDataManagerHelper.BWR_TYPE.BWR_BuyWeapon == buy_type )
                {
                    PB.CH_UPDATE_DATA_ATTR updateData = new PB.CH_UPDATE_DATA_ATTR();
                    updateData.pvp_gold = -minus_spend;
                    updateData.weapon = weaponData;

                    Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, updateData, this.BuyWeaponOrRoleCallback, "PVP币购买武器超时", "PVP币购买武器失败");
                }
                else
                {
                    PB.CH_UPDATE_DATA_ATTR updateData = new PB.CH_UPDATE_DATA_ATTR();
                    updateData.pvp_gold = -minus_spend;
                    updateData.role = roleData;

                    Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, updateData, this.BuyWeaponOrRoleCallback, "PVP币购买角色超时", "PVP币购买角色失败");
                }
            }
        }

        /// <summary>
        /// Handles the reply for both weapon and role upgrades. Only gold is applied, because both
        /// upgrade methods charge gold alone. Then each pending upgrade action that is set runs
        /// once and is cleared.
        /// </summary>
        private void UpLvWeaponOrRoleCallback(PB.HC_DATA_RET ret)
        {
            if ( ret.gold > 0 )
            {
                Singleton<GameDataManager>.Instance.PlayerGold = (uint)ret.gold;
                PlayerPrefs.SetInt("PlayerGold", ret.gold);
                if ( WndMenu.Exist )
                {
                    WndMenu.Instance.UpdatePlayerGold();
                }
            }

            if ( _UpLvWeaponSucceedAction != null )
            {
                _UpLvWeaponSucceedAction();
                _UpLvWeaponSucceedAction = null;
            }

            if ( _UpLvRoleSucceedAction != null )
            {
                _UpLvRoleSucceedAction();
                _UpLvRoleSucceedAction = null;
            }
        }
        /// <summary>
        /// Raises one weapon stat by one level for a gold price. Gold is checked first, then the
        /// chosen stat against its cap in MaxLevelList: index 0 is attack, 1 magazine, 2 distance
        /// and 3 buff. The request carries the whole new four-part level string plus -spend gold.
        /// Failing either check shows a prompt, clears the pending action and sends nothing.
        /// </summary>
        public void UpLvWeapon(WeaponDataEntity weaponEntity, WeaponDataEntity.EWeaponUplvOption option, uint spend, System.Action action)
        {
            int minus_spend = (int)spend;
            PB.data_weapon weaponData = new PB.data_weapon();
            PB.item_weapon itemWeapon = new PB.item_weapon();
            // Set early so both failure branches can clear it. A failed upgrade never runs the
            // action.
            _UpLvWeaponSucceedAction = action;
            if ( Singleton<GameDataManager>.Instance.PlayerGold < spend )
            {
                if ( Window<WndPromptBox>.Exist )
                {
                    System.Action oktodo = delegate()
                    {
                        if (Window<WndDiamondGoldStore>.Exist)
                        {
                            Window<WndDiamondGoldStore>.Instance.SetShowType(EStoreGoodsType.Gold);
                        }
                        Window<WndPromptBox>.Instance.Hide();
                    };

                    System.Action canceltodo = delegate()
                    {
                        Window<WndPromptBox>.Instance.Hide();
                    };

                    Window<WndPromptBox>.Instance.SettingPanel("金币不足", "你的金币不足,你想获得更多的金币吗?", oktodo, canceltodo, canceltodo, "好的", "取消");
                    Window<WndPromptBox>.Instance.Show();
                }
                _UpLvWeaponSucceedAction = null;
                return;
            }

            // Stays false if the stat is at its cap or the option matches no case, and both lead
            // to the max-level prompt below.
            bool able_upgrade = false;
            uint attack_lv = weaponEntity.CurrentAttackLv;
            uint max_magazine_lv = weaponEntity.CurrentMaxMagazineNumLv;
            uint shoot_dist_lv = weaponEntity.CurrentShootDistLv;
            uint equip_buff_lv = weaponEntity.CurrentBuffLv;
            // Only the selected stat is raised; the other three are copied so the full string can
            // be rebuilt. For example, levels 3-2-1-1 with EWO_Attack and MaxLevelList[0] = 5 give
            // "4-2-1-1", and at 5 the check fails.
            switch ( option )
            {
                case WeaponDataEntity.EWeaponUplvOption.EWO_Attack:
                    {
                        if ( attack_lv < weaponEntity.MaxLevelList[0] )
                        {
                            able_upgrade = true;
                            attack_lv++;
                        }
                    }
                    break;
                case WeaponDataEntity.EWeaponUplvOption.EWO_MaxMagazineNum:
                    {
                        if ( max_magazine_lv < weaponEntity.MaxLevelList[1] )
                        {
                            able_upgrade = true;
                            max_magazine_lv++;
                        }
                    }
                    break;
                case WeaponDataEntity.EWeaponUplvOption.EWO_ShootDist:
                    {
                        if ( shoot_dist_lv < weaponEntity.MaxLevelList[2] )
                        {
                            able_upgrade = true;
                            shoot_dist_lv++;
                        }
                    }
                    break;
                case WeaponDataEntity.EWeaponUplvOption.EWO_Buff:
                    {
                        if ( equip_buff_lv < weaponEntity.MaxLevelList[3] )
                        {
                            able_upgrade = true;
                            equip_buff_lv++;
                        }
                    }
                    break;
            }

            if ( !able_upgrade )
            {
                if ( Window<WndPromptBox>.Exist )
                {
                    System.Action canceltodo = delegate()
                    {
                        Window<WndPromptBox>.Instance.Hide();
                    };

                    Window<WndPromptBox>.Instance.SettingPanel("LV MAX", "当前的升级项已达到满级", canceltodo, canceltodo, "确定");
                    Window<WndPromptBox>.Instance.Show();
                }
                _UpLvWeaponSucceedAction = null;
                return;
            }

            itemWeapon.id = Helper.ConvertStringToByteArrayForProtocolBuffer(weaponEntity.ResID);
            // Field order is attack, magazine, distance, buff. _LoadGameData stores this same
            // string under "<id>_Lv", and UpDataPvpDataForWnd rebuilds it in the same order.
            itemWeapon.lv = Helper.ConvertStringToByteArrayForProtocolBuffer(string.Format("{0}-{1}-{2}-{3}", attack_lv, max_magazine_lv, shoot_dist_lv, equip_buff_lv));
            itemWeapon.get = true;
            weaponData.weapon.Add(itemWeapon);

            PB.CH_UPDATE_DATA_ATTR updateData = new PB.CH_UPDATE_DATA_ATTR();
            updateData.gold = -minus_spend;
            updateData.weapon = weaponData;
            Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, updateData, this.UpLvWeaponOrRoleCallback, "升级武器超时", "升级武器失败");
        }
        /// <summary>
        /// Same flow for roles, with a two-part "role-skill" level string. MaxLevelList[0] caps the
        /// role level and [1] the skill level. For example, 2-1 with ERO_SkillLevel and a cap of 3
        /// sends "2-2" and -spend gold.
        /// </summary>
        public void UpLvRole(RoleDataEntity roleEntity, RoleDataEntity.ERoleUplvOption option, uint spend, System.Action action)
        {
            int minus_spend = (int)spend;
            PB.data_role roleData = new PB.data_role();
            PB.item_role itemRole = new PB.item_role();
            _UpLvRoleSucceedAction = action;
            if ( Singleton<GameDataManager>.Instance.PlayerGold < spend )
            {
                if ( Window<WndPromptBox>.Exist )
                {
                    System.Action oktodo = delegate()
                    {
                        if (Window<WndDiamondGoldStore>.Exist)
                        {
                            Window<WndDiamondGoldStore>.Instance.SetShowType(EStoreGoodsType.Gold);
                        }
                        Window<WndPromptBox>.Instance.Hide();
                    };

                    System.Action canceltodo = delegate()
                    {
                        Window<WndPromptBox>.Instance.Hide();
                    };

                    Window<WndPromptBox>.Instance.SettingPanel("金币不足", "你的金币不足,你想获得更多的金币吗?", oktodo, canceltodo, canceltodo, "好的", "取消");
                    Window<WndPromptBox>.Instance.Show();
                }
                _UpLvRoleSucceedAction = null;
                return;
            }

            bool able_upgrade = false;
            uint role_level = roleEntity.CurrentRoleLevel;
            uint skill_level = roleEntity.CurrentSkillLevel;
            switch ( option )
            {
                case RoleDataEntity.ERoleUplvOption.ERO_RoleLevel:
                    {
                        if ( role_level < roleEntity.MaxLevelList[0] )
                        {
                            able_upgrade = true;
                            role_level++;
                        }
                    }
                    break;
                case RoleDataEntity.ERoleUplvOption.ERO_SkillLevel:
                    {
                        if ( skill_level < roleEntity.MaxLevelList[1] )
                        {
                            able_upgrade = true;
                            skill_level++;
                        }
                    }
                    break;
            }

            if ( !able_upgrade )
            {
                if ( Window<WndPromptBox>.Exist )
                {
                    System.Action canceltodo = delegate()
                    {
                        Window<WndPromptBox>.Instance.Hide();
                    };

                    Window<WndPromptBox>.Instance.SettingPanel("LV MAX", "当前的升级项已达到满级", canceltodo, canceltodo, "确定");
                    Window<WndPromptBox>.Instance.Show();
                }
                _UpLvRoleSucceedAction = null;
                return;
            }

            itemRole.id = Helper.ConvertStringToByteArrayForProtocolBuffer(roleEntity.ResID);
            // Both levels are always sent, so the server gets the complete current state of the
            // role rather than a change.
            itemRole.lv = Helper.ConvertStringToByteArrayForProtocolBuffer(string.Format("{0}-{1}", role_level, skill_level));
            roleData.role.Add(itemRole);

            PB.CH_UPDATE_DATA_ATTR updateData = new PB.CH_UPDATE_DATA_ATTR();
            updateData.gold = -minus_spend;
            updateData.role = roleData;
            Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, updateData, this.UpLvWeaponOrRoleCallback, "升级角色超时", "升级角色失败");
        }

        /// <summary>
        /// Runs the pending grow-up award action once and clears it. Unlike the purchase callbacks,
        /// it writes no returned balances locally.
        /// </summary>
        private void GetGrowUpTaskAwardCallback(PB.HC_DATA_RET ret)
        {
            if ( _GetGrowUpTaskAwardSucceedAction != null )
            {
                _GetGrowUpTaskAwardSucceedAction();
                _GetGrowUpTaskAwardSucceedAction = null;
            }
        }
        /// <summary>
        /// Sends the award items as positive grants built by GetDataBasedOnItemMap. The action runs
        /// only when the request's reply arrives.
        /// </summary>
        public void GetGrowUpTaskAward(List<MaterialItem> awards, System.Action action)
        {
            PB.CH_UPDATE_DATA_ATTR data = GetDataBasedOnItemMap(awards);
            _GetGrowUpTaskAwardSucceedAction = action;

            Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, data, this.GetGrowUpTaskAwardCallback, "获得成长目标奖励超时", "获得成长目标奖励失败");
        }
        /// <summary>
        /// Same pattern for daily tasks. The reply content is ignored, and only the stored action
        /// runs.
        /// </summary>
        private void GetDailyTaskAwardCallback(PB.HC_DATA_RET ret)
        {
            if ( _GetDailyTaskAwardSucceedAction != null )
            {
                _GetDailyTaskAwardSucceedAction();
                _GetDailyTaskAwardSucceedAction = null;
            }
        }
        public void GetDailyTaskAward(List<MaterialItem> awards, System.Action action)
        {
            PB.CH_UPDATE_DATA_ATTR data = GetDataBasedOnItemMap(awards);
            _GetDailyTaskAwardSucceedAction = action;

            Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, data, this.GetDailyTaskAwardCallback, "获得日常任务奖励超时", "获得日常任务奖励失败");
        }
        /// <summary>
        /// Same pattern for achievement awards. It runs and clears the stored action without
        /// reading the reply.
        /// </summary>
        private void GetAchievementAwardCallback(PB.HC_DATA_RET ret)
        {
            if ( _GetAchievementAwardSucceedAction != null )
            {
                _GetAchievementAwardSucceedAction();
                _GetAchievementAwardSucceedAction = null;
            }
        }
        public void GetAchievementAward(List<MaterialItem> awards, System.Action action)
        {
            PB.CH_UPDATE_DATA_ATTR data = GetDataBasedOnItemMap(awards);
            _GetAchievementAwardSucceedAction = action;

            Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, data, this.GetAchievementAwardCallback, "获得成就奖励超时", "获得成就奖励失败");
        }
        private void UnLockAchievementCallback(PB.HC_DATA_RET ret)
        {
            if ( _UnLockAchievementSucceedAction != null )
            {
                _UnLockAchievementSucceedAction();
                _UnLockAchievementSucceedAction = null;
            }
        }
        /// <summary>
        /// Reports achievement progress. ids, steps and finisheds are parallel lists read at the
        /// same index, so the other two must have at least as many entries as ids. IDs are sent
        /// one-based, so local index 0 goes out as "1", which matches the "LA_&lt;n&gt;" keys that
        /// _SaveGameData builds from i + 1.
        /// </summary>
        public void UnLockAchievement( List<int> ids, List<int> steps, List<bool> finisheds, Action action)
        {
            PB.CH_DATA_ACHIEVE updateAchieveData = new PB.CH_DATA_ACHIEVE();
            PB.data_achieve achieve = new PB.data_achieve();
            for (int i = 0; i < ids.Count; i++)
            {
                PB.item_achieve item = new PB.item_achieve();
                item.id = Helper.ConvertStringToByteArrayForProtocolBuffer((ids[i] + 1).ToString());
                item.step = steps[i];
                item.get = finisheds[i];
                achieve.achieve.Add(item);
            }
            updateAchieveData.data = achieve;
            _UnLockAchievementSucceedAction = action;
            Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_DATA_ACHIEVE, updateAchieveData, this.UnLockAchievementCallback, "解锁成就超时", "解锁成就失败");
        }
        private void CompleteGrowUpTaskCallback(PB.HC_DATA_RET ret)
        {
            if ( _CompleteGrowUpTaskSucceedAction != null )
            {
                _CompleteGrowUpTaskSucceedAction();
                _CompleteGrowUpTaskSucceedAction = null;
            }
        }
        /// <summary>
        /// Marks grow-up tasks complete. Each entry is keyed by the GROWTARGET ID string and sent
        /// with its CompleteStep and get set to true, and an empty list sends an empty growth
        /// section.
        /// </summary>
        public void CompleteGrowUpTask(List<GROWTARGET> growths, System.Action action)
        {
            PB.CH_DATA_GROWTH updateGrowData = new PB.CH_DATA_GROWTH();
            PB.data_growth growth = new PB.data_growth();
            for ( int i = 0; i < growths.Count; ++i )
            {
                PB.item_growth item = new PB.item_growth();
                item.id = Helper.ConvertStringToByteArrayForProtocolBuffer(growths[i].ID);
                item.step = (int)growths[i].CompleteStep;
                item.get = true;
                growth.growth.Add(item);
            }
            updateGrowData.data = growth;
            _CompleteGrowUpTaskSucceedAction = action;
            Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_DATA_GROWTH, updateGrowData, this.CompleteGrowUpTaskCallback, "完成成长目标超时", "完成成长目标失败");
        }
        /// <summary>
        /// Second stage of a settlement. After the item and currency request answers, it sends a
        /// base-attribute update chosen by the stored _LevelType. Only the default branch fills
        /// hero_lv and pve_step from the fields saved by LevelSettlement, and the other branches
        /// send an empty base message. Its reply goes to LevelSettlementCallback, which runs the
        /// caller's action.
        /// </summary>
        private void LevelSettlementGetAwardCallback(PB.HC_DATA_RET ret)
        {
            switch ( _LevelType )
            {
                case ELevelType.ELT_ZDBN:
                {
                    PB.CH_UPDATE_BASE_ATTR updatePlayerData = new PB.CH_UPDATE_BASE_ATTR();
                    Singleton<AccountDataManager>.Instance.RequestUpdateBaseData(updatePlayerData, this.LevelSettlementCallback, "结算战斗本能副本超时");
                }
                break;
                case ELevelType.ELT_LSXD:
                {
                    PB.CH_UPDATE_BASE_ATTR updatePlayerData = new PB.CH_UPDATE_BASE_ATTR();
                    Singleton<AccountDataManager>.Instance.RequestUpdateBaseData(updatePlayerData, this.LevelSettlementCallback, "结算猎杀行动副本超时");
                }
                break;
                case ELevelType.ELT_WuJin:
                {
                    PB.CH_UPDATE_BASE_ATTR updatePlayerData = new PB.CH_UPDATE_BASE_ATTR();
                    Singleton<AccountDataManager>.Instance.RequestUpdateBaseData(updatePlayerData, this.LevelSettlementCallback, "结算无尽挑战副本超时!");
                }
                break;
                default:
                {
                    PB.CH_UPDATE_BASE_ATTR updatePlayerData = new PB.CH_UPDATE_BASE_ATTR();
                    updatePlayerData.hero_lv = _TempLv;
                    updatePlayerData.pve_step = _TempLevelStep;
                    Singleton<AccountDataManager>.Instance.RequestUpdateBaseData(updatePlayerData, this.LevelSettlementCallback, "结算推图关卡超时");
                }
                break;
            }
        }
        /// <summary>
        /// Runs the settlement action only after both requests of the chain have answered, then
        /// clears it.
        /// </summary>
        private void LevelSettlementCallback(PB.HC_UPDATE_BASE_ATTR ret)
        {
            if (_LevelSettlementTaskSucceedAction != null)
            {
                _LevelSettlementTaskSucceedAction();
                _LevelSettlementTaskSucceedAction = null;
            }
        }
        /// <summary>
        /// Settles a finished level. param is positional, and its layout depends on levelType, as
        /// shown per case; no branch reads param[1]. Unboxing casts such as (int)param[0] need a
        /// boxed int exactly, so a boxed uint or long throws InvalidCastException. Teach and None
        /// return without a request and never run action.
        /// </summary>
        public void LevelSettlement(ELevelType levelType, System.Action action, params object[] param)
        {
            _LevelType = levelType;
            switch (levelType)
            {
                case ELevelType.ELT_Teach:
                case ELevelType.ELT_None:
                    return;
                case ELevelType.ELT_ZDBN:
                    {
                        // ZDBN layout: param[0] diamonds gained (int), param[2] used item IDs
                        // (string[]), param[3] their counts (int[]). Counts are negated so the
                        // server subtracts them: IDs {"a"} with counts {2} send num -2.
                        PB.CH_UPDATE_DATA_ATTR updateBagData = new PB.CH_UPDATE_DATA_ATTR();
                        updateBagData.diamond = (int)param[0];
                        // A wrong type gives null through `as`, and items.Length then throws
                        // NullReferenceException. The count array is read at the same index, so it
                        // must be at least as long as the ID array.
                        string[] items = param[2] as string[];
                        int[] itemsnum = param[3] as int[];
                        PB.data_item itemData = new PB.data_item();
                        for (int i = 0; i < items.Length; i++)
                        {
                            PB.item_item item = new PB.item_item();
                            item.id = Helper.ConvertStringToByteArrayForProtocolBuffer(items[i]);
                            item.num = -itemsnum[i];
                            itemData.item.Add(item);
                        }
                        updateBagData.item = itemData;

                        // Stored just before sending, so the action is reached only through the
                        // two-stage callback chain.
                        _LevelSettlementTaskSucceedAction = action;
                        Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, updateBagData, LevelSettlementGetAwardCallback, "结算战斗本能副本超时", "结算战斗本能副本失败");
                    }
                    break;
                case ELevelType.ELT_LSXD:
                    {
                        // LSXD layout: param[0] reward list (List<MaterialItem>), param[2] and
                        // param[3] used item IDs and counts. Used items are appended to the reward
                        // item list, so one data_item can hold positive grants and negative uses
                        // together.
                        List<MaterialItem> awards = param[0] as List<MaterialItem>;
                        PB.CH_UPDATE_DATA_ATTR updateBagData = GetDataBasedOnItemMap(awards);
                        string[] items = param[2] as string[];
                        int[] itemsnum = param[3] as int[];
                        PB.data_item itemData = updateBagData.item ?? new PB.data_item();
                        for (int i = 0; i < items.Length; i++)
                        {
                            PB.item_item item = new PB.item_item();
                            item.id = Helper.ConvertStringToByteArrayForProtocolBuffer(items[i]);
                            item.num = -itemsnum[i];
                            itemData.item.Add(item);
                        }
                        updateBagData.item = itemData;

                        _LevelSettlementTaskSucceedAction = action;
                        Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, updateBagData, LevelSettlementGetAwardCallback, "结算猎杀行动副本超时", "结算猎杀行动副本失败");
                    }
                    break;
                case ELevelType.ELT_WuJin:
                    {
                        // WuJin layout: param[0] gold gained (int), param[2] used item IDs and
                        // param[3] their counts, with counts negated as in the other branches.
                        PB.CH_UPDATE_DATA_ATTR updateBagData = new PB.CH_UPDATE_DATA_ATTR();
                        updateBagData.gold = (int)param[0];
                        string[] items = param[2] as string[];
                        int[] itemsnum = param[3] as int[];
                        PB.data_item itemData = new PB.data_item();
                        for (int i = 0; i < items.Length; i++)
                        {
                            PB.item_item item = new PB.item_item();
                            item.id = Helper.ConvertStringToByteArrayForProtocolBuffer(items[i]);
                            item.num = -itemsnum[i];
                            itemData.item.Add(item);
                        }
                        updateBagData.item = itemData;

                        _LevelSettlementTaskSucceedAction = action;
                        Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, updateBagData, LevelSettlementGetAwardCallback, "结算无尽挑战副本超时", "结算无尽挑战副本失败");
                    }
                    break;
                default:
                    {
                        // Default layout: [0] rewards, [2] extra gold, [3] hero level, [4] level
                        // step, [5] used item IDs, [6] their counts. Level and step wait in fields
                        // until LevelSettlementGetAwardCallback sends them.
                        List<MaterialItem> awards = param[0] as List<MaterialItem>;
                        _TempLv = (int)param[3];
                        _TempLevelStep = (int)param[4];
                        PB.CH_UPDATE_DATA_ATTR updateBagData = GetDataBasedOnItemMap(awards);
                        // Adds to any gold already in the rewards: rewards granting 100 gold with
                        // param[2] = 30 send gold 130.
                        updateBagData.gold += (int)param[2];
                        string[] items = param[5] as string[];
                        int[] itemsnum = param[6] as int[];
                        PB.data_item itemData = updateBagData.item ?? new PB.data_item();
                        for (int i = 0; i < items.Length; i++)
                        {
                            PB.item_item item = new PB.item_item();
                            item.id = Helper.ConvertStringToByteArrayForProtocolBuffer(items[i]);
                            item.num = -itemsnum[i];
                            itemData.item.Add(item);
                        }
                        updateBagData.item = itemData;

                        _LevelSettlementTaskSucceedAction = action;
                        Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, updateBagData, LevelSettlementGetAwardCallback, "结算推图关卡超时", "结算推图关卡失败");
                    }
                    break;
            }
        }
        /// <summary>
        /// Runs the sign-in award action once and clears it. The reply's balances are not read
        /// here.
        /// </summary>
        private void GetSignAwardCallback(PB.HC_DATA_RET ret)
        {
            if ( _GetSignAwardSucceedAction != null )
            {
                _GetSignAwardSucceedAction();
                _GetSignAwardSucceedAction = null;
            }
        }
        public void GetSignAward(List<MaterialItem> items, System.Action action)
        {
            PB.CH_UPDATE_DATA_ATTR data = GetDataBasedOnItemMap(items);
            _GetSignAwardSucceedAction = action;
            Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, data, this.GetSignAwardCallback, "获取签到奖励超时", "获取签到奖励失败");
        }
        /// <summary>
        /// Reports one SDK payment as a purchase list with a single entry. The ID is turned into
        /// protobuf bytes, while order_id is set as a string. Both actions go straight to
        /// RequestUpdatePurchase.
        /// </summary>
        public void SdkPay(string sdk_id, string order_id, int num, System.Action<PB.HC_PURCHASE> action, System.Action action_1)
        {
            PB.data_purchase this_purchase = new PB.data_purchase();
            PB.item_purchase item_purch = new PB.item_purchase();
            item_purch.id = Helper.ConvertStringToByteArrayForProtocolBuffer(sdk_id);
            item_purch.num = num;
            item_purch.order_id = order_id;
            this_purchase.purchase.Add(item_purch);
            Singleton<AccountDataManager>.Instance.RequestUpdatePurchase(this_purchase, action, action_1);
        }
        /// <summary>
        /// Sends purchase entries that are already built, in one request. An empty list still sends
        /// a request with no entries.
        /// </summary>
        public void SdkPayList(List<PB.item_purchase> item_purchases, System.Action<PB.HC_PURCHASE> action, System.Action action_1)
        {
            PB.data_purchase this_purchase = new PB.data_purchase();
            for (int i = 0; i < item_purchases.Count; ++i)
            {
                this_purchase.purchase.Add(item_purchases[i]);
            }
            Singleton<AccountDataManager>.Instance.RequestUpdatePurchase(this_purchase, action, action_1);
        }
        public void UploadBackPackString(string BackPackString, System.Action<PB.HC_DATA_RET> action)
        {
            PB.CH_UPDATE_DATA_ATTR updatePlayerData = new PB.CH_UPDATE_DATA_ATTR();
            Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, updatePlayerData, action, "背包信息更新超时", "背包信息更新失败");
        }
        private void BuyItemFromDiamondCallback(PB.HC_DATA_RET ret)
        {
            if ( _BuyItemFromDiamondSucceedAction != null )
            {
                _BuyItemFromDiamondSucceedAction();
                _BuyItemFromDiamondSucceedAction = null;
            }
        }
        /// <summary>
        /// Buys usable items with diamonds. item_Ids sets the count, and item_Nums is read at the
        /// same index, so it must be at least as long. The price is sent as -spend diamonds, with
        /// positive item counts. When diamonds are short, a localized prompt is shown and the
        /// action is never stored.
        /// </summary>
        public void BuyItemFromDiamond(uint spend, string[] item_Ids, int[] item_Nums, System.Action action)
        {
            int buyTimes = item_Ids.Length;

            if ( Singleton<GameDataManager>.Instance.PlayerDiamond < spend )
            {
                System.Action oktodo = delegate()
                {
                    Window<WndPromptBox>.Instance.Hide();
                };

                Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000007"),
                    oktodo, oktodo, Localization.Get("1250024"));
                Window<WndPromptBox>.Instance.Show();
                return;
            }

            int minus_spend = (int)spend;
            PB.CH_UPDATE_DATA_ATTR updatePlayerData = new PB.CH_UPDATE_DATA_ATTR();
            updatePlayerData.diamond = -minus_spend;
            PB.data_item itemData = new PB.data_item();
            for (int i = 0; i < buyTimes; i++)
            {
                PB.item_item item = new PB.item_item();
                item.id = Helper.ConvertStringToByteArrayForProtocolBuffer(item_Ids[i]);
                item.num = item_Nums[i];
                itemData.item.Add(item);
            }
            updatePlayerData.item = itemData;

            // Stored only after the balance check passes, so the shortfall path has nothing to
            // clear.
            _BuyItemFromDiamondSucceedAction = action;
            Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, updatePlayerData, this.BuyItemFromDiamondCallback, "购买道具超时", "购买道具失败");
        }
        /// <summary>
        /// Sends an empty account message. AccountDataToServerBack ignores the reply, so callers
        /// get no completion signal.
        /// </summary>
        public void SendAccountDataToServer()
        {
            PB.CH_DATA_ACCOUNT account = new PB.CH_DATA_ACCOUNT();
            Singleton<AccountDataManager>.Instance.RequestUpdateData(MSG_CMD.CMD_CH_DATA_ACCOUNT, account, AccountDataToServerBack, "上传账号信息超时", "上传账号信息失败");
        }
        private void AccountDataToServerBack(PB.HC_DATA_RET ret)
        {
        }
        /// <summary>
        /// Builds the player's PVP card, adding the user ID from AccountDataManager, and forwards
        /// it. Role and weapon are sent exactly as passed.
        /// </summary>
        public void UpDatePvpData(string name, string nationality, int lv, int rank, PB.item_role role, PB.item_weapon weapon, System.Action<PB.HC_UPDATE_PVP_DATA> action)
        {
            PB.item_pvp data = new PB.item_pvp();
            data.user_id = Helper.ConvertStringToByteArrayForProtocolBuffer(Singleton<AccountDataManager>.Instance.User_id);
            data.name = Helper.ConvertStringToByteArrayForProtocolBuffer(name);
            data.nationality = Helper.ConvertStringToByteArrayForProtocolBuffer(nationality);
            data.level = lv;
            data.rank = rank;
            data.role = role;
            data.weapon = weapon;
            Singleton<AccountDataManager>.Instance.RequestUpdatePvpData(data, action);
        }
        public void GetPvpPlayers(System.Action<HC_GET_PVP_DATA> action)
        {
            Singleton<AccountDataManager>.Instance.RequestPvpPlayerList(action);
        }
        public void GetPvpRank(bool is_top, System.Action<HC_GET_PVP_RANK> action)
        {
            Singleton<AccountDataManager>.Instance.RequestPvpRankList(is_top, action);
        }
        public void GetPvpCombat(System.Action<HC_GET_COMBAT> action)
        {
            Singleton<AccountDataManager>.Instance.RequestPvpCombatList(action);
        }
        public void SettlementPvp(PB.item_combat itemCombat, System.Action<HC_PVP_END> action, System.Action errorAction)
        {
            Singleton<AccountDataManager>.Instance.RequestPvpEnd(itemCombat, action, errorAction);
        }
        public void PvpWeeklySettlement(System.Action<HC_PVP_SETTLEMENT> action)
        {
            Singleton<AccountDataManager>.Instance.RequestPvpWeeklySettlement(action);
        }
        /// <summary>
        /// Claims the PVP reward through a base update that carries only pvp_gold, set to the win
        /// or loss amount configured in GameDataManager.
        /// </summary>
        public void GetPvpAward(bool win, System.Action<PB.HC_UPDATE_BASE_ATTR> action)
        {
            PB.CH_UPDATE_BASE_ATTR updatePlayerData = new PB.CH_UPDATE_BASE_ATTR();
            updatePlayerData.pvp_gold = win ? Singleton<GameDataManager>.Instance.PvpSucceedAward : Singleton<GameDataManager>.Instance.PvpFaildAward;
            Singleton<AccountDataManager>.Instance.RequestUpdateBaseData(updatePlayerData, action, "获得PVP奖励失败");
        }
        /// <summary>
        /// Writes a server player snapshot into PlayerPrefs, under the same keys that _SaveGameData
        /// reads back. Config for the role "normal" gives default role and weapon IDs and the lists
        /// of configured roles and weapons. Sections whose message part is null are skipped and
        /// leave their keys as they were. It changes msg itself: the last growth entry is removed,
        /// so LoadGameData's callback sees the shorter list.
        /// </summary>
        private void _LoadGameData(PB.HC_GET_PLAYER_DATA msg)
        {
            string defaultRoleId = "normal";
            PLAYER tempPlayerData = DataContainer<string, PLAYER>.Instance[defaultRoleId];

            data_account account = msg.account;
            PlayerPrefs.SetInt("CountryID", account.nationality);
            PlayerPrefs.SetInt("TotalGameTime", account.time);
            // This key is written again later from msg.pve_step, and that later value is the one
            // kept.
            PlayerPrefs.SetInt("WaitPassLevelIDIndex", account.num_task);
            PlayerPrefs.SetInt("KilledMonsterNum", account.num_monster);
            PlayerPrefs.SetInt("KilledBossNum", account.num_boss);
            PlayerPrefs.SetInt("DeadTimes", account.num_death);
            PlayerPrefs.SetInt("MaxHurtValue", account.max_damage);

            week_sign week_Sign_Data = account.sign;
            // Clamped to the seven sign-in days 0 to 6, so a server value of 9 is stored as 6.
            PlayerPrefs.SetInt("SignIndex", Mathf.Clamp(week_Sign_Data.sign_index, 0, 6));
            // An empty server date is replaced by the same default that _SaveGameData uses when
            // this key is absent.
            PlayerPrefs.SetString("SignDate", (string.IsNullOrEmpty(week_Sign_Data.sign_date) ? "2/5/1924" : week_Sign_Data.sign_date));
            for (int i = 0; i < 7; ++i)
            {
                // Seven WeekSign keys are always written, and states the server did not send
                // become 0: with three states, days 3 to 6 are 0.
                PlayerPrefs.SetInt("WeekSign_" + i, week_Sign_Data.sign_state.Count > i ? week_Sign_Data.sign_state[i] : 0);
            }

            // achieve
            data_achieve data_achieve_var = msg.achieve;
            if (data_achieve_var != null)
            {
                for (int i = 0; i < data_achieve_var.achieve.Count; ++i)
                {
                    item_achieve temp_achieve_item = data_achieve_var.achieve[i];
                    // Entries with an empty ID are skipped. Other IDs index the LOCALACHIEVEMENT
                    // config directly.
                    string achievekey = Helper.ConvertByteArrayToStringForProtocolBuffer(temp_achieve_item.id);
                    if (!string.IsNullOrEmpty(achievekey))
                    {
                        LOCALACHIEVEMENT temp_achieve_item_config = DataContainer<string, LOCALACHIEVEMENT>.Instance[achievekey];
                        // Finished is worked out locally by comparing step with the config's
                        // CompleteValue: with CompleteValue 10, a step of 12 stores 1 and a step
                        // of 9 stores 0.
                        PlayerPrefs.SetInt("LA_" + achievekey + "isFinished", (temp_achieve_item_config.CompleteValue <= temp_achieve_item.step) ? 1 : 0);
                        PlayerPrefs.SetInt("LA_" + achievekey + "isGetRewards", temp_achieve_item.get ? 1 : 0);
                        PlayerPrefs.SetInt("LA_" + achievekey + "progress", temp_achieve_item.step);
                    }
                }
            }

            PlayerPrefs.SetInt("PlayerAchievementCoin", msg.achieve_gold);

            // bag
            data_bag data_bag_var = msg.bag;
            if (data_bag_var != null)
            {
                for (int i = 0; i < data_bag_var.bag.Count; ++i)
                {
                    item_bag temp_bag_item = data_bag_var.bag[i];
                    // Bag entries become "Backpack_Item<i>" = "id|num" with a zero-based index,
                    // and the count is written after. Keys from an earlier, longer bag beyond the
                    // new count are not removed.
                    PlayerPrefs.SetString("Backpack_Item" + i.ToString(), string.Format("{0}|{1}", Helper.ConvertByteArrayToStringForProtocolBuffer(temp_bag_item.id), temp_bag_item.num));
                }
                PlayerPrefs.SetInt("Backpack_TotalAmount", data_bag_var.bag.Count);
            }

            // current_weapon packs up to eight '|' fields: role, weapon, the speed, scope, snipe
            // and near extra weapons, then two course flags. Trailing fields that are absent keep
            // their defaults: "R1|W1" gives role R1, weapon W1, four "NULL" extras and flags 0.
            // LoadGameData has already turned away an empty string, so field 0 is present.
            string[] tempCurWeaponID = Helper.ConvertByteArrayToStringForProtocolBuffer(msg.current_weapon).Split(new char[] { '|' });
            string initRoleId = tempPlayerData.InitalRole;
            string initweaponId = tempPlayerData.InitalWeapon;
            string curWeaponId_ExtraSpeed = "NULL";
            string curWeaponId_ExtraScope = "NULL";
            string curWeaponId_ExtraSnipe = "NULL";
            string curWeaponId_ExtraNear = "NULL";
            int newcourseflag = 0;
            if (tempCurWeaponID != null && tempCurWeaponID.Length >= 1)
                initRoleId = tempCurWeaponID[0];
            if (tempCurWeaponID != null && tempCurWeaponID.Length >= 2)
                initweaponId = tempCurWeaponID[1];
            if (tempCurWeaponID != null && tempCurWeaponID.Length >= 3)
                curWeaponId_ExtraSpeed = tempCurWeaponID[2];
            if (tempCurWeaponID != null && tempCurWeaponID.Length >= 4)
                curWeaponId_ExtraScope = tempCurWeaponID[3];
            if (tempCurWeaponID != null && tempCurWeaponID.Length >= 5)
                curWeaponId_ExtraSnipe = tempCurWeaponID[4];
            if (tempCurWeaponID != null && tempCurWeaponID.Length >= 6)
                curWeaponId_ExtraNear = tempCurWeaponID[5];
            if (tempCurWeaponID != null && tempCurWeaponID.Length >= 7)
                int.TryParse(tempCurWeaponID[6], out newcourseflag);
            int newcourseflagBullet = 0;
            if (tempCurWeaponID != null && tempCurWeaponID.Length >= 8)
                int.TryParse(tempCurWeaponID[7], out newcourseflagBullet);
            // The same role and weapon IDs are stored as both the current and the defend pair.
            PlayerPrefs.SetString("CurRoleID", initRoleId);
            PlayerPrefs.SetString("CurWeaponID", initweaponId);
            //出战角色、武器
            PlayerPrefs.SetString("DefendRoleId", initRoleId);
            PlayerPrefs.SetString("DefendWeaponId", initweaponId);
            //出战的拓展武器
            PlayerPrefs.SetString("CurSpeedWeaponID", curWeaponId_ExtraSpeed);
            PlayerPrefs.SetString("CurScopeWeaponID", curWeaponId_ExtraScope);
            PlayerPrefs.SetString("CurSnipeWeaponID", curWeaponId_ExtraSnipe);
            PlayerPrefs.SetString("CurNearWeaponID", curWeaponId_ExtraNear);
            PlayerPrefs.SetInt("NewbieCourseFlagData", newcourseflag);
            PlayerPrefs.SetInt("NewbieCourseFlagData_Bullet", newcourseflagBullet);

            PlayerPrefs.SetInt("PlayerDiamond", msg.diamond);

            data_equipment_tj data_equipment_tj_var = msg.equipment_tj;
            if (data_equipment_tj_var != null)
            {
                // Writes one suit reward flag per server entry, keyed by its numeric id, as 1 or
                // 0.
                foreach (item_equipment_tj item_builder in data_equipment_tj_var.tj)
                {
                    string key = string.Format("GetCollectEquipSuitReward_{0}", item_builder.id);
                    PlayerPrefs.SetInt(key, item_builder.get ? 1 : 0);
                }
            }

            data_gift data_gift_var = msg.gift;
            if (data_gift_var != null)
            {
                // Stores each gift's start time as text and its bought flag as 1 or 0, under keys
                // built from the gift id.
                foreach (item_gift item_builder in data_gift_var.gift)
                {
                    uint bag_id_temp = item_builder.id;
                    string start_time_key = string.Format("DiscountBagStartTime_{0}", bag_id_temp);
                    string buy_key = string.Format("DiscountPurchaseRecord_{0}", bag_id_temp);
                    PlayerPrefs.SetString(start_time_key, Helper.ConvertByteArrayToStringForProtocolBuffer(item_builder.start_time));
                    PlayerPrefs.SetInt(buy_key, item_builder.buy ? 1 : 0);
                }
            }

            PlayerPrefs.SetInt("PlayerGold", msg.gold);

            data_growth data_growth_var = msg.growth;
            if (data_growth_var != null)
            {
                // The server's last growth entry names the current task. It is taken out, and the
                // rest become GrowUpTask_<id> step values. This mirrors _SaveGameData, which
                // appends the current-task entry last.
                int lastIndex = data_growth_var.growth.Count - 1;
                item_growth curItemGrowTaskId = data_growth_var.growth[lastIndex];
                data_growth_var.growth.RemoveAt(lastIndex);
                foreach (item_growth growup_item in data_growth_var.growth)
                {
                    string growKey = Helper.ConvertByteArrayToStringForProtocolBuffer(growup_item.id);
                    PlayerPrefs.SetInt("GrowUpTask_" + growKey, growup_item.step);
                }
                PlayerPrefs.SetString("CurGrowUpTaskID", Helper.ConvertByteArrayToStringForProtocolBuffer(curItemGrowTaskId.id));
            }

            PlayerPrefs.SetInt("PlayerExp", msg.hero_exp);
            PlayerPrefs.SetString("PlayerName", Helper.ConvertByteArrayToStringForProtocolBuffer(msg.hero_name));

            data_item data_item_var = msg.item;
            if (data_item_var != null)
            {
                for (int i = 0; i < data_item_var.item.Count; ++i)
                {
                    item_item itemBag = data_item_var.item[i];
                    // Item counts are stored as PlayerPropNums_<id>, using the same ids that
                    // _SaveGameData rebuilds as 0 to PlayerPropIDs.Length - 1.
                    PlayerPrefs.SetInt("PlayerPropNums_" + Helper.ConvertByteArrayToStringForProtocolBuffer(itemBag.id), itemBag.num);
                }
            }

            data_monster_tj data_monster_var = msg.monster_tj;
            if (data_monster_var != null)
            {
                foreach (item_monster_tj itemMonster in data_monster_var.tj)
                {
                    string key = Helper.ConvertByteArrayToStringForProtocolBuffer(itemMonster.id);
                    // A monster counts as locked (1) when its kill count is 0 or less, and
                    // unlocked once at least one kill is recorded.
                    PlayerPrefs.SetInt("MonsterLock_" + key, itemMonster.num <= 0 ? 1 : 0);
                    PlayerPrefs.SetInt("MonsterKillAmount_" + key, itemMonster.num);
                    PlayerPrefs.SetInt("MonsterKillBonus_" + key, itemMonster.get ? 1 : 0);
                }
            }

            PlayerPrefs.SetString("Language", Helper.ConvertByteArrayToStringForProtocolBuffer(msg.nationality));

            PlayerPrefs.SetInt("WaitPassLevelIDIndex", msg.pve_step);
            // Levels up to and including pve_step are unlocked (0) and later ones are locked (1):
            // pve_step 3 with MaxLevelNum 10 unlocks 0 to 3 and locks 4 to 9.
            for (int i = 0; i < Singleton<GameDataManager>.Instance.MaxLevelNum; ++i)
            {
                PlayerPrefs.SetInt("LevelLock_" + i, i <= msg.pve_step ? 0 : 1);
            }

            PlayerPrefs.SetInt("PlayerPvpCoin", msg.pvp_gold);

            // 根据 DEFINE 来解析服务端传过来的数据.
            string tempcurEquiped = string.Empty;
            data_role data_role_var = msg.role;
            if (data_role_var != null)
            {
                // Loops over the configured roles, not the server entries, so a server role not in
                // config is ignored. Configured roles absent from the reply get level "1-1" and
                // lock 2; roles found get lock 0. Role IDs from the server are trimmed before
                // comparing, but weapon IDs below are not.
                foreach (string roleid in tempPlayerData.Roles)
                {
                    item_role itemRole = data_role_var.role.Find(delegate (item_role _itemrole)
                    {
                        string _id = Helper.ConvertByteArrayToStringForProtocolBuffer(_itemrole.id).Trim();
                        return _id.Equals(roleid);
                    });
                    PlayerPrefs.SetString(roleid + "_Lv", itemRole != null ? Helper.ConvertByteArrayToStringForProtocolBuffer(itemRole.lv) : "1-1");
                    PlayerPrefs.SetInt(roleid + "_Lock", itemRole != null ? 0 : 2);
                    // Appending ',' and then splitting visits every comma piece of the server
                    // equip string, and each piece is recorded as "roleid|piece," in one combined
                    // string covering all roles.
                    string itemid = itemRole != null ? Helper.ConvertByteArrayToStringForProtocolBuffer(itemRole.equip) + "," : string.Empty;
                    if (!string.IsNullOrEmpty(itemid))
                    {
                        string[] _itemid = itemid.Split(new char[] { ',' });
                        foreach (var id in _itemid)
                        {
                            tempcurEquiped += string.Format("{0}|{1},", roleid, id);
                        }
                    }
                }
            }
            PlayerPrefs.SetString("AllRoleCurEqiupeds", tempcurEquiped);

            PlayerPrefs.SetInt("SweepTimes", msg.rush_num);

            data_shop data_shop_var = msg.shop;
            if (data_shop_var != null)
            {
                // Shop entries keep their expiry and last-reward times as text. _SaveGameData
                // reads them back for each configured discount card.
                foreach (item_shop curitem_shop in data_shop_var.shop)
                {
                    string endTimeKey = string.Format("CurDiscountCardEndTime_{0}", curitem_shop.id);
                    string lastgetrewardtimeKey = string.Format("CurDiscountCardLastGetRewardTime_{0}", curitem_shop.id);
                    PlayerPrefs.SetString(endTimeKey, Helper.ConvertByteArrayToStringForProtocolBuffer(curitem_shop.expire_time));
                    PlayerPrefs.SetString(lastgetrewardtimeKey, Helper.ConvertByteArrayToStringForProtocolBuffer(curitem_shop.last_get));
                }
            }

            PlayerPrefs.SetInt("CurVipScore", msg.vip_exp);
            PlayerPrefs.SetInt("CurVipLevel", msg.vip_lv);

            data_weapon data_weapon_var = msg.weapon;
            if (data_weapon_var != null)
            {
                // Same lookup as for roles, with default level "1-1-1-1". Weapons absent from the
                // reply are stored with lock 2.
                foreach (var weaponid in tempPlayerData.Weapons)
                {
                    item_weapon itemWeapon = data_weapon_var.weapon.Find(delegate (item_weapon _itemweapon)
                    {
                        string _id = Helper.ConvertByteArrayToStringForProtocolBuffer(_itemweapon.id);
                        return _id.Equals(weaponid);
                    });
                    PlayerPrefs.SetString(weaponid + "_Lv", itemWeapon != null ? Helper.ConvertByteArrayToStringForProtocolBuffer(itemWeapon.lv) : "1-1-1-1");
                    PlayerPrefs.SetInt(weaponid + "_Lock", itemWeapon != null ? 0 : 2);
                }
            }
        }
        /// <summary>
        /// Requests the snapshot. An empty current_weapon counts as having no deployed weapon: a
        /// prompt is shown if the window exists, and neither _LoadGameData nor successedcallback
        /// runs. Otherwise PlayerPrefs is filled before the callback, so the callback can already
        /// read the new values.
        /// </summary>
        public void LoadGameData(System.Action<PB.HC_GET_PLAYER_DATA> successedcallback)
        {
            Singleton<AccountDataManager>.Instance.RequestGetPlayerData((PB.HC_GET_PLAYER_DATA _hc_get_player_data) =>
            {
                string curWeaponId = Helper.ConvertByteArrayToStringForProtocolBuffer(_hc_get_player_data.current_weapon);
                if (string.IsNullOrEmpty(curWeaponId))
                {
                    //没有出战武器 
                    if (Window<WndPromptBox>.Exist)
                    {
                        System.Action canceltodo = delegate ()
                        {
                            Window<WndPromptBox>.Instance.Hide();
                        };
                        Window<WndPromptBox>.Instance.SettingPanel(string.Empty,
                            Localization.Get("1000067"),
                            canceltodo, canceltodo, Localization.Get("1250024"));
                        Window<WndPromptBox>.Instance.Show();
                    }
                    return;
                }

                _LoadGameData(_hc_get_player_data);

                if ( successedcallback != null )
                {
                    successedcallback(_hc_get_player_data);
                }
            });
        }
        /// <summary>
        /// Builds the full upload snapshot, mostly from PlayerPrefs and partly from GameDataManager
        /// collections, using the key layouts that _LoadGameData writes. SaveAccountData is called
        /// first, before any of the PlayerPrefs reads below. Achievements are keyed 1 to Count,
        /// items 0 to PlayerPropIDs.Length - 1, and growth 0 to n - 1 plus a trailing current-task
        /// entry. Only unlocked roles and weapons and discount cards that are still active are
        /// included.
        /// </summary>
        private PB.CH_SET_PLAYER_DATA _SaveGameData()
        {
            PB.CH_SET_PLAYER_DATA data = new PB.CH_SET_PLAYER_DATA();

            string defaultRoleId = "normal";
            PLAYER tempPlayerData = DataContainer<string, PLAYER>.Instance[defaultRoleId];

            Singleton<GameDataManager>.Instance.SaveAccountData();
            data_account account = new data_account();
            account.nationality = PlayerPrefs.GetInt("CountryID", 0);
            account.time = PlayerPrefs.GetInt("TotalGameTime", 0);
            account.num_task = PlayerPrefs.GetInt("WaitPassLevelIDIndex", 0);
            account.num_monster = PlayerPrefs.GetInt("KilledMonsterNum", 0);
            account.num_boss = PlayerPrefs.GetInt("KilledBossNum", 0);
            account.num_death = PlayerPrefs.GetInt("DeadTimes", 0);
            account.max_damage = PlayerPrefs.GetInt("MaxHurtValue", 0);
            week_sign sign = new week_sign();
            sign.sign_date = PlayerPrefs.GetString("SignDate", "2/5/1924");
            sign.sign_index = PlayerPrefs.GetInt("SignIndex", 0);
            for (int i = 0; i < 7; i++)
            {
                sign.sign_state.Add(PlayerPrefs.GetInt("WeekSign_" + i, 0));
            }
            account.sign = sign;
            data.account = account;

            // achieve
            data_achieve achieveData = new data_achieve();
            var localAchievements = DataContainer<string, LOCALACHIEVEMENT>.Instance.Items;
            for (int i = 0; i < localAchievements.Count; ++i)
            {
                item_achieve item_achieve_var = new item_achieve();
                // One-based keys, matching UnLockAchievement, which sends ids[i] + 1.
                string achievekey = (i + 1).ToString();
                bool isgetrewardvaluse = Convert.ToBoolean(PlayerPrefs.GetInt("LA_" + achievekey + "isGetRewards", 0));
                int progressvalue = PlayerPrefs.GetInt("LA_" + achievekey + "progress", 0);

                item_achieve_var.id = Helper.ConvertStringToByteArrayForProtocolBuffer(achievekey);
                item_achieve_var.step = progressvalue;
                item_achieve_var.get = isgetrewardvaluse;
                achieveData.achieve.Add(item_achieve_var);
            }
            data.achieve = achieveData;
            data.achieve_gold = PlayerPrefs.GetInt("PlayerAchievementCoin", 0);

            // Bag
            data_bag bag = new data_bag();
            // The bag comes from the in-memory EquipmentBackpack, not from the Backpack_Item keys
            // that _LoadGameData writes.
            foreach (KeyValuePair<string, int> itemInBag in Singleton<GameDataManager>.Instance.EquipmentBackpack)
            {
                string itemid = itemInBag.Key;
                int itemnum = itemInBag.Value;
                item_bag item_bag_var = new item_bag();
                item_bag_var.id = Helper.ConvertStringToByteArrayForProtocolBuffer(itemid);
                item_bag_var.num = itemnum;
                bag.bag.Add(item_bag_var);
            }
            data.bag = bag;

            string curRoleID = PlayerPrefs.GetString("CurRoleID", tempPlayerData.InitalRole);
            string curWeaponID = PlayerPrefs.GetString("CurWeaponID", tempPlayerData.InitalWeapon);
            string curWeaponID_SpeedWeapon = PlayerPrefs.GetString("CurSpeedWeaponID", "NULL");
            string curWeaponID_ScopeWeapon = PlayerPrefs.GetString("CurScopeWeaponID", "NULL");
            string curWeaponID_SnipeWeapon = PlayerPrefs.GetString("CurSnipeWeaponID", "NULL");
            string curWeaponID_NearWeapon = PlayerPrefs.GetString("CurNearWeaponID", "NULL");
            int newcourseflag = PlayerPrefs.GetInt("NewbieCourseFlagData", 0);
            int newcourseflagBullet = PlayerPrefs.GetInt("NewbieCourseFlagData_Bullet", 0);
            // Same eight-field order that _LoadGameData splits, so a save followed by a load keeps
            // every field in its place.
            data.current_weapon = Helper.ConvertStringToByteArrayForProtocolBuffer(string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}", 
                curRoleID, 
                curWeaponID, 
                curWeaponID_SpeedWeapon, 
                curWeaponID_ScopeWeapon, 
                curWeaponID_SnipeWeapon, 
                curWeaponID_NearWeapon, 
                newcourseflag,
                newcourseflagBullet));

            data.diamond = PlayerPrefs.GetInt("PlayerDiamond", 0);

            data_equipment_tj data_equipment_tj_var = new data_equipment_tj();
            foreach (Suit suit in DataContainer<string, Suit>.Instance.Items.Values)
            {
                string key = string.Format("GetCollectEquipSuitReward_{0}", suit.ID);
                bool value = PlayerPrefs.GetInt(key, 0).Equals(1);
                item_equipment_tj item = new item_equipment_tj();
                item.get = value;
                // int.Parse throws FormatException on a non-numeric suit ID, which stops the whole
                // snapshot build.
                item.id = int.Parse(suit.ID);
                data_equipment_tj_var.tj.Add(item);
            }
            data.equipment_tj = data_equipment_tj_var;

            data_gift data_gift_var = new data_gift();
            foreach (KeyValuePair<uint, DiscountBag> bagPair in DataContainer<uint, DiscountBag>.Instance.Items)
            {
                uint bag_id_temp = bagPair.Key;
                string start_time_key = string.Format("DiscountBagStartTime_{0}", bag_id_temp);
                string buy_key = string.Format("DiscountPurchaseRecord_{0}", bag_id_temp);
                string start_time_value = PlayerPrefs.GetString(start_time_key, "01/01/1990 00:00:00");
                int buy_value = PlayerPrefs.GetInt(buy_key, 0);
                item_gift item = new item_gift();
                item.id = bag_id_temp;
                item.start_time = Helper.ConvertStringToByteArrayForProtocolBuffer(start_time_value);
                item.buy = buy_value.Equals(1);

                data_gift_var.gift.Add(item);
            }
            data.gift = data_gift_var;

            data.gold = PlayerPrefs.GetInt("PlayerGold", 0);
            string curGrowTaskId = PlayerPrefs.GetString("CurGrowUpTaskID", "0");
            data_growth data_growth_var = new data_growth();
            int index1 = 0;
            foreach (var growup_item in DataContainer<string, GROWTARGET>.Instance.Items)
            {
                // Save uses index-based keys (GrowUpTask_0, GrowUpTask_1 and so on) counted in the
                // config's enumeration order.
                int stepvalue = PlayerPrefs.GetInt("GrowUpTask_" + index1, 0);
                item_growth itemGrowth = new item_growth();
                itemGrowth.id = Helper.ConvertStringToByteArrayForProtocolBuffer(index1.ToString());
                itemGrowth.step = stepvalue;
                // A task counts as claimed when its index is below the current task id: current
                // "3" marks indexes 0, 1 and 2 as got and the rest not. A stored id that is not
                // numeric makes int.Parse throw.
                itemGrowth.get = int.Parse(curGrowTaskId) > index1;
                data_growth_var.growth.Add(itemGrowth);
                ++index1;
            }

            // Appended last so that _LoadGameData can take it off as the current task.
            item_growth curItemGrowTaskId = new item_growth();
            curItemGrowTaskId.id = Helper.ConvertStringToByteArrayForProtocolBuffer(PlayerPrefs.GetString("CurGrowUpTaskID", "0"));
            data_growth_var.growth.Add(curItemGrowTaskId);
            data.growth = data_growth_var;

            data.hero_exp = PlayerPrefs.GetInt("PlayerExp", (int)tempPlayerData.InitalExp);
            data.hero_name = Helper.ConvertStringToByteArrayForProtocolBuffer(PlayerPrefs.GetString("PlayerName", "Player123"));

            data_item data_item_var = new data_item();
            for (int i = 0; i < GameDataManager.PlayerPropIDs.Length; i++)
            {
                item_item itemItem = new item_item();
                itemItem.id = Helper.ConvertStringToByteArrayForProtocolBuffer(i.ToString());
                // Every item slot is sent, and slots with no stored count go out as 0.
                itemItem.num = PlayerPrefs.GetInt("PlayerPropNums_" + i, 0);
                data_item_var.item.Add(itemItem);
            }
            data.item = data_item_var;

            data_monster_tj data_monster_var = new data_monster_tj();
            var monsterCfgs = DataContainer<string, MONSTER>.Instance.Items;
            foreach (var monsterCfg in monsterCfgs)
            {
                string key = monsterCfg.Key;
                int killamount = PlayerPrefs.GetInt("MonsterKillAmount_" + key, 0);
                int killbonus = PlayerPrefs.GetInt("MonsterKillBonus_" + key, 0);
                item_monster_tj itemMonster = new item_monster_tj();
                itemMonster.id = Helper.ConvertStringToByteArrayForProtocolBuffer(key);
                itemMonster.num = killamount;
                itemMonster.get = killbonus.Equals(1);
                data_monster_var.tj.Add(itemMonster);
            }
            data.monster_tj = data_monster_var;
            data.nationality = Helper.ConvertStringToByteArrayForProtocolBuffer(PlayerPrefs.GetString("Language", "English"));
            data.pve_step = PlayerPrefs.GetInt("WaitPassLevelIDIndex", 0);
            data.pvp_gold = PlayerPrefs.GetInt("PlayerPvpCoin", 0);

            data_role data_role_var = new data_role();
            for (int i = 0; i < Singleton<GameDataManager>.Instance.Roles.Count; ++i)
            {
                // Only unlocked roles (lock 0) are sent; locked ones are left out rather than sent
                // as locked. Roles and RoleLocks are read at the same index.
                if (Singleton<GameDataManager>.Instance.RoleLocks[i] == 0)
                {
                    item_role itemRole = new item_role();
                    string itemId = Singleton<GameDataManager>.Instance.Roles[i].ResID;
                    itemRole.id = Helper.ConvertStringToByteArrayForProtocolBuffer(itemId);
                    itemRole.lv = Helper.ConvertStringToByteArrayForProtocolBuffer(PlayerPrefs.GetString(itemId + "_Lv", "1-1"));
                    // The equip text comes from CurEquiped, keyed by the role's ResID, and is
                    // formatted by CurEquipToString.
                    itemRole.equip = Helper.ConvertStringToByteArrayForProtocolBuffer(Singleton<AccountDataManagerHelper>.Instance.CurEquipToString(Singleton<GameDataManager>.Instance.CurEquiped[itemId]));
                    data_role_var.role.Add(itemRole);
                }
            }
            data.role = data_role_var;

            data.rush_num = PlayerPrefs.GetInt("SweepTimes", 0);

            data_shop data_shop_var = new data_shop();
            foreach (GoldDiamondStore dGoldDiamondStore in DataContainer<uint, GoldDiamondStore>.Instance.Items.Values)
            {
                // Only discount cards are considered, and only those whose stored end time is
                // still after GameTimeManager's Now. DateTime.Parse uses the current culture, so
                // the stored text must parse in it or an exception ends the build.
                if (dGoldDiamondStore.IsDiscountCard.Equals(1u))
                {
                    string endTimeKey = string.Format("CurDiscountCardEndTime_{0}", dGoldDiamondStore.ID);
                    string lastgetrewardtimeKey = string.Format("CurDiscountCardLastGetRewardTime_{0}", dGoldDiamondStore.ID);
                    string expiretimeST = PlayerPrefs.GetString(endTimeKey, "01/01/1990 00:00:00");
                    System.DateTime endTimeDT = System.DateTime.Parse(expiretimeST);
                    string lastget = PlayerPrefs.GetString(lastgetrewardtimeKey, "01/01/1990 00:00:00");
                    bool bought = GameTimeManager.Instance.Now < endTimeDT;
                    if (bought)
                    {
                        item_shop item = new item_shop();
                        item.id = dGoldDiamondStore.ID;
                        item.last_get = Helper.ConvertStringToByteArrayForProtocolBuffer(lastget);
                        item.expire_time = Helper.ConvertStringToByteArrayForProtocolBuffer(expiretimeST);
                        item.buy = bought;
                        data_shop_var.shop.Add(item);
                    }
                }
            }
            data.shop = data_shop_var;

            data.vip_exp = PlayerPrefs.GetInt("CurVipScore", 0);
            // VIP level falls back to 1 when no value is stored, while VIP score falls back to 0.
            data.vip_lv = PlayerPrefs.GetInt("CurVipLevel", 1);

            data_weapon data_weapon_var = new data_weapon();
            for ( int i = 0; i < Singleton<GameDataManager>.Instance.Weapons.Count; ++i )
            {
                // Unlocked weapons only, each with its stored level string or "1-1-1-1".
                if ( Singleton<GameDataManager>.Instance.WeaponLocks[i] == 0 )
                {
                    item_weapon itemWeapon = new item_weapon();
                    string itemId = Singleton<GameDataManager>.Instance.Weapons[i].ResID;
                    itemWeapon.id = Helper.ConvertStringToByteArrayForProtocolBuffer(itemId);
                    itemWeapon.lv = Helper.ConvertStringToByteArrayForProtocolBuffer(PlayerPrefs.GetString(itemId + "_Lv", "1-1-1-1"));
                    itemWeapon.get = true;
                    data_weapon_var.weapon.Add(itemWeapon);
                }
            }
            data.weapon = data_weapon_var;

            return data;
        }
        /// <summary>
        /// Builds the snapshot first and then sends it. Which of the three actions runs is up to
        /// RequestSetPlayerData.
        /// </summary>
        public void UploadGameData(System.Action setPlayerDataSuccesed, System.Action setPlayerDataUnusual, System.Action setPlayerDataFaild)
        {
            PB.CH_SET_PLAYER_DATA data = _SaveGameData();
            Singleton<AccountDataManager>.Instance.RequestSetPlayerData(data, setPlayerDataSuccesed, setPlayerDataUnusual, setPlayerDataFaild);
        }
        public void CheckPlayerAuthen(System.Action action_1, System.Action action_2, System.Action action_3)
        {
            PB.CH_AUTHEN data = GetPlayerAuthenData();
            Singleton<AccountDataManager>.Instance.RequestPlayerAuthen(data, action_1, action_2, action_3);
        }
        /// <summary>
        /// Builds a smaller snapshot for the authentication check. It holds unlocked weapons and
        /// roles with their stored level strings, the status of one discount card, the VIP score,
        /// and the diamond and achievement coin balances. Unlike _SaveGameData, it reads the
        /// balances from GameDataManager rather than from PlayerPrefs.
        /// </summary>
        private PB.CH_AUTHEN GetPlayerAuthenData()
        {
            PB.CH_AUTHEN data = new PB.CH_AUTHEN();

            PB.data_weapon data_weapon_var = new PB.data_weapon();
            for (int i = 0; i < Singleton<GameDataManager>.Instance.Weapons.Count; ++i)
            {
                if (Singleton<GameDataManager>.Instance.WeaponLocks[i] == 0)
                {
                    PB.item_weapon itemWeapon = new PB.item_weapon();
                    string weaponId = Singleton<GameDataManager>.Instance.Weapons[i].ResID;
                    itemWeapon.id = Helper.ConvertStringToByteArrayForProtocolBuffer(weaponId);
                    itemWeapon.lv = Helper.ConvertStringToByteArrayForProtocolBuffer(PlayerPrefs.GetString(weaponId + "_Lv", "1-1-1-1"));
                    itemWeapon.get = true;
                    data_weapon_var.weapon.Add(itemWeapon);
                }
            }
            data.weapon = data_weapon_var;

            PB.data_role data_role_var = new PB.data_role();
            for (int i = 0; i < Singleton<GameDataManager>.Instance.Roles.Count; ++i)
            {
                if (Singleton<GameDataManager>.Instance.RoleLocks[i] == 0)
                {
                    PB.item_role itemRole = new PB.item_role();
                    string roleId = Singleton<GameDataManager>.Instance.Roles[i].ResID;
                    itemRole.id = Helper.ConvertStringToByteArrayForProtocolBuffer(roleId);
                    itemRole.lv = Helper.ConvertStringToByteArrayForProtocolBuffer(PlayerPrefs.GetString(roleId + "_Lv", "1-1"));
                    data_role_var.role.Add(itemRole);
                }
            }
            data.role = data_role_var;

            PB.data_shop data_shop_var = new PB.data_shop();
            // Only the card with id 7u is checked. It is added with buy true when its overdue date
            // is after Now; otherwise the shop section stays empty.
            System.DateTime endTimeData = Singleton<GameDataManager>.Instance.GetDiscountCardOverdueDate(7u);
            if (GameTimeManager.Instance.Now < endTimeData)
            {
                PB.item_shop item = new PB.item_shop();
                item.id = 7u;
                item.buy = true;
                data_shop_var.shop.Add(item);
            }
            data.shop = data_shop_var;

            data.vip_exp = Singleton<GameDataManager>.Instance.CurVipScore;

            data.diamond = (int)Singleton<GameDataManager>.Instance.PlayerDiamond;
            data.achieve_gold = (int)Singleton<GameDataManager>.Instance.PlayerAchievementCoin;

            return data;
        }
        /// <summary>
        /// Applies the rank returned after a PVP card upload. A rank of 0, or one equal to the
        /// current rank, changes nothing. A rank smaller than MaxPvpRank becomes the new best, so
        /// rank 12 with a best of 20 stores 12. Either way, the opponent list is requested next.
        /// </summary>
        private void UpdatePvpSucceed(HC_UPDATE_PVP_DATA ret)
        {
            if (ret.rank != 0 && ret.rank != Singleton<GameDataManager>.Instance.PvpRank)
            {
                Singleton<GameDataManager>.Instance.PvpRank = ret.rank;
                PlayerPrefs.SetInt("PvpRank", ret.rank);
                if (Window<WndPvpRanking>.Exist)
                {
                    Window<WndPvpRanking>.Instance.Label_Rank.text = ret.rank.ToString();
                }
                if (ret.rank < Singleton<GameDataManager>.Instance.MaxPvpRank)
                {
                    Singleton<GameDataManager>.Instance.MaxPvpRank = ret.rank;
                    PlayerPrefs.SetInt("MaxPvpRank", ret.rank);
                }
            }
            Singleton<AccountDataManagerHelper>.Instance.GetPvpPlayers(GetPvpPlayersSucceed);
        }
        /// <summary>
        /// The grid is rebuilt only when the reply has opponents and the window exists, so an empty
        /// reply keeps the list already shown.
        /// </summary>
        private void GetPvpPlayersSucceed(HC_GET_PVP_DATA ret)
        {
            if (ret.enemy.Count > 0 && Window<WndPvpRanking>.Exist)
            {
                Window<WndPvpRanking>.Instance.DestroyPvpPlayers();
                Window<WndPvpRanking>.Instance.CreatePvpPlayers(ret.enemy);
                Window<WndPvpRanking>.Instance.Grid_Players.enabled = true;
                Window<WndPvpRanking>.Instance.Grid_Players.Reposition();
            }
        }
        /// <summary>
        /// Uploads the defend role and weapon as the PVP card when the game server is connected.
        /// UpdatePvpSucceed and then GetPvpPlayersSucceed update the rank and the opponents in
        /// turn. Level strings use the same formats as the upgrade requests, and rank is sent as 0.
        /// </summary>
        public void UpDataPvpDataForWnd()
        {
            if (!Singleton<AccountDataManager>.Instance.CheckGameServerConnected())
                return;

            item_role itemRole = new PB.item_role();
            item_weapon itemWeapon = new PB.item_weapon();

            RoleDataEntity tempRoleDataEntity = Singleton<GameDataManager>.Instance.GetRoleById(Singleton<GameDataManager>.Instance.DefendRoleId);
            itemRole.id = PB.Helper.ConvertStringToByteArrayForProtocolBuffer(tempRoleDataEntity.ResID);
            itemRole.lv = PB.Helper.ConvertStringToByteArrayForProtocolBuffer(tempRoleDataEntity.CurrentRoleLevel + "-" + tempRoleDataEntity.CurrentSkillLevel);
            // The equip text uses the same CurEquipToString format that _SaveGameData sends for
            // roles.
            itemRole.equip = PB.Helper.ConvertStringToByteArrayForProtocolBuffer(Singleton<AccountDataManagerHelper>.Instance.CurEquipToString(Singleton<GameDataManager>.Instance.CurEquiped[tempRoleDataEntity.ResID]));

            WeaponDataEntity tempWeaponDataEntity = Singleton<GameDataManager>.Instance.GetWeaponById(Singleton<GameDataManager>.Instance.DefendWeaponId);
            itemWeapon.id = PB.Helper.ConvertStringToByteArrayForProtocolBuffer(tempWeaponDataEntity.ResID);
            itemWeapon.lv = PB.Helper.ConvertStringToByteArrayForProtocolBuffer((tempWeaponDataEntity.CurrentAttackLv + "-" + tempWeaponDataEntity.CurrentMaxMagazineNumLv + "-" + tempWeaponDataEntity.CurrentShootDistLv + "-" + tempWeaponDataEntity.CurrentBuffLv));
            itemWeapon.get = true;

            // The player's growth level goes out as the card level, and UpdatePvpSucceed handles
            // the reply.
            Singleton<AccountDataManagerHelper>.Instance.UpDatePvpData(Singleton<GameDataManager>.Instance.PlayerName, Singleton<GameDataManager>.Instance.CountryName, (int)Singleton<GameDataManager>.Instance.Player.ID__PLAYER_GROWTH_LV, 0, itemRole, itemWeapon, UpdatePvpSucceed);
        }
        public void RequestPayGiftData(System.Action<PB.HC_PAY_GIFT> action_1, System.Action action_2, System.Action action_3)
        {
            Singleton<AccountDataManager>.Instance.RequestPayGiftData(action_1, action_2, action_3);
        }

        public void RequestLimitTimeBuyData(System.Action<PB.HC_TIME_LIMIT_PURCHASE> action_1, System.Action action_2, System.Action action_3)
        {
            Singleton<AccountDataManager>.Instance.RequestLimitTimeBuyData(action_1, action_2, action_3);
        }

        /*
         *  设置资源排行榜接受请求
         */
        public void GetPvpResLeaderborad(bool is_top, System.Action<PB.HC_GET_RES_RANK> action_1, System.Action action_2)
        {
            // Asks for the resource leaderboard for the current user ID, passing is_top through
            // unchanged.
            PB.CH_GET_RES_RANK parama = new CH_GET_RES_RANK();
            parama.is_top = is_top;
            parama.user_id = Singleton<AccountDataManager>.Instance.User_id;
            Singleton<AccountDataManager>.Instance.RequestPVPResLeaderBoard(parama, action_1, action_2);
        }

        #endregion
    }
}
