/*
 * Settings for the survival challenge: SurvivalTime, which is stored under the JSON key
 * "SurvivalTime" and compared directly with LevelManager's CurPlayingTime.
 */
using LitJson;
using BeldeVia;
namespace BeldeVia
{
    public class VictoryOfChallengeProperty : GameResultProperty
    {
        public VictoryOfChallengeProperty()
            : base()
        {
        }

        private float mSurvivalTime;

        [EditorPropertyAttribute("需要生存的时间 :", EditorPropertyType.EEPT_Float)]
        public float SurvivalTime
        {
            get { return mSurvivalTime; }
            set { mSurvivalTime = value; }
        }

        public override void Deserialize(JsonData jd)
        {
            base.Deserialize(jd);
            // Base fields are read first, and Serialize writes them in the same order.
            mSurvivalTime = Helper.GetFloatByJson(jd["SurvivalTime"]);
        }

        public override JsonWriter Serialize(JsonWriter writer)
        {
            base.Serialize(writer);
            Helper.WriterJsonValue(ref writer, "SurvivalTime", mSurvivalTime);
            return writer;
        }
    }
}
