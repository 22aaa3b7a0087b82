/*
 * Manages the friendly AI role units shown in the resource scene and their timed gold collection.
 * Up to four units, one per role slot (speed, near, snipe, scope), are spawned at fixed positions.
 * Two lists hold the same unit objects, one typed as Unit and one as AiPlayer. Each frame Update
 * refreshes boost effects and fills each unit's progress bar from its last gold time plus
 * CollectTime hours. SelectedRole collects gold when it is due and pushes the gold and 24-hour
 * boost timers to the resource window, and Destroy removes every unit.
 */
using UnityEngine;
using System;
using BeldeVia;
using System.Collections.Generic;
using PB;


namespace BeldeVia
{
    public class PvpResMainManager : Singleton<PvpResMainManager>
    {
        public HC_JOIN_RES SelfRankData;
        /// <summary>
        /// Hours between gold collections; SelectedRole and Update both add it to the stored
        /// last-gold time.
        /// </summary>
        public static int CollectTime = 3;//收集时间为3小时
    
        /// <summary>
        /// Each spawned unit goes into both lists as the same object, so removals must update both.
        /// Destroy relies on the AiPlayer list alone to destroy units.
        /// </summary>
        List<Unit> roles=new List<Unit>();
        List<AiPlayer> AiPlayerRoles = new List<AiPlayer>();

        /// <summary>
        /// Slot positions: one is speed, two is near, three is snipe and four is scope, in both
        /// CreateRole and CreaterRoleInScene.
        /// </summary>
        private static Vector3 onePostion = new Vector3(-3f, 0f,22f);
        private static Vector3 twoPostion = new Vector3(-3f, 0f, 17f);
        private static Vector3 threePostion = new Vector3(6f, 0f, 22f);
        private static Vector3 fourPostion = new Vector3(9f, 0f, 17f);


        /// <summary>
        /// Spawns a unit for each non-null role slot, in the friendly camp with yaw 180. Each
        /// unit's data is built from its slot's role and it is equipped with the slot's weapon.
        /// </summary>
        public  void CreateRole() {
            if (Singleton<GameDataManager>.Instance.SpeedRole != null)
            {
                Unit role1 = Singleton<UnitManager>.Instance.CreateUnit(
                  Unit.EUnitType.EUT_AiPlayer,
                  ECampType.EFT_Friend,
                  Singleton<GameDataManager>.Instance.SpeedRole.ResID,
                  onePostion,
                  180,
                  1,
                  1,
                  0,
                  true,
                  false
                  );//速度型
                AiPlayer aiplayer1 = role1 as AiPlayer;
                aiplayer1.BuildUnitDataEntity(Singleton<GameDataManager>.Instance.SpeedRole);
                aiplayer1.SwitchWeapon(Singleton<GameDataManager>.Instance.SpeedRoleWeapon.ResID);
             
                roles.Add(role1);
                AiPlayerRoles.Add(aiplayer1);
              
            }

            if (Singleton<GameDataManager>.Instance.NearRole != null)
            {
                Unit role2 = Singleton<UnitManager>.Instance.CreateUnit(
                Unit.EUnitType.EUT_AiPlayer,
                ECampType.EFT_Friend,
                Singleton<GameDataManager>.Instance.NearRole.ResID,
                twoPostion,
                180,
                1,
                1,
                0,
                true,
                false
                );//近战型
                AiPlayer aiplayer2 = role2 as AiPlayer;
                aiplayer2.BuildUnitDataEntity(Singleton<GameDataManager>.Instance.NearRole);
                aiplayer2.SwitchWeapon(Singleton<GameDataManager>.Instance.NearRoleWeapon.ResID);
               
                roles.Add(role2);
                AiPlayerRoles.Add(aiplayer2);
            }


            if (Singleton<GameDataManager>.Instance.SnipeRole != null)
            {
                Unit role3 = Singleton<UnitManager>.Instance.CreateUnit(
            Unit.EUnitType.EUT_AiPlayer,
            ECampType.EFT_Friend,
            Singleton<GameDataManager>.Instance.SnipeRole.ResID,
            threePostion,
            180,
            1,
            1,
            0,
            true,
            false
            );//远程型
                AiPlayer aiplayer3 = role3 as AiPlayer;
                aiplayer3.BuildUnitDataEntity(Singleton<GameDataManager>.Instance.SnipeRole);
                aiplayer3.SwitchWeapon(Singleton<GameDataManager>.Instance.SnipeRoleWeapon.ResID);
              
                roles.Add(role3);
                AiPlayerRoles.Add(aiplayer3);
            }


            if (Singleton<GameDataManager>.Instance.ScopeRole != null)
            {
                Unit role4 = Singleton<UnitManager>.Instance.CreateUnit(
            Unit.EUnitType.EUT_AiPlayer,
            ECampType.EFT_Friend,
            Singleton<GameDataManager>.Instance.ScopeRole.ResID,
            fourPostion,
            180,
            1,
            1,
            0,
            true,
            false
            );//辅助型
                AiPlayer aiplayer4 = role4 as AiPlayer;
                aiplayer4.BuildUnitDataEntity(Singleton<GameDataManager>.Instance.ScopeRole);
                aiplayer4.SwitchWeapon(Singleton<GameDataManager>.Instance.ScopeRoleWeapon.ResID);
                roles.Add(role4);
                AiPlayerRoles.Add(aiplayer4);
            }

        }


