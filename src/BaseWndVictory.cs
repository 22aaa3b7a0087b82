/*
 * Builds a victory window whose title children each carry position, scale and alpha tweens, held
 * disabled until PlayAnim enables them together. OnOpen gathers one TweemPRA per child of the
 * Titles node, and PlayAnim acts on whatever that list holds.
 */
using System.Collections.Generic;
namespace BeldeVia {
	public abstract class BaseWndVictory<T> : Window<T> where T : WindowBase, new () {

		public override string PrefabName {
			get { return string.Empty; }
		}

		List<TweemPRA> mTweemPRAList = new List<TweemPRA> ();


		protected override bool OnOpen () {
			var SWords = Helper.Find (mWndObject.transform, "Titles",true);
			for (int i = 0; i < SWords.childCount; i++) {
				// Children are looked up by index, so they must be named SWord#0, SWord#1 and so
				// on, with no gaps.
				var go = Helper.Find (SWords, "SWord#" + i , false).gameObject;
				var tweem  = new TweemPRA (go.GetComponent<TweenPosition>(),
					go.GetComponent<TweenScale>(),
					go.GetComponent<TweenAlpha>());
		
				mTweemPRAList.Add (tweem);
			}
			return true;
		}

		protected override bool OnClose () {

			// Emptying the list keeps a later OnOpen from adding duplicate entries for the same
			// children.
			mTweemPRAList.Clear ();
			return false;
		}
		public void PlayAnim () {
			foreach (var item in mTweemPRAList) {
				item.Enabled (true);
			}
		}
	}
	public class TweemPRA {
		public TweemPRA (TweenPosition tp, TweenScale ts, TweenAlpha ta) {
			this.mTp = tp;
			this.mTs = ts;
			this.mTa = ta;

			// Tweens start disabled so nothing plays until PlayAnim is called.
			this.Enabled (false);
		}

		public void Enabled (bool b) {
			mTp.enabled = b;
			mTs.enabled = b;
			mTa.enabled = b;
		}

		TweenPosition mTp;
		TweenScale mTs;
		TweenAlpha mTa;
	}

}
