namespace BeldeVia
{
    /// <summary>
    /// Lists the audio channels, with UI as the only value.
    /// </summary>
    public enum AudioChannel
    {
        UI,
    }
}
