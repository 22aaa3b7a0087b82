/*
 * Holds the shared action names for the idle, Relive and dead states.
 */
namespace BeldeVia
{
    public static class ActionCommon
    {
        public const string Idle = "Idle";
        public const string Relive = "Relive";
        public const string Dead = "Dead";
    }
}
