/*
 * Declares the interface of an equipment-suit handbook controller: a boolean query per suit id, a
 * reset, and a suit-id-to-bool dictionary.
 */
namespace BeldeVia {
    using System.Collections.Generic;
    using UnityEngine;

    public abstract class AbsEquipSuitHandbookController
    {
        protected AbsEquipSuitHandbookController()
        {
        }

        public abstract bool GetCollectEquipSuitReward(string suitid);
        public abstract void ResetEquipSuitHandbookData();

        public abstract Dictionary<string, bool> EquipSuitCanGetDir { get; }
    }
}
