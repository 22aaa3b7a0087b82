/*
 * A uint ID with name and icon strings.
 */
namespace BeldeVia.Deploy
{
    public class PLAYER_RANK
    {
        public uint ID;
        public string Name;
        public string Icon;
    }
}
