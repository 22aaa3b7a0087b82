/*
 * Base settings shared by spawner kinds: a position, an area size, and whether to show the area
 * and in which color. Deserialize and Serialize are virtual. Subclasses call these first and then
 * add their own keys to the same JSON object. Each property's EditorProperty attribute gives its
 * label and value kind.
 */
using LitJson;
using UnityEngine;

namespace BeldeVia
{
    // where a spawner puts things: a point and the square area around it
    public class SpawnerProperty
    {
        [EditorProperty("出生点 :", EditorPropertyType.EEPT_Vector3)]
        public Vector3 SpawnPosition { get; set; }

        [EditorProperty("出生区域 :", EditorPropertyType.EEPT_Float)]
        public float SpawnArea { get; set; }

        [EditorProperty("显示区域 :", EditorPropertyType.EEPT_Bool)]
        public bool ShowArea { get; set; }

        [EditorProperty("区域颜色 :", EditorPropertyType.EEPT_Color)]
        public Color AreaColor { get; set; }

        public virtual void Deserialize(JsonData jd)
        {
            SpawnPosition = Helper.GetVector3ByJson(jd["SpawnPosition"]);
            SpawnArea = Helper.GetFloatByJson(jd["SpawnArea"]);
            ShowArea = Helper.GetBooleanByJson(jd["ShowArea"]);
            AreaColor = Helper.GetColorByJson(jd["AreaColor"]);
        }

        public virtual JsonWriter Serialize(JsonWriter writer)
        {
            Helper.WriterJsonValue(ref writer, "SpawnPosition", SpawnPosition);
            // Written as double and read back as float through GetFloatByJson.
            Helper.WriterJsonValue(ref writer, "SpawnArea", (double)SpawnArea);
            Helper.WriterJsonValue(ref writer, "ShowArea", ShowArea);
            Helper.WriterJsonValue(ref writer, "AreaColor", AreaColor);
            return writer;
        }
    }
}
