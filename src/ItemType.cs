/*
 * Item type codes; only Equipment is defined, with the value 1.
 */
namespace BeldeVia
{
    public enum ItemType
    {
        Equipment = 1
    }
}
