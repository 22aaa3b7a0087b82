namespace BeldeVia
{
    /// <summary>
    /// Diamond and Guns both equal NoramlTask (0), so they are aliases, not distinct cases.
    /// </summary>
    public enum EDailyCopyType
    {
        NoramlTask,
        SpecialTask,
        Diamond = NoramlTask,
        Guns = NoramlTask
    }
}
