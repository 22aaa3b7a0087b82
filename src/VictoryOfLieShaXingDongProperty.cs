/*
 * Holds the configuration for VictoryOfLieShaXingDong: the monster ID whose death wins, and the
 * play-time limit for the kill. Both are exposed to the editor and stored in JSON under the keys
 * TargetID and KillTargetTime.
 */
using LitJson;

namespace BeldeVia{
	/// <summary>
	/// 猎杀行动类胜利节点属性
	/// </summary>
	public class VictoryOfLieShaXingDongProperty : GameResultProperty {

		private float mKillTargetTime;

		private string mTargetID;

		public VictoryOfLieShaXingDongProperty() : base() {
		}

		[EditorProperty("判断胜利的目标ID", EditorPropertyType.EEPT_String, Description = "必须填boss的ID")]
		public string TargetID {
			get { return mTargetID; }
			set { mTargetID = value; }
		}

		[EditorProperty("击杀目标最大时间 :", EditorPropertyType.EEPT_Float)]
		public float KillTargetTime {
			get { return mKillTargetTime; }
			set { mKillTargetTime = value; }
		}

		public override void Deserialize(JsonData jd) {
			base.Deserialize(jd);
			mTargetID = Helper.GetStringByJson(jd["TargetID"]);
			// KillTargetTime is compared against LevelManager.CurPlayingTime, so it must use the
			// same time unit.
			mKillTargetTime = Helper.GetFloatByJson(jd["KillTargetTime"]);
		}

		public override JsonWriter Serialize(JsonWriter writer) {
			base.Serialize(writer);
			Helper.WriterJsonValue(ref writer, "TargetID", mTargetID);
			// The float is widened to double for the writer; GetFloatByJson reads it back.
			Helper.WriterJsonValue(ref writer, "KillTargetTime", (double)mKillTargetTime);
			return writer;
		}
	}
}
