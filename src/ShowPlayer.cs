namespace BeldeVia
{
    // a role shown in the menus
    public class ShowPlayer : Player
    {
        public ShowPlayer(string resID) : base(resID, null)
        {
        }

        public override EUnitType UnitType { get { return EUnitType.EUT_ShowPlayer; } }
    }
}
