namespace BeldeVia.Deploy
{
    /// <summary>
    /// Declares no members, so its fields hold 0 unless cast.
    /// </summary>
    public enum SkillValue
    {
    }
}
