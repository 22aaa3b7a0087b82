namespace BeldeVia
{
    // Bag ids with a reserved meaning: Unused marks an entity that is not a managed bag item.
    public static class BagReversedID
    {
        public const ulong Unused = 0;
    }
}