        /// <summary>
        /// Replaces the unit whose ResID matches roledata: it is removed from both lists, destroyed
        /// once through UnitManager, and a new unit is spawned for roletype. If nothing matches,
        /// only the spawn happens.
        /// </summary>
        public void CreateRole(RoleDataEntity roledata, PVPRESRoleType roletype) {

            Unit thisrole = null;
            AiPlayer thisairole = null;
            foreach (var item in roles)
            {
                if (item.ResID == roledata.ResID)
                {
                    thisrole = item;
                    break;
                }
            }

           
            foreach (var item in AiPlayerRoles)
            {
                if (item.ResID==roledata.ResID)
                {
                    thisairole = item;
                    break;
                }

            }

            if (thisairole != null)
            {
                AiPlayerRoles.Remove(thisairole);
            }




            if (thisrole != null)
            {
                roles.Remove(thisrole);
                // One DestroyUnit call is enough because the AiPlayer list held this same object.
                Singleton<UnitManager>.Instance.DestroyUnit(thisrole as Unit);

            }

            CreaterRoleInScene(roledata, roletype);

           
         
        }

        /// <summary>
        /// Same lookup and removal as the replacing CreateRole, without spawning a new unit; a
        /// ResID with no match changes nothing.
        /// </summary>
        public void DeleteRoleFromScene(RoleDataEntity roledata)
        {
            Unit thisrole = null;
            AiPlayer thisairole = null;
            foreach (var item in roles)
            {
                if (item.ResID == roledata.ResID)
                {
                    thisrole = item;
                    break;
                }
            }


            foreach (var item in AiPlayerRoles)
            {
                if (item.ResID == roledata.ResID)
                {
                    thisairole = item;
                    break;
                }

            }

            if (thisairole != null)
            {
                AiPlayerRoles.Remove(thisairole);
            }


            if (thisrole != null)
            {
                roles.Remove(thisrole);
                Singleton<UnitManager>.Instance.DestroyUnit(thisrole as Unit);

            }
        }

