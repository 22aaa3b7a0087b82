/*
 * Protobuf-net contracts for the pieces of a player save. Each data_ type wraps one repeated list
 * of item_ entries at tag 1, which lets a whole collection sit in a single field of the save and
 * update messages. The item_ entries pair an id with counts, levels or flags. Identifiers and
 * several level and time values are byte[], left for callers to decode.
 */
namespace PB
{
    using ProtoBuf;
    using System.Collections.Generic;

    [ProtoContract]
    public class week_sign
    {
        [ProtoMember(1)] public string sign_date;
        [ProtoMember(2)] public int sign_index;
        [ProtoMember(3)] public List<int> sign_state = new List<int>();
    }

    [ProtoContract]
    public class data_account
    {
        /// <summary>
        /// nationality is an int here, though the save messages also carry a byte[] nationality of
        /// their own.
        /// </summary>
        [ProtoMember(1)] public int nationality;
        [ProtoMember(2)] public int time;
        [ProtoMember(3)] public int num_task;
        [ProtoMember(4)] public int num_monster;
        [ProtoMember(5)] public int num_boss;
        [ProtoMember(6)] public int num_death;
        [ProtoMember(7)] public int max_damage;
        [ProtoMember(8)] public week_sign sign;
    }

    [ProtoContract]
    public class item_achieve
    {
        /// <summary>
        /// Achievement ids are byte[], while equipment entries use an int id and gift and shop
        /// entries a uint id.
        /// </summary>
        [ProtoMember(1)] public byte[] id;
        [ProtoMember(2)] public int step;
        /// <summary>
        /// Bool flags left false are not written on the wire, so false and absent read back alike.
        /// </summary>
        [ProtoMember(3)] public bool get;
    }

    [ProtoContract]
    public class data_achieve
    {
        /// <summary>
        /// Every list here is created empty by its initializer and protobuf-net appends decoded
        /// entries to it, so an absent list reads as empty.
        /// </summary>
        [ProtoMember(1)] public List<item_achieve> achieve = new List<item_achieve>();
    }

    [ProtoContract]
    public class item_bag
    {
        [ProtoMember(1)] public byte[] id;
        [ProtoMember(2)] public int num;
    }

    [ProtoContract]
    public class data_bag
    {
        [ProtoMember(1)] public List<item_bag> bag = new List<item_bag>();
    }

    [ProtoContract]
    public class item_equipment_tj
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public bool get;
    }

    [ProtoContract]
    public class data_equipment_tj
    {
        [ProtoMember(1)] public List<item_equipment_tj> tj = new List<item_equipment_tj>();
    }

    [ProtoContract]
    public class item_gift
    {
        [ProtoMember(1)] public uint id;
        /// <summary>
        /// start_time is raw bytes; this contract fixes no format for it.
        /// </summary>
        [ProtoMember(2)] public byte[] start_time;
        [ProtoMember(3)] public bool buy;
    }

    [ProtoContract]
    public class data_gift
    {
        [ProtoMember(1)] public List<item_gift> gift = new List<item_gift>();
    }

    [ProtoContract]
    public class item_growth
    {
        [ProtoMember(1)] public byte[] id;
        [ProtoMember(2)] public int step;
        [ProtoMember(3)] public bool get;
    }

    [ProtoContract]
    public class data_growth
    {
        [ProtoMember(1)] public List<item_growth> growth = new List<item_growth>();
    }

    [ProtoContract]
    public class item_item
    {
        [ProtoMember(1)] public byte[] id;
        [ProtoMember(2)] public int num;
    }

    [ProtoContract]
    public class data_item
    {
        [ProtoMember(1)] public List<item_item> item = new List<item_item>();
    }

    [ProtoContract]
    public class item_monster_tj
    {
        [ProtoMember(1)] public byte[] id;
        [ProtoMember(2)] public int num;
        [ProtoMember(3)] public bool get;
    }

    [ProtoContract]
    public class data_monster_tj
    {
        [ProtoMember(1)] public List<item_monster_tj> tj = new List<item_monster_tj>();
    }

    [ProtoContract]
    public class item_role
    {
        [ProtoMember(1)] public byte[] id;
        /// <summary>
        /// Level and equipment are byte[] rather than ints, so what they hold is set by the code
        /// that fills them.
        /// </summary>
        [ProtoMember(2)] public byte[] lv;
        [ProtoMember(3)] public byte[] equip;
    }

    [ProtoContract]
    public class data_role
    {
        [ProtoMember(1)] public List<item_role> role = new List<item_role>();
    }

    [ProtoContract]
    public class item_weapon
    {
        [ProtoMember(1)] public byte[] id;
        [ProtoMember(2)] public byte[] lv;
        [ProtoMember(3)] public bool get;
    }

    [ProtoContract]
    public class data_weapon
    {
        /// <summary>
        /// item_pvp in pvp.cs holds a single item_weapon, whereas this wrapper holds any number.
        /// </summary>
        [ProtoMember(1)] public List<item_weapon> weapon = new List<item_weapon>();
    }

    [ProtoContract]
    public class item_shop
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public bool buy;
        /// <summary>
        /// expire_time and last_get are byte[], like item_gift.start_time.
        /// </summary>
        [ProtoMember(3)] public byte[] expire_time;
        [ProtoMember(4)] public byte[] last_get;
    }

    [ProtoContract]
    public class data_shop
    {
        [ProtoMember(1)] public List<item_shop> shop = new List<item_shop>();
    }

    [ProtoContract]
    public class item_purchase
    {
        [ProtoMember(1)] public byte[] id;
        [ProtoMember(2)] public int num;
        /// <summary>
        /// order_id is the only string member among the item_ entries of the save.
        /// </summary>
        [ProtoMember(3)] public string order_id;
    }

    [ProtoContract]
    public class data_purchase
    {
        [ProtoMember(1)] public List<item_purchase> purchase = new List<item_purchase>();
    }
}
