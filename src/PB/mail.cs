/*
 * Protobuf-net contracts for fetching mail and marking it read. HC_GET_MAIL returns item_mail
 * entries, each with title and text, a send time, attached currencies and an item payload;
 * CH_READ_MAIL names mails by the same uint type as db_mail_id.
 */
namespace PB
{
    using ProtoBuf;
    using System.Collections.Generic;

    [ProtoContract]
    public class item_mail
    {
        [ProtoMember(1)] public uint db_mail_id;
        [ProtoMember(2)] public bool is_read;
        [ProtoMember(3)] public string title;
        [ProtoMember(4)] public string text;
        [ProtoMember(5)] public string send_user_name;
        [ProtoMember(6)] public long send_time;
        [ProtoMember(7)] public int gold;
        [ProtoMember(8)] public int diamond;
        [ProtoMember(9)] public int power;
        [ProtoMember(10)] public data_item item;
    }

    [ProtoContract]
    public class CH_GET_MAIL
    {
        [ProtoMember(1)] public uint id;
        /// <summary>
        /// user_id is a string in the mail messages, while most other contracts use byte[].
        /// </summary>
        [ProtoMember(2)] public string user_id;
        [ProtoMember(3)] public int num;
    }

    [ProtoContract]
    public class HC_GET_MAIL
    {
        [ProtoMember(1)] public int result;
        [ProtoMember(2)] public List<item_mail> mail = new List<item_mail>();
    }

    [ProtoContract]
    public class CH_READ_MAIL
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public string user_id;
        /// <summary>
        /// Not marked packed, so each id is written as its own tagged field, and an empty list
        /// writes nothing.
        /// </summary>
        [ProtoMember(3)] public List<uint> mail_id = new List<uint>();
    }

    [ProtoContract]
    public class HC_READ_MAIL
    {
        [ProtoMember(1)] public int result;
    }
}