        /// <summary>
        /// Spawns one unit at the slot position for roletype. The model ResID and the weapon come
        /// from the GameDataManager slot, while the data entity is built from roledata. The default
        /// case spawns nothing.
        /// </summary>
        public void CreaterRoleInScene(RoleDataEntity roledata, PVPRESRoleType roletype) {
             
                switch (roletype)
                {
                    case PVPRESRoleType.SpeedRole:
                        {
                            Unit role1 = Singleton<UnitManager>.Instance.CreateUnit(
                 Unit.EUnitType.EUT_AiPlayer,
                 ECampType.EFT_Friend,
                 Singleton<GameDataManager>.Instance.SpeedRole.ResID,
                 onePostion,
                 180,
                 1,
                 1,
                 0,
                 true,
                 false
                 );//速度型
                            AiPlayer aiplayer1 = role1 as AiPlayer;
                            aiplayer1.BuildUnitDataEntity(roledata);
                            aiplayer1.SwitchWeapon(Singleton<GameDataManager>.Instance.SpeedRoleWeapon.ResID);
                           
                            roles.Add(role1);
                            AiPlayerRoles.Add(aiplayer1);
                        }
                        break;
                    case PVPRESRoleType.scopeRole:
                        {
                            Unit role4 = Singleton<UnitManager>.Instance.CreateUnit(
                Unit.EUnitType.EUT_AiPlayer,
                ECampType.EFT_Friend,
                Singleton<GameDataManager>.Instance.ScopeRole.ResID,
                fourPostion,
                180,
                1,
                1,
                0,
                true,
                false
                );//辅助型
                            AiPlayer aiplayer4 = role4 as AiPlayer;
                            aiplayer4.BuildUnitDataEntity(roledata);
                            aiplayer4.SwitchWeapon(Singleton<GameDataManager>.Instance.ScopeRoleWeapon.ResID);
                          
                            roles.Add(role4);
                            AiPlayerRoles.Add(aiplayer4);
                        }
                        break;
                    case PVPRESRoleType.snipeRole:
                        {
                            Unit role3 = Singleton<UnitManager>.Instance.CreateUnit(
           Unit.EUnitType.EUT_AiPlayer,
           ECampType.EFT_Friend,
           Singleton<GameDataManager>.Instance.SnipeRole.ResID,
           threePostion,
           180,
           1,
           1,
           0,
           true,
           false
           );//远程型
                            AiPlayer aiplayer3 = role3 as AiPlayer;
                            aiplayer3.BuildUnitDataEntity(roledata);
                            aiplayer3.SwitchWeapon(Singleton<GameDataManager>.Instance.SnipeRoleWeapon.ResID);
                         
                            roles.Add(role3);
                            AiPlayerRoles.Add(aiplayer3);
                        }
                        break;
                    case PVPRESRoleType.nearRole:
                        {
                            Unit role2 = Singleton<UnitManager>.Instance.CreateUnit(
                      Unit.EUnitType.EUT_AiPlayer,
                      ECampType.EFT_Friend,
                      Singleton<GameDataManager>.Instance.NearRole.ResID,
                      twoPostion,
                      180,
                      1,
                      1,
                      0,
                      true,
                      false
                      );//近战型
                            AiPlayer aiplayer2 = role2 as AiPlayer;
                            aiplayer2.BuildUnitDataEntity(roledata);
                            aiplayer2.SwitchWeapon(Singleton<GameDataManager>.Instance.NearRoleWeapon.ResID);
                           
                            roles.Add(role2);
                            AiPlayerRoles.Add(aiplayer2);
                        }
                        break;
                    default:
                        break;
                }

        }

