/*
 * Enum with NONE (0), ROLE, WEAPON and EQUIPMENT.
 */
namespace BeldeVia.Data
{
    public enum IntensityType
    {
        NONE,
        ROLE,
        WEAPON,
        EQUIPMENT
    }
}
