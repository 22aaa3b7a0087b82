namespace BeldeVia.Deploy
{
    /// <summary>
    /// A uint cost and a float distance; WEAPON_GROWTH_LV holds one.
    /// </summary>
    public class ShootDistance
    {
        public uint Cost;
        public float Distance;
    }
}
