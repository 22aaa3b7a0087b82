/*
 * EFT_Friend is 0, EFT_Enemy 1 and EFT_Player 2, by declaration order.
 */
namespace BeldeVia
{
    public enum ECampType
    {
        EFT_Friend,
        EFT_Enemy,
        EFT_Player
    }
}
