/*
 * Value kinds an editor property can declare, passed as the second EditorPropertyAttribute
 * argument.
 */
namespace BeldeVia
{
    public enum EditorPropertyType
    {
        EEPT_Bool,
        EEPT_Int,
        EEPT_Float,
        EEPT_String,
        EEPT_StringList,
        EEPT_Enum,
        EEPT_Color,
        EEPT_Vector3,
        EEPT_GameObjectToString
    }
}
