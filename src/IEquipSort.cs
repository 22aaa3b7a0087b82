/*
 * Exposes an equipment's level, part and type as unsigned numbers.
 */
namespace BeldeVia
{
    public interface IEquipSort
    {
        uint EquipLevel { get; }
        uint Part { get; }
        uint EquipType { get; }
    }
}
