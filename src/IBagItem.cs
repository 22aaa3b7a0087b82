/*
 * Item data shown in the bag, adding display, stack and price fields to the resource ID.
 */
namespace BeldeVia
{
    public interface IBagItem : IBaseDataItem
    {
        QualityType Quality { get; }
        DataType ItemType { get; }
        string Name { get; }
        string BagIcon { get; }
        uint StackNumber { get; }
        uint Price { get; }
    }
}
