/*
 * Holds a single string field, Perfab, and no behavior.
 */
namespace BeldeVia.Deploy
{
    public class GUNDAM
    {
        public string Perfab;
    }
}
