/*
 * Adds an AirWallID string to TriggerProperty and carries it through JSON under the key AirWallID,
 * placed after the base class fields.
 */
using LitJson;

namespace BeldeVia
{
    public class ObstructAirWallProperty : TriggerProperty
    {
        [EditorProperty("空气墙 :", EditorPropertyType.EEPT_GameObjectToString)]
        public string AirWallID { get; set; }

        public override void Deserialize(JsonData jd)
        {
            base.Deserialize(jd);
            // Base fields are read first, matching the order in which Serialize writes them.
            AirWallID = Helper.GetStringByJson(jd["AirWallID"]);
        }

        public override JsonWriter Serialize(JsonWriter writer)
        {
            base.Serialize(writer);
            Helper.WriterJsonValue(ref writer, "AirWallID", AirWallID);
            return writer;
        }
    }
}
