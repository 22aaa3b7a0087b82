/*
 * Level kinds numbered from 0, with ELT_None first; GameResult reports no player-death loss in
 * ELT_LSXD levels.
 */
namespace BeldeVia
{
    public enum ELevelType
    {
        ELT_None,
        ELT_Common,
        ELT_Boss,
        ELT_Occupy,
        ELT_Teach,
        ELT_TuPo,
        ELT_TuSha,
        ELT_Challenge,
        ELT_XunBao,
        ELT_WuJin,
        ELT_ZDBN,
        ELT_LSXD,
        ELT_KillMonsterGetSpecialCoin,
        ELT_KillBossGetSpecialCoin
    }
}
