/*
 * Values follow declaration order from Weapon at 0, so inserting a name shifts every later one.
 */
namespace BeldeVia
{
    public enum EItemMapType
    {
        Weapon,
        Equipment,
        PieceWeapon,
        Role,
        PieceTool,
        TacticalProp,
        Gold
    }
}
