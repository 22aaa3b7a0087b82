/*
 * Player sex, with EPS_Man as 0 and EPS_Woman as 1.
 */
namespace BeldeVia
{
    public enum EPlayerSex
    {
        EPS_Man,
        EPS_Woman
    }
}
