/*
 * Delegate type for handlers that take one Message and return nothing.
 */
namespace BeldeVia
{
    public delegate void DelegateMsgHandler(Message msg);
}
