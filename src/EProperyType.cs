/*
 * Three value kinds, bool, float and string, numbered 0 to 2.
 */
namespace BeldeVia
{
    public enum EProperyType
    {
        EPT_Bool,
        EPT_Float,
        EPT_String
    }
}
