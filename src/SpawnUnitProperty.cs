/*
 * Describes a unit spawner's settings on top of the position and area it inherits from
 * SpawnerProperty, and moves them to and from JSON. Each property carries an EditorProperty
 * attribute that gives it a label and a value kind for editing. Deserialize and Serialize both
 * call the base first, then handle the same twelve keys by name, so renaming a key in one means
 * renaming it in the other. Enums are stored as their member names.
 */
using System;
using LitJson;

namespace BeldeVia
{
    // a unit spawner: SpawnNum units of UnitID, one every SpawnInterval seconds, in wave SpawnAtTimes
    public class SpawnUnitProperty : SpawnerProperty
    {
        /// <summary>
        /// Defaults make one level-1 enemy monster in wave 1. Deserialize overwrites every one of
        /// these, so they matter only for objects built in code or in the editor.
        /// </summary>
        public SpawnUnitProperty()
        {
            UnitType = Unit.EUnitType.EUT_Monster;
            UnitCamp = ECampType.EFT_Enemy;
            Level = 1;
            SpawnAtTimes = 1;
            SpawnNum = 1;
        }

        [EditorProperty("单位类型 :", EditorPropertyType.EEPT_Enum)]
        public Unit.EUnitType UnitType { get; set; }

        [EditorProperty("阵营 :", EditorPropertyType.EEPT_Enum)]
        public ECampType UnitCamp { get; set; }

        [EditorProperty("单位ID :", EditorPropertyType.EEPT_String)]
        public string UnitID { get; set; }

        [EditorProperty("等级 :", EditorPropertyType.EEPT_Int)]
        public int Level { get; set; }

        [EditorProperty("波数 :", EditorPropertyType.EEPT_Int)]
        public int SpawnAtTimes { get; set; }

        [EditorProperty("距上一波间隔 :", EditorPropertyType.EEPT_Float)]
        public float LastTimesInterval { get; set; }

        [EditorProperty("数量 :", EditorPropertyType.EEPT_Int)]
        public int SpawnNum { get; set; }

        [EditorProperty("持续时间 :", EditorPropertyType.EEPT_Float)]
        public float SpawnPersistentTime { get; set; }

        [EditorProperty("出生间隔 :", EditorPropertyType.EEPT_Float)]
        public float SpawnInterval { get; set; }

        [EditorProperty("朝向玩家 :", EditorPropertyType.EEPT_Bool)]
        public bool UseDirWithPlayer { get; set; }

        [EditorProperty("朝向 :", EditorPropertyType.EEPT_Float)]
        public float Yaw { get; set; }

        [EditorProperty("出生特效 :", EditorPropertyType.EEPT_GameObjectToString)]
        public string SpawnEffect { get; set; }

        public override void Deserialize(JsonData jd)
        {
            base.Deserialize(jd);
            // Enum.Parse throws when the stored text matches no member, so renaming an enum member
            // breaks data saved with the old name.
            UnitType = (Unit.EUnitType)Enum.Parse(typeof(Unit.EUnitType), Helper.GetStringByJson(jd["UnitType"]));
            UnitCamp = (ECampType)Enum.Parse(typeof(ECampType), Helper.GetStringByJson(jd["UnitCamp"]));
            UnitID = Helper.GetStringByJson(jd["UnitID"]);
            Level = Helper.GetIntByJson(jd["Level"]);
            SpawnAtTimes = Helper.GetIntByJson(jd["SpawnAtTimes"]);
            LastTimesInterval = Helper.GetFloatByJson(jd["LastTimesInterval"]);
            SpawnNum = Helper.GetIntByJson(jd["SpawnNum"]);
            SpawnPersistentTime = Helper.GetFloatByJson(jd["SpawnPersistentTime"]);
            SpawnInterval = Helper.GetFloatByJson(jd["SpawnInterval"]);
            UseDirWithPlayer = Helper.GetBooleanByJson(jd["UseDirWithPlayer"]);
            Yaw = Helper.GetFloatByJson(jd["Yaw"]);
            SpawnEffect = Helper.GetStringByJson(jd["SpawnEffect"]);
        }

        public override JsonWriter Serialize(JsonWriter writer)
        {
            base.Serialize(writer);
            // Enums are written with ToString so that Enum.Parse in Deserialize reads back the
            // same member.
            Helper.WriterJsonValue(ref writer, "UnitType", UnitType.ToString());
            Helper.WriterJsonValue(ref writer, "UnitCamp", UnitCamp.ToString());
            Helper.WriterJsonValue(ref writer, "UnitID", UnitID);
            Helper.WriterJsonValue(ref writer, "Level", Level);
            Helper.WriterJsonValue(ref writer, "SpawnAtTimes", SpawnAtTimes);
            // Float values are cast to double for the writer and read back as float through
            // GetFloatByJson.
            Helper.WriterJsonValue(ref writer, "LastTimesInterval", (double)LastTimesInterval);
            Helper.WriterJsonValue(ref writer, "SpawnNum", SpawnNum);
            Helper.WriterJsonValue(ref writer, "SpawnPersistentTime", (double)SpawnPersistentTime);
            Helper.WriterJsonValue(ref writer, "SpawnInterval", (double)SpawnInterval);
            Helper.WriterJsonValue(ref writer, "UseDirWithPlayer", UseDirWithPlayer);
            Helper.WriterJsonValue(ref writer, "Yaw", (double)Yaw);
            Helper.WriterJsonValue(ref writer, "SpawnEffect", SpawnEffect);
            return writer;
        }
    }
}
