/*
 * Protobuf-net contracts for paid gift packs and time-limited purchases. The item_ types describe
 * one offer and its gift entries; the CH_ types carry an id and a user_id, while the HC_ types
 * lead with an int result, then a date, a description and lists of offers. ProtoMember numbers are
 * the wire tags, so changing one breaks decoding of data written under the old number.
 */
namespace PB
{
    using ProtoBuf;
    using System.Collections.Generic;

    [ProtoContract]
    public class item_pay_gift
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public uint num;
    }

    [ProtoContract]
    public class item_pay
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public string name;
        [ProtoMember(3)] public int money;
        /// <summary>
        /// Repeated fields start as empty lists and protobuf-net appends decoded entries to them,
        /// so a message with no entries decodes to an empty list, never null.
        /// </summary>
        [ProtoMember(4)] public List<item_pay_gift> gift = new List<item_pay_gift>();
    }

    [ProtoContract]
    public class item_time_pay
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public string name;
        [ProtoMember(3)] public uint cost;
        [ProtoMember(4)] public int cost_type;
        [ProtoMember(5)] public int discount;
        [ProtoMember(6)] public int goods_type;
        [ProtoMember(7)] public int is_repeat;
        [ProtoMember(8)] public string sdk_num;
        [ProtoMember(9)] public List<item_pay_gift> gift = new List<item_pay_gift>();
    }

    [ProtoContract]
    public class CH_PAY_GIFT
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public byte[] user_id;
    }

    [ProtoContract]
    public class HC_PAY_GIFT
    {
        [ProtoMember(1)] public int result;
        [ProtoMember(2)] public string date;
        [ProtoMember(3)] public string desc;
        /// <summary>
        /// Reuses item_purchase from the player data contracts, so a change there alters this
        /// message as well.
        /// </summary>
        [ProtoMember(4)] public List<item_purchase> purchase = new List<item_purchase>();
        [ProtoMember(5)] public List<item_pay> pay = new List<item_pay>();
    }

    [ProtoContract]
    public class CH_TIME_LIMIT_PURCHASE
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public byte[] user_id;
    }

    [ProtoContract]
    public class HC_TIME_LIMIT_PURCHASE
    {
        [ProtoMember(1)] public int result;
        [ProtoMember(2)] public string date;
        [ProtoMember(3)] public string desc;
        [ProtoMember(4)] public List<item_time_pay> pay = new List<item_time_pay>();
    }
}
