/*
 * Wins a level once enough items with the configured collection ID have been counted through
 * AddCollection; Update checks the count only after the base GameResult lets it through.
 */
using System;
using BeldeVia.Deploy;
using BeldeVia.Data;
using Unit = BeldeVia.Unit;

namespace BeldeVia{
	/// <summary>
	/// 寻宝胜利节点
	/// </summary>
	public class VictoryOfXunBao : GameResult {
		private VictoryOfXunBaoProperty mCurProperty;
		private int mCurCollectNum;
		
		public VictoryOfXunBao(ELevelType leveltype, GameResultProperty property) : base(leveltype, property) {
			mCurProperty = property as VictoryOfXunBaoProperty;
		}
		
		public override bool Update(float fTick) {
			if( !base.Update(fTick) ) {
				return false;
			}

			if( mCurCollectNum >= mCurProperty.CollectNum ) {
				CurGameResult = EGameResultType.EGRT_Victory;
				GameVictory();
			}

			return true;
		}

		/// <summary>
		/// Adds num only when id equals CollectionID and ignores other IDs; a negative num lowers
		/// the count.
		/// </summary>
		public void AddCollection(string id, int num = 1) {
			if( id.Equals(mCurProperty.CollectionID) ) {
				mCurCollectNum += num;
			}
		}
	}
}
