/*
 * Holds the time limit for VictoryOfTuPo, editable in the editor and stored in JSON under
 * TotalTime.
 */
using LitJson;

namespace BeldeVia{
	/// <summary>
	/// 突破类胜利节点属性
	/// </summary>
	public class VictoryOfTuPoProperty : GameResultProperty {
		/// <summary>
		/// 最大时间
		/// </summary>
		private float mTotalTime;

		public VictoryOfTuPoProperty() : base() {
		}

		[EditorProperty("突破胜利的最大时间截点 :", EditorPropertyType.EEPT_Float)]
		public float TotalTime {
			get { return mTotalTime; }
			set { mTotalTime = value; }
		}

		public override void Deserialize(JsonData jd) {
			base.Deserialize(jd);
			// A TotalTime of zero or less means VictoryOfTuPo applies no limit.
			mTotalTime = Helper.GetFloatByJson(jd["TotalTime"]);
		}

		public override JsonWriter Serialize(JsonWriter writer) {
			base.Serialize(writer);
			Helper.WriterJsonValue(ref writer, "TotalTime", (double)mTotalTime);
			return writer;
		}
	}
}
