/*
 * Base contract for data items: each exposes a resource ID string.
 */
namespace BeldeVia
{
    public interface IBaseDataItem
    {
        string ResID { get; }
    }
}
