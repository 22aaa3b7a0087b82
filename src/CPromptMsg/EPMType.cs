/*
 * Kinds of prompt message: a monster kill or a weapon pickup.
 */
namespace CPromptMsg
{
    public enum EPMType
    {
        EPM_MonsterKill,
        EPM_PickUpWeapon,
    }
}
