/*
 * Four spawn trigger kinds, numbered 0 to 3 in declared order.
 */
namespace BeldeVia
{
    public enum ESpawnTriggerType
    {
        ESTT_Obstruct_AirWall,
        ESTT_AreaTrigger_SpawnUnit,
        ESTT_GPE,
        ESTT_TUPO_TARGETPOINT
    }
}
