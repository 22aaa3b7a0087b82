/*
 * Spawner settings that add a trigger type and a property object for that type. Choosing a type
 * through SpawnTriggerType swaps in a new property of the matching class. Deserialize and
 * Serialize handle the base fields first, then the type name, then the property's own fields, all
 * in one flat JSON object.
 */
using UnityEngine;
using LitJson;
using BeldeVia;

namespace BeldeVia
{
    public class SpawnTriggerProperty : SpawnerProperty
    {
        [EditorProperty("触发器类型", EditorPropertyType.EEPT_Enum)]
        public ESpawnTriggerType SpawnTriggerType
        {
            get { return mSpawnTriggerType; }
            set {
                // Setting the same type again keeps the current property and its data. A change
                // discards it and puts in a fresh, empty instance.
                if(mSpawnTriggerType != value)
                {
                    mSpawnTriggerType = value;
                    switch(mSpawnTriggerType)
                    {
                        case ESpawnTriggerType.ESTT_Obstruct_AirWall:
                            mProperty = new ObstructAirWallProperty();
                            break;
                        case ESpawnTriggerType.ESTT_AreaTrigger_SpawnUnit:
                            mProperty = new AreaTriggerSpawnUnitProperty();
                            break;
                        case ESpawnTriggerType.ESTT_GPE:
                            mProperty = new TriggerBuffProperty();
                            break;
                        case ESpawnTriggerType.ESTT_TUPO_TARGETPOINT:
                            mProperty = new TuPoTargetPointProperty();
                            break;
                        // Any other type leaves the previous property in place.
                        default:
                            break;
                    }

                }
            }
        }

        public TriggerProperty Property
        {
            get { return mProperty; }
            set { mProperty = value; }
        }

        public bool HaveInit {
            set { mHaveInit = value; }
            get { return mHaveInit; }
        }

        public override void Deserialize(JsonData jd)
        {
            base.Deserialize(jd);
            // This must run before mProperty.Deserialize. Assigning the type is what creates a
            // property of the right class to read into.
            SpawnTriggerType = (ESpawnTriggerType)System.Enum.Parse(typeof(ESpawnTriggerType), Helper.GetStringByJson(jd["SpawnTriggerType"]));
            mProperty.Deserialize(jd);
        }

        public override JsonWriter Serialize(JsonWriter writer)
        {
            base.Serialize(writer);
            Helper.WriterJsonValue(ref writer, "SpawnTriggerType", mSpawnTriggerType.ToString());
            // The property's keys share the object with the base keys, so their names must not
            // collide.
            mProperty.Serialize(writer);
            return writer;
        }

        private ESpawnTriggerType mSpawnTriggerType;
        private TriggerProperty mProperty;
        private bool mHaveInit;
    }
}
