/*
 * Entity property that adds the name of a model prefab.
 */
namespace BeldeVia
{
    public class TriggerScopeProperty : EntityProperty
    {
        public string ModelPrefab;
    }
}