        /// <summary>
        /// The resId is written to the error log. Every AI unit whose ResID matches is processed,
        /// not just the first.
        /// </summary>
        public void SelectedRole(string resId) {
            
            Debug.LogError(resId);
            foreach (var item in AiPlayerRoles)
			{
				if (item.ResID == resId)
                {
                    // Gold last taken at 09:00 with CollectTime 3 becomes collectable from 12:00,
                    // since CanGetGold accepts equal times. The new last-gold time is stored as
                    // DateTime.Now text, not as game time.
                    if (CanGetGold(GameTimeManager.Instance.Now,Singleton<GameDataManager>.Instance.GetPvpResGetGoldTime(item.ResID).AddHours(CollectTime)))
                    {
                        item.GetGold();
                        Singleton<GameDataManager>.Instance.SetPvpResGetGoldTime(item.ResID, DateTime.Now.ToString());
                    }

                    // Runs only while the window exists and is visible. ff is gold progress over
                    // CollectTime hours and fff is true when the unit is not boosting. ffff is
                    // boost progress over 24 hours from BoostTimes. s3 and s4 are the gold and
                    // boost remaining-time strings, passed to the window in boost-then-gold order.
                    if (WndPvpResMain.Exist&&WndPvpResMain.Instance.IsVisible)
                    {
                        float ff = GetRemainTimeProgress(GameTimeManager.Instance.Now, 
                            Singleton<GameDataManager>.Instance.GetPvpResGetGoldTime(item.ResID).AddHours(CollectTime),CollectTime);
                        bool fff = !item.IsInBoost;
                        float ffff = GetRemainTimeProgress(GameTimeManager.Instance.Now, Singleton<GameDataManager>.Instance.BoostTimes[item.ResID].AddHours(24),24);
                        string s3 = Singleton<GameDataManager>.Instance.PvpResGetGoldRemainTime(GameTimeManager.Instance.Now, Singleton<GameDataManager>.Instance.GetPvpResGetGoldTime(item.ResID).AddHours(CollectTime));
                        string s4 = Singleton<GameDataManager>.Instance.PvpResGetGoldRemainTime(GameTimeManager.Instance.Now, Singleton<GameDataManager>.Instance.BoostTimes[item.ResID].AddHours(24));
                      
                        WndPvpResMain.Instance.SetBoostTimeInfo(ff,fff, ffff,   s4, s3, item);
                    }
                }
                
            }



           

        }
        

        /// <summary>
        /// Boosts every listed unit that is not already boosting and leaves the rest as they are.
        /// </summary>
        public void BoostAll() {
            foreach (var item in AiPlayerRoles)
            {
                if (!item.IsInBoost)
                {
                    item.Boost();
                }
               
            }

        }



        public void Update(float fTick) {
            
            foreach(var item in AiPlayerRoles)
            {
                item.UpdateBoostEffect();
                // An empty remaining-time string is treated as collection due. The bar is then set
                // to 1 and a gold drop is shown on the unit's head, but only while item.Gold is
                // null.
                if (Singleton<GameDataManager>.Instance.PvpResGetGoldRemainTime(GameTimeManager.Instance.Now,
                    Singleton<GameDataManager>.Instance.GetPvpResGetGoldTime(item.ResID).AddHours(CollectTime)) == string.Empty)
                {
                    if (item.Gold == null)
                    {
                        BeldeVia.Deploy.DropMsg dropMsg = new BeldeVia.Deploy.DropMsg();
                        item.ShowDropGoldOnHead(dropMsg);
                        item.SetProgress(1.0f);
                    }
                   


                }
                else
                {
                    // Otherwise the bar shows the elapsed share of the CollectTime window.
                    item.SetProgress(GetRemainTimeProgress(GameTimeManager.Instance.Now,
                    Singleton<GameDataManager>.Instance.GetPvpResGetGoldTime(item.ResID).AddHours(CollectTime),CollectTime));
                   
                }
               
            }
           

        }




        /// <summary>
        /// Converts the time left until desTime into whole minutes, dropping seconds, and returns
        /// the elapsed share of a window of hour hours. With hour 3 and 1 h 30 min left, it gives
        /// (180 - 90) / 180 = 0.5. With 30 minutes past desTime, it gives (180 + 30) / 180 ≈ 1.17,
        /// so values above 1 appear once the target has passed.
        /// </summary>
        private float GetRemainTimeProgress(DateTime curtime, DateTime desTime,float hour) {
           
            TimeSpan span = desTime-curtime;
            float days = span.Days * 60*24 + span.Hours * 60 + span.Minutes;
            return (hour * 60 - days) / (hour * 60);
   
        }


        /// <summary>
        /// The check is inclusive, so a current time equal to destime counts as collectable.
        /// </summary>
        private bool CanGetGold(DateTime curtime, DateTime destime)
        {
            if (curtime>=destime)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The Unit list is cleared without destroying from it, because the same objects are
        /// destroyed through the AiPlayer list, which is then emptied.
        /// </summary>
        public void Destroy() {
            roles.Clear();


            foreach (var item in AiPlayerRoles)
            {
                Singleton<UnitManager>.Instance.DestroyUnit(item as AiPlayer);
               
            }

            AiPlayerRoles.Clear();




        }



    }
}
