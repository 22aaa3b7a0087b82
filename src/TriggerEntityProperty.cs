/*
 * Entity property extended with the name of a model prefab.
 */
namespace BeldeVia
{
    public class TriggerEntityProperty : EntityProperty
    {
        public string ModlePrefab;
    }
}
