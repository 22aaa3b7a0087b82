/*
 * Ten task categories, numbered 0 to 9; inserting a member renumbers every later one.
 */
namespace BeldeVia
{
    public enum ETaskType
    {
        ETT_Battle,
        ETT_CommonLevelTimes,
        ETT_Endless,
        ETT_Everyday,
        ETT_GrowUp,
        ETT_Hurt,
        ETT_Intensify,
        ETT_Pvp,
        ETT_UpEquipment,
        ETT_UpRoleOrWeapon
    }
}
