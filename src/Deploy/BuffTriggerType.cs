/*
 * Buff trigger kinds: ETT_Attackee (0), ETT_Attacker and ETT_Talent.
 */
namespace BeldeVia.Deploy
{
    public enum BuffTriggerType
    {
        ETT_Attackee,
        ETT_Attacker,
        ETT_Talent
    }
}
