/*
 * One equipment family, CH, valued 1; no member has the value 0.
 */
namespace BeldeVia
{
    public enum Equipment_Family
    {
        CH = 1
    }
}
