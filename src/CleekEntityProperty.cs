/*
 * EntityProperty with one extra field, a model prefab name.
 */
namespace BeldeVia
{
    public class CleekEntityProperty : EntityProperty
    {
        public string ModelPrefab;
    }
}
