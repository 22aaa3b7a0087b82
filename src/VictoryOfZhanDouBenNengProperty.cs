/*
 * Holds the survival time and kill total for VictoryOfZhanDouBenNeng, exposed to the editor and
 * stored in JSON.
 */
using LitJson;

namespace BeldeVia{
	/// <summary>
	/// 战斗本能类胜利节点属性
	/// </summary>
	public class VictoryOfZhanDouBenNengProperty : GameResultProperty {

		private float mSurvivalTime;
		
		private int mToatlKill;

		public VictoryOfZhanDouBenNengProperty() : base() {
		}

		[EditorProperty("需要生存的时间 :", EditorPropertyType.EEPT_Float)]
		public float SurvivalTime {
			get { return mSurvivalTime; }
			set { mSurvivalTime = value; }
		}

		[EditorProperty("需要击杀的怪物总数 :", EditorPropertyType.EEPT_Int)]
		public int TotalKill {
			get { return mToatlKill; }
			set { mToatlKill = value; }
		}

		public override void Deserialize(JsonData jd) {
			base.Deserialize(jd);
			mSurvivalTime = Helper.GetFloatByJson(jd["SurvivalTime"]);
			// The kill total uses the JSON key ToatlKill, matching Serialize and the spelling
			// VictoryOfTuShaProperty uses.
			mToatlKill = Helper.GetIntByJson(jd["ToatlKill"]);
		}

		public override JsonWriter Serialize(JsonWriter writer) {
			base.Serialize(writer);
			// The float time is widened to double for the writer.
			Helper.WriterJsonValue(ref writer, "SurvivalTime", (double)mSurvivalTime);
			Helper.WriterJsonValue(ref writer, "ToatlKill", mToatlKill);
			return writer;
		}
	}
}
