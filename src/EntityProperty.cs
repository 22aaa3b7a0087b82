/*
 * Holds an effect name and a sound name, both null until set.
 */
namespace BeldeVia
{
    public class EntityProperty
    {
        public string Effect;
        public string Sound;
    }
}
