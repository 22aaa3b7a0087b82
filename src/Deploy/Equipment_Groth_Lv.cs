/*
 * One per-level row with no behavior; ID is a uint while EquipmentID is a string.
 */
using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    public class Equipment_Groth_Lv
    {
        public uint ID;
        public string EquipmentID;
        public uint Level;
        public uint Gold;
        public uint FightPoint;
        public uint Price;
        public List<string> BuffList;
    }
}
