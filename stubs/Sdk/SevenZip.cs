// Stand-in for SevenZip.CoderPropID of the LZMA SDK (the rest of the SDK fragment is in src/SevenZip).
namespace SevenZip
{
    public enum CoderPropID
    {
        DefaultProp = 0,
        DictionarySize,
        UsedMemorySize,
        Order,
        BlockSize,
        PosStateBits,
        LitContextBits,
        LitPosBits,
        NumFastBytes,
        MatchFinder,
        MatchFinderCycles,
        NumPasses,
        Algorithm,
        NumThreads,
        EndMarker
    }
}
