namespace BeldeVia
{
    public enum EDailyCopyTaskType
    {
        LSXD,
        WJMS,
        ZDBN,
        dld,
        KillBossGetSpecialCoin,
        KillMonsterGetSpecialCoin
    }
}
