/*
 * What a spawn entry produces: a unit, a trigger or a drop object.
 */
namespace BeldeVia
{
    public enum ESpawnType
    {
        EST_Unit,
        EST_Trigger,
        EST_DropObject
    }
}
