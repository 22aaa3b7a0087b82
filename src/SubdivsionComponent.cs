/*
 * Gives each target unit its own slot on a ring of ten points at radius 2 around the owner,
 * spreading targets around it. Each Update clears PositionHash and fills it greedily in TargetList
 * order, so each unit takes the nearest slot not yet claimed. Past the tenth target no slot is
 * left, and those units get no entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public class SubdivsionComponent
    {
        public Unit Owner;
        public List<Unit> TargetList = new List<Unit>();
        public Vector3[] CircleList = new Vector3[10];
        public Dictionary<Unit, Vector3> PositionHash = new Dictionary<Unit, Vector3>();
        private List<int> indexList = new List<int>();

        public SubdivsionComponent(Unit owner)
        {
            this.Owner = owner;

            CircleList[0] = new Vector3(0.0f, 0.0f, 2.0f);
            for (var i = 1; i < 10; ++i)
            {
                // Slots are 36 degrees apart, so i = 9 sits at 324 degrees and index 0 is the
                // 0-degree point.
                CircleList[i] = Quaternion.Euler(0, 36 * i, 0) * Vector3.forward * 2.0f;
            }
        }

        public void Update(float fTick)
        {
            indexList.Clear();

            PositionHash.Clear();
            foreach (var unit in TargetList)
            {
                var targetIndex = -1;
                var minDis = float.MaxValue;
                for (var i = 0; i < 10; ++i)
                {
                    if (!indexList.Contains(i))
                    {
                        var pos = Owner.Position + CircleList[i];
                        var dis = Helper.DistanceSqr(unit.Position, pos, false);
                        if (dis < minDis)
                        {
                            minDis = dis;
                            targetIndex = i;
                        }
                    }
                }

                if (targetIndex != -1)
                {
                    indexList.Add(targetIndex);
                    // The stored point is in world space, using the owner's position at this
                    // update.
                    PositionHash.Add(unit, Owner.Position + CircleList[targetIndex]);
                }
            }
        }
    }
}
