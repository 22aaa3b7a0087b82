/*
 * Owns the list of live units. CreateUnit builds the subclass chosen by the unit type, names it
 * with a serial suffix and appends it. Update ticks each listed unit, LateUpdate drops units whose
 * UObject has gone null, and DestroyUnit and Destroy tear units down. LocalPlayer and AiPlayer
 * scan the whole list on every access.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    // creates, ticks and destroys the units of the current scene
    public class UnitManager : Singleton<UnitManager>
    {
        private List<Unit> mUnitList = new List<Unit>();
        /// <summary>
        /// Only grows and is never reset, so names stay distinct even after units are destroyed;
        /// two units with resID A become A_1 and A_2.
        /// </summary>
        private int mSerial;

        public IEnumerable<Unit> UnitList { get { return mUnitList; } }

        // the steered role (the first one when none is steered)
        public LocalPlayer LocalPlayer
        {
            get
            {
                LocalPlayer first = null;
                foreach (Unit u in mUnitList)
                {
                    LocalPlayer lp = u as LocalPlayer;
                    if (lp != null && lp.CurBeControl)
                        return lp;
                    // lp may be null here, so first ends up holding the first LocalPlayer in list
                    // order; it is returned only when no role is under control.
                    if (first == null)
                        first = lp;
                }
                return first;
            }
        }

        // the opponent AI (an enemy one first)
        public AiPlayer AiPlayer
        {
            get
            {
                AiPlayer first = null;
                foreach (Unit u in mUnitList)
                {
                    AiPlayer ai = u as AiPlayer;
                    if (ai != null && ai.Camp == ECampType.EFT_Enemy)
                        return ai;
                    if (first == null)
                        first = ai;
                }
                return first;
            }
        }

        public Unit CreateUnit(Unit.EUnitType type, ECampType camp, string resID, Vector3 pos, float yaw = 0f, uint lv = 1, uint star = 1, uint super = 0, bool usePool = true, bool summon = false)
        {
            Unit unit;
            switch (type)
            {
                case Unit.EUnitType.EUT_LocalPlayer: unit = new LocalPlayer(resID, lv); break;
                case Unit.EUnitType.EUT_AiPlayer: unit = new AiPlayer(resID, lv); break;
                case Unit.EUnitType.EUT_Monster: unit = new Monster(resID, lv); break;
                case Unit.EUnitType.EUT_ShowMonster: unit = new ShowMonster(resID); break;
                case Unit.EUnitType.EUT_ShowPlayer: unit = new ShowPlayer(resID); break;
                // Any other type falls back to a plain Player backed by a new RoleDataEntity;
                // ShowMonster and ShowPlayer ignore lv.
                default: unit = new Player(resID, new RoleDataEntity(resID, lv)); break;
            }
            mSerial++;
            unit.Init(resID + "_" + mSerial, pos, yaw, usePool, camp, null, summon);
            mUnitList.Add(unit);
            return unit;
        }

        public void DestroyUnit(Unit unit)
        {
            if (unit == null)
                return;
            unit.Destroy();
            mUnitList.Remove(unit);
        }

        public void Update(float fTick)
        {
            // Iterates over a snapshot so a unit's Update can create or destroy units; the
            // Contains check skips units removed earlier in the same pass.
            foreach (Unit u in mUnitList.ToArray())
            {
                if (mUnitList.Contains(u))
                    u.Update(fTick);
            }
            // MultiRoleManager is ticked only in ELT_LSXD levels, and only while its current
            // controlled player is still listed.
            if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_LSXD && mUnitList.Contains(Singleton<MultiRoleManager>.Instance.CurControlPlayer))
                Singleton<MultiRoleManager>.Instance.Update(fTick);
        }

        // drops units whose model was taken away by other code
        public void LateUpdate(float fTick)
        {
            mUnitList.RemoveAll(u => u.UObject == null);
        }

        public void Destroy()
        {
            foreach (Unit u in mUnitList.ToArray())
                u.Destroy();
            mUnitList.Clear();
        }
    }
}
