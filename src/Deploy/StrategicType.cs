namespace BeldeVia.Deploy
{
    /// <summary>
    /// Declares no members; STRATEGIC_PROP.Type therefore defaults to 0.
    /// </summary>
    public enum StrategicType
    {
    }
}
