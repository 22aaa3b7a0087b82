/*
 * Starts at 1, so the default value 0 names no member.
 */
namespace BeldeVia.Deploy
{
    public enum EAudioPlayType
    {
        SE_UI = 1,
        EAPT_VOICE = 2
    }
}
