namespace BeldeVia.Deploy
{
    /// <summary>
    /// Declares no fields; MONSTER_GROWTH_LV keeps a list of these.
    /// </summary>
    public class SkillAttack
    {
    }
}
