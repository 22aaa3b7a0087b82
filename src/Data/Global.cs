/*
 * Holds process-wide static state shared across screens: the chosen level, pending window
 * switches, try-play and purchase selections, daily-copy drop indices and default player and
 * weapon entities. SCLevelType is not stored; it is derived from LevelName on every read.
 * StartFightCallback is the one method, and it turns a fight-start reply into drop data for
 * DropItemManager.
 */
using UnityEngine;
using BeldeVia;
using BeldeVia.Data;
using BeldeVia.Deploy;
using System.Collections.Generic;
using VALLANIA;

namespace BeldeVia.Data
{
    public static class Global
    {
        /// <summary>
        /// Computed on each read through LevelHelper, so assigning LevelName is enough to change it
        /// and nothing else needs updating.
        /// </summary>
        public static BeldeVia.Deploy.LevelType SCLevelType
        {
            get
            {
                return LevelHelper.GetLevelType(LevelName);
            }
        }
        public static string WndSwitch = null;
        public static string LevelName = "level_dj01";
        public static int LevelID = 1;
        public static string OpenWindow = null;
        public static bool SignInTimeAction = false;//是否发送 时间注册请求

        public static bool WriteCostTime =true;

        public static bool GiveUp = false;
        public static bool WeaponListDisplayCanUse = false;

        public static string TryPlayRoleID = string.Empty;
        public static string TryPlayWeaponID = string.Empty;
        public static string BuyWeapon = string.Empty;
        public static IntensityType Intensitytype = IntensityType.NONE;

        public static uint DailyCopyOfEquipIdx = 0;
        public static uint DailyCopyOfKillBossGetSpecialCoinIdx = 0;
        public static int DailyCopyOfKillBossGetSpecialCoinDropQuality = 0;
        public static int DailyCopyOfKillBossPerAtkGenarateCoin = 0;
        public static uint DailyCopyOfDiamondIdx = 0;
        public static uint DailyCopyOfDiamondDropQuality = 0;
        public static uint DailyCopyOfKillMonsterGetSpecialCoinIdx = 0;
        public static uint DailyCopyOfKillMonsterGetSpecialCoinDropQuality = 0;

        /// <summary>
        /// These three entities are built once, when the class is first used, from fixed resource
        /// IDs, and serve as the defaults until other code replaces them.
        /// </summary>
        public static RoleDataEntity Player = new RoleDataEntity("1");
        public static WeaponDataEntity PriWeapon = new WeaponDataEntity("WQ02001");
        public static WeaponDataEntity SecWeapon = new WeaponDataEntity("WQ14003");
        public static void StartFightCallback(RETURN_CODE ret, List<ItemMapCell> items)
        {
            // Any negative return code counts as failure, for example -1: drop data becomes an
            // empty list rather than null, and the enter-play UI message is sent only on the
            // success branch.
            if ((int)ret < 0)
                Singleton<DropItemManager>.Instance.DropData = new List<ItemMapCell>();
            else
            {
                Singleton<DropItemManager>.Instance.DropData = items;
                UIHelper.SendUIMsgEnterPlay();
            }
        }
    }
}
