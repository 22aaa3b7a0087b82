/*
 * Plain data cell holding a data type, frame icon, icon, prefab name and count. The constructor
 * copies five of its six arguments into public fields.
 */
namespace BeldeVia
{
    public class ItemMapCell
    {
        public DataType type;
        public string frameIcon;
        public string icon;
        public string prefab;
        public uint number;

        public ItemMapCell(DataType type, string frameIcon, string icon, string prefab, uint number, object extra)
        {
            this.type = type;
            this.frameIcon = frameIcon;
            this.icon = icon;
            this.prefab = prefab;
            this.number = number;
        }
    }
}
