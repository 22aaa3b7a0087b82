/*
 * Three sign states: not possible, possible, or already signed.
 */
namespace BeldeVia
{
    public enum SignState
    {
        CannotSign,
        CanSign,
        Signed
    }
}
