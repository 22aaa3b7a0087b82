/*
 * Values run from dld at 0 to KillMonsterGetSpecialCoin at 5.
 */
namespace BeldeVia
{
    public enum EDailyCopyTaskType
    {
        dld,
        WJMS,
        ZDBN,
        LSXD,
        KillBossGetSpecialCoin,
        KillMonsterGetSpecialCoin
    }
}
