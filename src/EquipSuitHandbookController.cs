/*
 * Tracks which suit collection rewards can still be claimed, storing a claimed flag of 1 in
 * PlayerPrefs under a key built from each suit ID. The constructor fills the map from those flags,
 * claiming sets both the flag and the map entry, and reset zeroes the flags without touching the
 * map.
 */
using System.Collections.Generic;
using BeldeVia.Deploy;

namespace BeldeVia
{
	public class EquipSuitHandbookController : AbsEquipSuitHandbookController
	{
		private Dictionary<string, bool> mEquipSuitCanGetDir;

		private readonly string FORMATKEY = "GetCollectEquipSuitReward_{0}";

		public EquipSuitHandbookController()
		{
			LoadEquipSuitHandbookData();
		}

		public override Dictionary<string, bool> EquipSuitCanGetDir
		{
			get { return mEquipSuitCanGetDir; }
		}

		private void LoadEquipSuitHandbookData()
		{
			mEquipSuitCanGetDir = new Dictionary<string, bool>();
			foreach (var deploy in DataContainer<string, Suit>.Instance.Items)
			{
				var suit = deploy.Value;
				var key = string.Format(FORMATKEY, suit.ID);

				// A missing key reads as 0, so an unclaimed suit maps to true.
				var value = UnityEngine.PlayerPrefs.GetInt(key, 0).Equals(0);
				mEquipSuitCanGetDir.Add(suit.ID, value);
			}
		}

		public override bool GetCollectEquipSuitReward(string suitid)
		{
			var result = false;
			var key = string.Format(FORMATKEY, suitid);
			// Checks PlayerPrefs rather than the map, so any ID can be claimed once; the indexer
			// then adds or updates its map entry.
			var access = UnityEngine.PlayerPrefs.GetInt(key, 0).Equals(0);
			if (access)
			{
				UnityEngine.PlayerPrefs.SetInt(key, 1);
				mEquipSuitCanGetDir[suitid] = false;
				result = true;
			}
			return result;
		}

		public override void ResetEquipSuitHandbookData()
		{
			foreach (var deploy in DataContainer<string, Suit>.Instance.Items)
			{
				var suit = deploy.Value;
				var key = string.Format(FORMATKEY, suit.ID);
				UnityEngine.PlayerPrefs.SetInt(key, 0);
			}
		}
	}
}
