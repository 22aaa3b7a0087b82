namespace BeldeVia
{
    public enum WndType
    {
        compose,
        intensify,
        equip,
        equipment,
    }
}
