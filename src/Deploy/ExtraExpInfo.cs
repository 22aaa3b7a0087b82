/*
 * A TargetType and Value pair reused by several growth and player rows.
 */
namespace BeldeVia.Deploy
{
    public class ExtraExpInfo
    {
        public uint TargetType;
        public uint Value;
    }
}
