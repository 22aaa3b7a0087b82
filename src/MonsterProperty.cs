/*
 * Plain property row naming a monster's ID, prefab, action group and startup action.
 */
namespace BeldeVia
{
    public class MonsterProperty
    {
        public string ID;
        public string Prefab;
        public string ActionGroup;
        public string StartupAction;
    }
}
