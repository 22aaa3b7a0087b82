/*
 * Two protobuf-serializable enums whose ProtoEnum names and values mirror their members: a
 * two-member server type numbered from 0, and a four-member session type in which 0 is
 * session_none.
 */
namespace PB
{
    using ProtoBuf;

    [ProtoContract(Name="e_server_type")]
    public enum e_server_type
    {
        [ProtoEnum(Name="server_type_login", Value=0)]
        server_type_login = 0,
        [ProtoEnum(Name="server_type_host", Value=1)]
        server_type_host = 1
    }

    [ProtoContract(Name="e_session_type")]
    public enum e_session_type
    {
        [ProtoEnum(Name="session_none", Value=0)]
        session_none = 0,
        [ProtoEnum(Name="session_main", Value=1)]
        session_main = 1,
        [ProtoEnum(Name="session_pve", Value=2)]
        session_pve = 2,
        [ProtoEnum(Name="session_pvp", Value=3)]
        session_pvp = 3
    }
}
