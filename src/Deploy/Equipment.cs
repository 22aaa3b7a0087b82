/*
 * Holds one equipment row as public fields with no behavior. Numeric fields are uint, so none can
 * be negative, and string fields such as ID, SuitId and ChipEquipID are null until assigned.
 */
namespace BeldeVia.Deploy
{
    public class Equipment
    {
        public string ID;
        public string Name;
        public string BagIcon;
        public string Type;
        public uint QualityValue;
        public uint StarLevel;
        public uint Part;
        public uint EquipLevel;
        public uint InitialLevel;
        public uint MaxLevel;
        public uint StackNumber;
        public uint LevelGrowthIndex;
        public string WeaponID;
        public uint Cost;
        public uint FailRate;
        public string SuitId;
        public uint ChipNumber;
        public string ChipEquipID;
        public string ItemDesc;
    }
}
