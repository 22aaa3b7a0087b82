/*
 * Holds an emit count that is 1 unless set otherwise.
 */
namespace BeldeVia
{
    public class EmitProperty
    {
        public int Num = 1;
    }
}
