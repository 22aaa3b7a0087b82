namespace BeldeVia.Deploy
{
    /// <summary>
    /// Declares no members; values come only from casts or the default.
    /// </summary>
    public enum SkillReleaseType
    {
    }
}
