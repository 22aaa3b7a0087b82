namespace BeldeVia.Deploy
{
    /// <summary>
    /// Holds a single uint, AdID, and no behavior.
    /// </summary>
    public class ToGiftBag
    {
        public uint AdID;
    }
}
