/*
 * Lists the audio type names, starting with UI at zero.
 */
namespace BeldeVia
{
    public enum AudioType
    {
        UI,
        UISE,
        kUISound,
        SOUND,
        Audio_EFFECT_UI,
        Button,
    }
}
