/*
 * Error codes; only ERR_SUCCEED, with value 0, is defined.
 */
namespace Client
{
    public enum ErrorCode
    {
        ERR_SUCCEED = 0
    }
}
