/*
 * Lists the 3D audio settings, with None as the only value.
 */
namespace BeldeVia
{
    public enum Audio3DType
    {
        None,
    }
}
