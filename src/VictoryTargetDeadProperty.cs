/*
 * Holds the target type and ID that VictoryTargetDead passes to TargetIsDead, with the type
 * defaulting to monster. The type is stored in JSON by its enum name.
 */
using System;
using LitJson;
using Unit = BeldeVia.Unit;

namespace BeldeVia{
	/// <summary>
	/// TargetDead类胜利节点属性
	/// </summary>
	public class VictoryTargetDeadProperty : GameResultProperty {
		/// <summary>
		/// 每次触发胜利都会判断当前属性下的目标
		/// </summary>
		private Unit.EUnitType mTargetType = Unit.EUnitType.EUT_Monster;
		private string mTargetID;
		
		public VictoryTargetDeadProperty() : base() {
		}

		[EditorProperty("判断胜利的目标类型", EditorPropertyType.EEPT_Enum)]
		public Unit.EUnitType TargetType {
			get { return mTargetType; }
			set { mTargetType = value; }
		}
		
		[EditorProperty("判断胜利的目标ID", EditorPropertyType.EEPT_String, Description = "判断所有的目标类型则不写")]
		public string TargetID {
			get { return mTargetID; }
			set { mTargetID = value; }
		}

		public override void Deserialize(JsonData jd) {
			base.Deserialize(jd);
			// Parses the enum name string and casts through byte; a name not in EUnitType makes
			// Enum.Parse throw.
			mTargetType = (Unit.EUnitType)(byte)Enum.Parse(typeof(Unit.EUnitType) , Helper.GetStringByJson(jd["TargetType"]));
			mTargetID = Helper.GetStringByJson(jd["TargetID"]);
		}

		public override JsonWriter Serialize(JsonWriter writer) {
			base.Serialize(writer);
			// ToString writes the enum name, which is the form Deserialize parses back.
			Helper.WriterJsonValue(ref writer, "TargetType", mTargetType.ToString());
			Helper.WriterJsonValue(ref writer, "TargetID", mTargetID);
			return writer;
		}
	}
}
