/*
 * Exposes a single unsigned fight point value for an item.
 */
namespace BeldeVia
{
    public interface IEquipable
    {
        uint FightPoint { get; }
    }
}
