/*
 * Item kinds a level can drop, numbered 0 to 2: gold, diamond, equipment.
 */
namespace BeldeVia
{
    public enum ELevelDropItemType
    {
        EDT_Gold,
        EDT_Diamond,
        EDT_Equipment
    }
}
