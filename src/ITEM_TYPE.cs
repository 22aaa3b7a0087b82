/*
 * Seven item categories from weapon to non-bag, numbered 0 to 6 in declared order.
 */
namespace BeldeVia
{
    public enum ITEM_TYPE
    {
        ITEM_TYPE_WEAPON,
        ITEM_TYPE_EQUIPMENT,
        ITEM_TYPE_MATERIAL,
        ITEM_TYPE_HERO,
        ITEM_TYPE_PROP,
        ITEM_TYPE_STRATEGIC_PROP,
        ITEM_TYPE_NONBAG
    }
}
