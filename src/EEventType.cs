namespace BeldeVia
{
    /// <summary>
    /// Values 0 to 6 follow declaration order, so reordering changes stored numbers.
    /// </summary>
    public enum EEventType
    {
        EET_PlayEffect,
        EET_PlaySound,
        EET_CreateUnit,
        EET_AttackMove,
        EET_EnableWeapon,
        EET_RandomPosition,
        EET_StraightAnimation
    }
}
