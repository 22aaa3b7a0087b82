/*
 * Settings for the boss-kill result: the boss ID that VictoryBossDead passes to TargetIsDead,
 * stored under the JSON key "TargetID".
 */
using LitJson;
using BeldeVia;
using BeldeVia.Deploy;
/// <summary>
/// 击杀Boss
/// </summary>
namespace BeldeVia
{
    public class VictoryBossDeadProperty : GameResultProperty
    {
        public VictoryBossDeadProperty()
            : base()
        {
        }

        private string mTargetID;

        [EditorPropertyAttribute("判断胜利的目标ID",EditorPropertyType.EEPT_String, Description="必须填boss的ID")]
        public string TargetID
        {
            get { return mTargetID; }
            set { mTargetID = value;}
        }

        public override void Deserialize(JsonData jd)
        {
            // Base fields come first, and then TargetID; Serialize writes them in the same order.
            base.Deserialize(jd);
            mTargetID = Helper.GetStringByJson(jd["TargetID"]);
        }

        public override JsonWriter Serialize(JsonWriter writer)
        {
            base.Serialize(writer);
            Helper.WriterJsonValue(ref writer, "TargetID", mTargetID);
            return writer;
        }
    }
}
