/*
 * Protobuf-net contracts for login, getting and setting the whole player save, and partial updates
 * of attributes, purchases, achievements and growth. Most CH_ types open with a uint id at tag 1
 * and a user_id at tag 2, followed by a payload; the HC_ replies carry an int result, some with
 * extra values. Nested payloads are the data_ types of player_data.cs, and text held in byte[]
 * fields can be converted with PB.Helper.
 */
namespace PB
{
    using ProtoBuf;

    [ProtoContract]
    public class CH_PLAYER_LOGIN
    {
        /// <summary>
        /// Unlike the other messages here, the login user_id is a string rather than a byte[].
        /// </summary>
        [ProtoMember(1)] public string user_id;
        [ProtoMember(2)] public string password;
    }

    [ProtoContract]
    public class HC_PLAYER_LOGIN
    {
        [ProtoMember(1)] public int result;
    }

    [ProtoContract]
    public class HC_GET_PLAYER_DB
    {
        [ProtoMember(1)] public int result;
        [ProtoMember(2)] public uint db_id;
        [ProtoMember(3)] public byte[] user_id;
    }

    [ProtoContract]
    public class CH_GET_PLAYER_DATA
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public byte[] user_id;
    }

    [ProtoContract]
    public class HC_GET_PLAYER_DATA
    {
        /// <summary>
        /// Tag 2 has no member, so the user_id bytes of a CH_SET_PLAYER_DATA are skipped when those
        /// bytes are read as this type.
        /// </summary>
        [ProtoMember(1)] public int result;
        // tags 3.. match CH_SET_PLAYER_DATA, so a stored save converts with Serializer.ChangeType
        [ProtoMember(3)] public data_account account;
        [ProtoMember(4)] public data_achieve achieve;
        [ProtoMember(5)] public int achieve_gold;
        [ProtoMember(6)] public data_bag bag;
        /// <summary>
        /// current_weapon, hero_name and nationality are byte[] here, while data_account keeps a
        /// nationality of its own as an int.
        /// </summary>
        [ProtoMember(7)] public byte[] current_weapon;
        [ProtoMember(8)] public int diamond;
        [ProtoMember(9)] public data_equipment_tj equipment_tj;
        [ProtoMember(10)] public data_gift gift;
        [ProtoMember(11)] public int gold;
        [ProtoMember(12)] public data_growth growth;
        [ProtoMember(13)] public int hero_exp;
        [ProtoMember(14)] public byte[] hero_name;
        [ProtoMember(15)] public data_item item;
        [ProtoMember(16)] public data_monster_tj monster_tj;
        [ProtoMember(17)] public byte[] nationality;
        [ProtoMember(18)] public int pve_step;
        [ProtoMember(19)] public int pvp_gold;
        [ProtoMember(20)] public data_role role;
        [ProtoMember(21)] public int rush_num;
        [ProtoMember(22)] public data_shop shop;
        [ProtoMember(23)] public int vip_exp;
        [ProtoMember(24)] public int vip_lv;
        [ProtoMember(25)] public data_weapon weapon;
    }

    [ProtoContract]
    public class CH_SET_PLAYER_DATA
    {
        /// <summary>
        /// Tags 3 to 25 must stay in step with HC_GET_PLAYER_DATA; a field added to one without the
        /// other under the same tag and type breaks that match.
        /// </summary>
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public byte[] user_id;
        [ProtoMember(3)] public data_account account;
        [ProtoMember(4)] public data_achieve achieve;
        [ProtoMember(5)] public int achieve_gold;
        [ProtoMember(6)] public data_bag bag;
        [ProtoMember(7)] public byte[] current_weapon;
        [ProtoMember(8)] public int diamond;
        [ProtoMember(9)] public data_equipment_tj equipment_tj;
        [ProtoMember(10)] public data_gift gift;
        [ProtoMember(11)] public int gold;
        [ProtoMember(12)] public data_growth growth;
        [ProtoMember(13)] public int hero_exp;
        [ProtoMember(14)] public byte[] hero_name;
        [ProtoMember(15)] public data_item item;
        [ProtoMember(16)] public data_monster_tj monster_tj;
        [ProtoMember(17)] public byte[] nationality;
        [ProtoMember(18)] public int pve_step;
        [ProtoMember(19)] public int pvp_gold;
        [ProtoMember(20)] public data_role role;
        [ProtoMember(21)] public int rush_num;
        [ProtoMember(22)] public data_shop shop;
        [ProtoMember(23)] public int vip_exp;
        [ProtoMember(24)] public int vip_lv;
        [ProtoMember(25)] public data_weapon weapon;
    }

    [ProtoContract]
    public class HC_SET_PLAYER_DATA
    {
        [ProtoMember(1)] public int result;
    }

    [ProtoContract]
    public class CH_AUTHEN
    {
        /// <summary>
        /// Carries a subset of the save under other tags (weapon is 3 here but 25 in
        /// CH_SET_PLAYER_DATA), so the two are not interchangeable on the wire.
        /// </summary>
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public byte[] user_id;
        [ProtoMember(3)] public data_weapon weapon;
        [ProtoMember(4)] public data_role role;
        [ProtoMember(5)] public data_shop shop;
        [ProtoMember(6)] public int vip_exp;
        [ProtoMember(7)] public int diamond;
        [ProtoMember(8)] public int achieve_gold;
    }

    [ProtoContract]
    public class HC_AUTHEN
    {
        [ProtoMember(1)] public int result;
    }

    [ProtoContract]
    public class CH_PURCHASE
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public byte[] user_id;
        [ProtoMember(3)] public data_purchase data;
    }

    [ProtoContract]
    public class HC_PURCHASE
    {
        [ProtoMember(1)] public int result;
    }

    [ProtoContract]
    public class CH_UPDATE_BASE_ATTR
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public byte[] user_id;
        /// <summary>
        /// The full save has no hero_lv member; pve_step and pvp_gold are ints as they are there.
        /// </summary>
        [ProtoMember(3)] public int hero_lv;
        [ProtoMember(4)] public int pve_step;
        [ProtoMember(5)] public int pvp_gold;
    }

    [ProtoContract]
    public class HC_UPDATE_BASE_ATTR
    {
        [ProtoMember(1)] public int result;
    }

    [ProtoContract]
    public class CH_UPDATE_DATA_ATTR
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public byte[] user_id;
        /// <summary>
        /// Tags 3 to 6 hold the same four currencies that HC_DATA_RET keeps at tags 2 to 5, one
        /// place off, so the two layouts cannot be read as each other.
        /// </summary>
        [ProtoMember(3)] public int gold;
        [ProtoMember(4)] public int diamond;
        [ProtoMember(5)] public int achieve_gold;
        [ProtoMember(6)] public int pvp_gold;
        [ProtoMember(7)] public data_item item;
        [ProtoMember(8)] public data_role role;
        [ProtoMember(9)] public data_weapon weapon;
    }

    [ProtoContract]
    public class CH_DATA_ACCOUNT
    {
        /// <summary>
        /// Unlike CH_DATA_ACHIEVE and CH_DATA_GROWTH, this carries no data payload after id and
        /// user_id.
        /// </summary>
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public byte[] user_id;
    }

    [ProtoContract]
    public class CH_DATA_ACHIEVE
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public byte[] user_id;
        [ProtoMember(3)] public data_achieve data;
    }

    [ProtoContract]
    public class CH_DATA_GROWTH
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public byte[] user_id;
        [ProtoMember(3)] public data_growth data;
    }

    [ProtoContract]
    public class HC_DATA_RET
    {
        [ProtoMember(1)] public int result;
        /// <summary>
        /// Int fields left at zero are not written by protobuf-net, so a zero and an absent
        /// currency read back the same.
        /// </summary>
        [ProtoMember(2)] public int gold;
        [ProtoMember(3)] public int diamond;
        [ProtoMember(4)] public int achieve_gold;
        [ProtoMember(5)] public int pvp_gold;
    }
}
