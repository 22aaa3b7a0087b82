/*
 * A goods ID with a float weight; PLAYER holds lists of these.
 */
namespace BeldeVia.Deploy
{
    public class GoodsGroupInfo
    {
        public string GoodsID;
        public float Weight;
    }
}
