/*
 * Task progress in order: unfinished is 0, finished is 1, reward collected is 2.
 */
namespace BeldeVia
{
    public enum ETaskFinishType
    {
        ETFT_NoFinished,
        ETFT_Finished,
        ETFT_GotReward
    }
}
