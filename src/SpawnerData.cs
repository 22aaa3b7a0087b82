/*
 * Holds one spawner's record: the ID of the spawner point it belongs to, its kind with the
 * matching property object, and two lists of air-wall names. SpawnerManager files each spawner
 * under the point keyed by this SpawnerID. Setting SpawnType replaces SpawnProperty with a fresh
 * object of the matching class, which discards the old settings.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace BeldeVia
{
    // a spawner's settings: its point, its kind and the kind's property, the air walls it starts with
    public class SpawnerData
    {
        /// <summary>
        /// Starts as EST_Unit to match the SpawnUnitProperty the constructor creates, so the
        /// setter's early return never leaves the kind and the property out of step.
        /// </summary>
        private ESpawnType mSpawnType = ESpawnType.EST_Unit;

        public SpawnerData()
        {
            SpawnProperty = new SpawnUnitProperty();
            DefaultEnableAirWall = new List<string>();
            DefaultDisEnableAirWall = new List<string>();
        }

        public int SpawnerID { get; set; }
        public SpawnerProperty SpawnProperty { get; set; }
        public List<string> DefaultEnableAirWall { get; set; }
        public List<string> DefaultDisEnableAirWall { get; set; }

        [EditorProperty("出生类型 :", EditorPropertyType.EEPT_Enum)]
        public ESpawnType SpawnType
        {
            get { return mSpawnType; }
            set
            {
                // Assigning the same kind returns early, so the existing property keeps its
                // settings.
                if (mSpawnType == value)
                    return;
                mSpawnType = value;
                switch (mSpawnType)
                {
                    case ESpawnType.EST_Unit: SpawnProperty = new SpawnUnitProperty(); break;
                    case ESpawnType.EST_Trigger: SpawnProperty = new SpawnTriggerProperty(); break;
                    case ESpawnType.EST_DropObject: SpawnProperty = new SpawnerDropProperty(); break;
                }
            }
        }

        public void Deserialize(JsonData jd)
        {
            SpawnerID = Helper.GetIntByJson(jd["SpawnerID"]);
            // This must run before SpawnProperty.Deserialize: assigning the kind swaps in the
            // matching property class, which then reads its own keys. A kind not named in the
            // switch keeps the previous property object.
            SpawnType = (ESpawnType)Enum.Parse(typeof(ESpawnType), Helper.GetStringByJson(jd["SpawnType"]));
            DefaultEnableAirWall = Helper.GetListStringByJson(jd["DefaultEnableAirWall"]);
            DefaultDisEnableAirWall = Helper.GetListStringByJson(jd["DefaultDisEnableAirWall"]);
            // The property's keys sit in the same JSON object as the spawner's own keys.
            SpawnProperty.Deserialize(jd);
        }
    }
}
