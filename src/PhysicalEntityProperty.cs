/*
 * Extends EntityProperty with one public string field, ModlePrefab.
 */
namespace BeldeVia
{
    public class PhysicalEntityProperty : EntityProperty
    {
        public string ModlePrefab;
    }
}
