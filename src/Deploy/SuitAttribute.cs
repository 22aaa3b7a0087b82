using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    /// <summary>
    /// One row linking a string SuitId to buff and weapon ID lists.
    /// </summary>
    public class SuitAttribute
    {
        public uint ID;
        public string SuitId;
        public uint Active;
        public string Describe;
        public List<string> Buff;
        public List<string> WeaponID;
    }
}
