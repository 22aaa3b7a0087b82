/*
 * Level result for an occupy-for-time level. In the code shown, Update only defers to base.Update
 * and returns its outcome. GetOccupant finds the unit that counts as the occupant by matching the
 * configured target type and ID against UnitManager's unit list.
 */
using System;
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    /// <summary>
    /// 胜利类 占领胜利  电脑队和玩家队伍争夺.. 玩家持续占领足够的时间，判定玩家胜利
    /// </summary>
    public class VictoryOccupySomeTime : GameResult
    {
        private VictoryOccupySomeTimeProperty mCurProperty;

        /// <summary>
        /// 被占领的物体
        /// </summary>
        private GameObject mOccupyObject;
        /// <summary>
        /// 占领者是否在占领物体半径范围内
        /// </summary>
        private bool mInOccupyRadius = false;
        /// <summary>
        /// 以持续占领的时间
        /// </summary>
        private float mCurOccupyTime;

        /// <summary>
        /// 占领者
        /// </summary>
        private Unit mOccupant;

        public VictoryOccupySomeTime(ELevelType leveltype, GameResultProperty property)
            : base(leveltype, property)
        {
            ShowLevelTarget();
        }

        public override bool Update(float fTick)
        {
            if (!base.Update(fTick))
            {
                return false;
            }
            return true;
        }

        public override void OnDispose()
        {
            base.OnDispose();
        }

        /// <summary>
        /// 获得占领者
        /// </summary>
        /// <returns></returns>
        private Unit GetOccupant()
        {
            foreach (var device in Singleton<UnitManager>.Instance.UnitList)
            {
                if (device.UnitType.Equals(mCurProperty.TargetType))
                {
                    switch (device.UnitType)
                    {
                        case Unit.EUnitType.EUT_LocalPlayer:
                            return Singleton<UnitManager>.Instance.LocalPlayer;
                        case Unit.EUnitType.EUT_Player:
                            var player = device as Player;
                            if (player.Property.ID.Equals(mCurProperty.TargetID))
                            {
                                return device;
                            }
                            break;
                        case Unit.EUnitType.EUT_Monster:
                            var monster = device as Monster;
                            if (monster.Property.ID.Equals(mCurProperty.TargetID))
                            {
                                return device;
                            }
                            break;

                    }
                }
            }
            return null;
        }
    }
}
