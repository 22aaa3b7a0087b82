/*
 * Holds the item ID and the count that VictoryOfXunBao needs. Both are exposed to the editor and
 * stored in JSON under CollectionID and CollectNum.
 */
using LitJson;
using Unit = BeldeVia.Unit;

namespace BeldeVia{
	/// <summary>
	/// 寻宝类胜利节点属性
	/// </summary>
	public class VictoryOfXunBaoProperty : GameResultProperty {
		private string mCollectionID;
		/// <summary>
		/// A CollectNum of zero or less makes VictoryOfXunBao win on its first update that passes
		/// the base check, even before anything is collected.
		/// </summary>
		private int mCollectNum;

		public VictoryOfXunBaoProperty() : base() {
		}

		[EditorProperty("需要收集的物品ID :", EditorPropertyType.EEPT_String)]
		public string CollectionID {
			get { return mCollectionID; }
			set { mCollectionID = value; }
		}

		[EditorProperty("需要收集的物品个数 :", EditorPropertyType.EEPT_Int)]
		public int CollectNum {
			get { return mCollectNum; }
			set { mCollectNum = value; }
		}

		public override void Deserialize(JsonData jd) {
			base.Deserialize(jd);
			mCollectionID = Helper.GetStringByJson(jd["CollectionID"]);
			mCollectNum = Helper.GetIntByJson(jd["CollectNum"]);
		}

		public override JsonWriter Serialize(JsonWriter writer) {
			base.Serialize(writer);
			Helper.WriterJsonValue(ref writer, "CollectionID", mCollectionID);
			Helper.WriterJsonValue(ref writer, "CollectNum", mCollectNum);
			return writer;
		}
	}
}
