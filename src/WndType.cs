namespace BeldeVia
{
    public enum WndType
    {
        compose,
        intensify,
        equipment,
        equip = equipment, // the equipment screen's list uses both names
    }
}
