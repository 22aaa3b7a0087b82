/*
 * Holds the kill total for VictoryOfTuSha, exposed to the editor and stored in JSON.
 */
using LitJson;

namespace BeldeVia{
	/// <summary>
	/// 屠杀类胜利节点属性
	/// </summary>
	public class VictoryOfTuShaProperty : GameResultProperty {
		
		private int mToatlKill;

		public VictoryOfTuShaProperty() : base() {
		}

		[EditorProperty("需要击杀的怪物总数 :", EditorPropertyType.EEPT_Int)]
		public int TotalKill {
			get { return mToatlKill; }
			set { mToatlKill = value; }
		}

		public override void Deserialize(JsonData jd) {
			base.Deserialize(jd);
			// The JSON key is spelled ToatlKill, and Serialize writes the same spelling, so data
			// files must use it too.
			mToatlKill = Helper.GetIntByJson(jd["ToatlKill"]);
		}

		public override JsonWriter Serialize(JsonWriter writer) {
			base.Serialize(writer);
			Helper.WriterJsonValue(ref writer, "ToatlKill", mToatlKill);
			return writer;
		}
	}
}
