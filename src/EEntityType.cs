namespace BeldeVia
{
    /// <summary>
    /// Members take values 0 to 5 in declared order, starting with EET_Physical.
    /// </summary>
    public enum EEntityType
    {
        EET_Physical,
        EET_PhysicalExplosion,
        EET_Trigger,
        EET_TriggerScope,
        EET_CleekAttack,
        EET_Bounce
    }
}
