/*
 * Plain record of a player's settings, fetched by ID through PropertyManager.GetPlayerProperty.
 */
namespace BeldeVia
{
    public class PlayerProperty
    {
        public string ID;
        public string Prefab;
        public string ActionGroup;
        public string StartupStrategicProp;
        public EPlayerSex PlayerSex;
    }
}
