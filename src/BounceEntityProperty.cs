/*
 * EntityProperty with one extra field, the name of a model prefab.
 */
namespace BeldeVia
{
    public class BounceEntityProperty : EntityProperty
    {
        public string ModelPrefab;
    }
}
