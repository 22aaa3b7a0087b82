/*
 * Protobuf-net contracts for a second player-versus-player mode: sending a defence role list,
 * starting a fight or a revenge, ending it, and reading combat records and rank lists. Unlike
 * pvp.cs, every id and name here is a string. res_item_role describes one role with its weapon
 * levels split into four ints; res_item_combat stores a finished fight with mirrored self_ and
 * enemy_ fields.
 */
namespace PB
{
    using ProtoBuf;
    using System.Collections.Generic;

    [ProtoContract]
    public class res_item_role
    {
        [ProtoMember(1)] public string role_id;
        /// <summary>
        /// role_lv and skill_lv are strings, while the four weapon levels below are ints.
        /// </summary>
        [ProtoMember(2)] public string role_lv;
        [ProtoMember(3)] public string skill_lv;
        [ProtoMember(4)] public string weapon_id;
        [ProtoMember(5)] public int weapon_lv_attack;
        [ProtoMember(6)] public int weapon_lv_maxmagazine;
        [ProtoMember(7)] public int weapon_lv_shootdist;
        [ProtoMember(8)] public int weapon_lv_buff;
        [ProtoMember(9)] public string equipment;
    }

    [ProtoContract]
    public class res_item_combat_role
    {
        [ProtoMember(1)] public string role_id;
        /// <summary>
        /// A false is_die is not written on the wire, so such an entry encodes as role_id alone.
        /// </summary>
        [ProtoMember(2)] public bool is_die;
    }

    [ProtoContract]
    public class res_item_combat
    {
        [ProtoMember(1)] public string user_id;
        [ProtoMember(2)] public string self_name;
        /// <summary>
        /// jifen, jifen_change and duanwei exist for both sides, while self_gold has no enemy
        /// counterpart.
        /// </summary>
        [ProtoMember(3)] public int self_jifen;
        [ProtoMember(4)] public int self_jifen_change;
        [ProtoMember(5)] public int self_duanwei;
        [ProtoMember(6)] public int self_gold;
        [ProtoMember(7)] public List<res_item_combat_role> self_role = new List<res_item_combat_role>();
        [ProtoMember(8)] public string enemy_user_id;
        [ProtoMember(9)] public string enemy_name;
        [ProtoMember(10)] public int enemy_jifen;
        [ProtoMember(11)] public int enemy_jifen_change;
        [ProtoMember(12)] public int enemy_duanwei;
        [ProtoMember(13)] public List<res_item_combat_role> enemy_role = new List<res_item_combat_role>();
        [ProtoMember(14)] public bool is_active_attack;
        [ProtoMember(15)] public bool is_win;
    }

    [ProtoContract]
    public class item_res_pvp
    {
        [ProtoMember(1)] public string name;
        [ProtoMember(2)] public string nationality;
        [ProtoMember(3)] public int level;
        [ProtoMember(4)] public int rank;
        [ProtoMember(5)] public int jifen;
    }

    [ProtoContract]
    public class HC_JOIN_RES
    {
        [ProtoMember(1)] public int result;
        [ProtoMember(2)] public int jifen;
        [ProtoMember(3)] public int num_win;
        [ProtoMember(4)] public int num_lost;
        [ProtoMember(5)] public int rank;
    }

    [ProtoContract]
    public class CH_UPDATE_RES_DEFEND
    {
        /// <summary>
        /// The whole list goes in one message; an empty list writes no entries.
        /// </summary>
        [ProtoMember(1)] public List<res_item_role> roles = new List<res_item_role>();
    }

    [ProtoContract]
    public class HC_UPDATE_RES_DEFEND
    {
        [ProtoMember(1)] public int result;
    }

    /// <summary>
    /// Matches HC_REVENGE tag for tag and type for type, so the same bytes decode as either.
    /// </summary>
    [ProtoContract]
    public class HC_START_RESCOMBAT
    {
        [ProtoMember(1)] public int result;
        [ProtoMember(2)] public string user_id;
        [ProtoMember(3)] public int jifen;
        [ProtoMember(4)] public int num_win;
        [ProtoMember(5)] public int num_lost;
        [ProtoMember(6)] public int rank;
        [ProtoMember(7)] public List<res_item_role> role_defend = new List<res_item_role>();
    }

    [ProtoContract]
    public class CH_REVENGE
    {
        [ProtoMember(1)] public string user_id;
    }

    [ProtoContract]
    public class HC_REVENGE
    {
        [ProtoMember(1)] public int result;
        [ProtoMember(2)] public string user_id;
        [ProtoMember(3)] public int jifen;
        [ProtoMember(4)] public int num_win;
        [ProtoMember(5)] public int num_lost;
        [ProtoMember(6)] public int rank;
        [ProtoMember(7)] public List<res_item_role> role_defend = new List<res_item_role>();
    }

    [ProtoContract]
    public class CH_END_RESCOMBAT
    {
        /// <summary>
        /// Repeats many res_item_combat fields under its own tag numbers (is_win is 1 here, 15
        /// there), so the two are not interchangeable on the wire.
        /// </summary>
        [ProtoMember(1)] public bool is_win;
        [ProtoMember(2)] public bool is_active_attack;
        [ProtoMember(3)] public string enemy_user_id;
        [ProtoMember(4)] public string enemy_name;
        [ProtoMember(5)] public int enemy_duanwei;
        [ProtoMember(6)] public int enemy_jifen;
        [ProtoMember(7)] public int self_gold;
        [ProtoMember(8)] public List<res_item_combat_role> self_role = new List<res_item_combat_role>();
        [ProtoMember(9)] public List<res_item_combat_role> enemy_role = new List<res_item_combat_role>();
    }

    [ProtoContract]
    public class HC_END_RESCOMBAT
    {
        [ProtoMember(1)] public int result;
        [ProtoMember(2)] public int jifen;
        [ProtoMember(3)] public int num_win;
        /// <summary>
        /// HC_JOIN_RES shares tags 1 to 3 and 5 with this type, but tag 4 is num_lost there and
        /// pvp_gold here, so reading one as the other moves num_lost into pvp_gold.
        /// </summary>
        [ProtoMember(4)] public int pvp_gold;
        [ProtoMember(5)] public int rank;
    }

    [ProtoContract]
    public class HC_GET_RESCOMBAT_RECORD
    {
        [ProtoMember(1)] public int result;
        [ProtoMember(2)] public List<res_item_combat> combat = new List<res_item_combat>();
    }

    [ProtoContract]
    public class CH_GET_RES_RANK
    {
        /// <summary>
        /// A string user_id with is_top at tag 2, where CH_GET_PVP_RANK uses a byte[] user_id and
        /// tag 3.
        /// </summary>
        [ProtoMember(1)] public string user_id;
        [ProtoMember(2)] public bool is_top;
    }

    [ProtoContract]
    public class HC_GET_RES_RANK
    {
        [ProtoMember(1)] public int result;
        /// <summary>
        /// Each entry carries a jifen that item_pvp in pvp.cs lacks.
        /// </summary>
        [ProtoMember(2)] public List<item_res_pvp> rank = new List<item_res_pvp>();
    }
}
