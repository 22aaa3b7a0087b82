/*
 * An enum type that declares no named values.
 */
namespace BeldeVia
{
    public enum QualityType
    {
    }
}
