/*
 * Members take implicit values from 0 in declaration order, so EGT_KillMonster is 12; inserting or
 * reordering names shifts every later number.
 */
namespace BeldeVia.Deploy
{
    public enum GrowTargetType
    {
        EGT_ArenaGold,
        EGT_ArenaRanking,
        EGT_ArenaVictory,
        EGT_EquipAurEquipment,
        EGT_EquipPurEquipment,
        EGT_GetAchievement,
        EGT_GetAurEquipment,
        EGT_GetGold,
        EGT_GetPurEquipment,
        EGT_IntensifyEquipment,
        EGT_IntensifyRole,
        EGT_IntensifyWeapon,
        EGT_KillMonster,
        EGT_PassAssignLevel,
        EGT_PassLevel,
        EGT_UnLockRole,
        EGT_UnLockWeapon
    }
}
