/*
 * Three floats held in a class, so fields of this type can be null.
 */
namespace BeldeVia.Deploy
{
    public class MyVector3
    {
        public float X;
        public float Y;
        public float Z;
    }
}
