/*
 * An item ID and count; PLAYER.Items holds a list of these.
 */
namespace BeldeVia.Deploy
{
    public class ItemInitialInfo
    {
        public string ID;
        public uint Number;
    }
}
