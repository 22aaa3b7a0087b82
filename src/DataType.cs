/*
 * Enum of data kinds, from WeaponBase (0) up to Gold (9).
 */
namespace BeldeVia
{
    public enum DataType
    {
        WeaponBase,
        WeaponPri,
        WeaponSec,
        WeaponMelee,
        Role,
        Equipmnet,
        StrategicProp,
        Prop,
        Material,
        Gold
    }
}
