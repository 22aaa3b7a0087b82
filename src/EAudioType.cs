/*
 * UI is 0, EAT_Cockpit 1 and EAT_UI 2, by declaration order.
 */
namespace BeldeVia
{
    public enum EAudioType
    {
        UI,
        EAT_Cockpit,
        EAT_UI,
    }
}
