/*
 * Twenty VIP privilege kinds, numbered 0 to 19 in declared order; adding a member anywhere but the
 * end changes the integer value of every member after it.
 */
namespace BeldeVia
{
    public enum EVipPrivilegeType
    {
        AddBuyDiamond,
        AddBuyGold,
        AddBuyPvpCopyTimes,
        AddDiamondCopyTimes,
        AddEndlessCopyTimes,
        AddEquipCopyTimes,
        AddPower,
        AddPvpCopyTimes,
        CopyLevelChallengeTimes,
        CopyLevelPurchaseTimes,
        DailyGift,
        DiamondCopyDiamondAddition,
        EndlessCopyGoldAddition,
        PVPCopyChallengeTimes,
        PVPCopyPurchaseTimes,
        PetCopyChallengeTimes,
        PetCopyPurchaseTimes,
        PlayerCopyChallengeTimes,
        PlayerCopyPurchaseTimes,
        SweepTenTimes
    }
}
