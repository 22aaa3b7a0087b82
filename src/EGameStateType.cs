namespace BeldeVia
{
    /// <summary>
    /// Values run from EGST_Login at 0 to EGST_PvpResMainState at 8, in declared order.
    /// </summary>
    public enum EGameStateType
    {
        EGST_Login,
        EGST_MainCity,
        EGST_Play,
        EGST_Teach,
        EGST_Skip,
        EGST_TryPlay,
        EGST_PvpState,
        EGST_PvpResState,
        EGST_PvpResMainState,
    }
}
