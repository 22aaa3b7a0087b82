namespace BeldeVia
{
    public enum EDailyCopyType
    {
        NoramlTask,
        SpecialTask,
        Diamond,
        Guns
    }
}
