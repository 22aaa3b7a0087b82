/*
 * Same shape as PhysicalEntityProperty: EntityProperty plus a ModlePrefab string.
 */
namespace BeldeVia
{
    public class PhysiclaExplosionEnityProperty : EntityProperty
    {
        public string ModlePrefab;
    }
}
