namespace BeldeVia.Deploy
{
    /// <summary>
    /// Two string IDs and a uint value, with no behavior.
    /// </summary>
    public class losead
    {
        public string nextloseid;
        public uint value;
        public string weaponid;
    }
}
