namespace BeldeVia
{
    /// <summary>
    /// EGRT_Continue is 0, so it is also the default value.
    /// </summary>
    public enum EGameResultType
    {
        EGRT_Continue,
        EGRT_Victory,
        EGRT_Lose,
        EGRT_LocalPlayerDead
    }
}
