/*
 * Lists the audio mixer groups, UI and Role.
 */
namespace BeldeVia
{
    public enum AudioMixerType
    {
        UI,
        Role,
    }
}
