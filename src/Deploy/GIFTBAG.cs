/*
 * Declares no fields or methods of its own.
 */
namespace BeldeVia.Deploy
{
    public class GIFTBAG
    {
    }
}
