/*
 * Eight-byte header with an unsigned 32-bit length at offset 0 and an unsigned 32-bit command at
 * offset 4.
 */
namespace PB
{
    using ProtoBuf;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Explicit, Pack=8, Size=8)]
    public struct MSG_HEAD
    {
        [FieldOffset(0)]
        public uint msg_len;
        [FieldOffset(4)]
        public uint msg_cmd;
    }
}
