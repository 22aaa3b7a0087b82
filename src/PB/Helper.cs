/*
 * Converts between strings and UTF-8 byte arrays for protobuf byte[] fields; a null string gives a
 * zero-length array and a null array gives an empty string.
 */
namespace PB
{
    using System.Text;

    public static class Helper
    {
        public static byte[] ConvertStringToByteArrayForProtocolBuffer(string str)
        {
            return Encoding.UTF8.GetBytes(str ?? string.Empty);
        }

        public static string ConvertByteArrayToStringForProtocolBuffer(byte[] bytes)
        {
            return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes);
        }
    }
}
