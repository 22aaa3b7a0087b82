/*
 * Small record held by the GetType fields of ROLE and WEAPON.
 */
namespace BeldeVia.Deploy
{
    public class GetType
    {
        public string TargetId;
        public string TxtId;
        public uint Type;
    }
}
