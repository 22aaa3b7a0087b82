/*
 * Eight equipment slots numbered 1 to 8; no slot has the value 0.
 */
namespace BeldeVia
{
    public enum EquipPosition
    {
        EQ_TOU_KUI = 1,
        EQ_HU_JIA,
        EQ_SHOU_TAO,
        EQ_HU_WAN,
        EQ_HU_XI,
        EQ_ZHAN_XUE,
        EQ_JIE_ZHI,
        EQ_XIANG_LIAN
    }
}
