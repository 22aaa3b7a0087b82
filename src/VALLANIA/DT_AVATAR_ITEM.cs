/*
 * A protobuf-net data contract; the ProtoMember numbers are the wire tags and must stay stable for
 * existing serialised data.
 */
using ProtoBuf;

namespace VALLANIA
{
	[ProtoContract]
	public class DT_AVATAR_ITEM
	{
		[ProtoMember(1)] public ulong id;
		[ProtoMember(2)] public string itemid;
		[ProtoMember(3)] public uint num;
		[ProtoMember(4)] public uint exp;
		[ProtoMember(5)] public uint superLv;
		[ProtoMember(6)] public uint star;
		[ProtoMember(7)] public uint expiringDate;
	}
}
