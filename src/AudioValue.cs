/*
 * Lists the audio values, with EAV_Button as the only one.
 */
namespace BeldeVia
{
    public enum AudioValue
    {
        EAV_Button,
    }
}
