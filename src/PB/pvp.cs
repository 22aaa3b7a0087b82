/*
 * Protobuf-net contracts for ranked player-versus-player: updating a player's entry, fetching
 * opponents and rank lists, combat records, and ending and settling a fight. item_pvp describes
 * one player with one role and one weapon; item_combat records one fight with fields for both
 * players. Ids and names travel as byte[].
 */
namespace PB
{
    using ProtoBuf;
    using System.Collections.Generic;

    [ProtoContract]
    public class item_pvp
    {
        [ProtoMember(1)] public byte[] user_id;
        [ProtoMember(2)] public byte[] name;
        [ProtoMember(3)] public byte[] nationality;
        [ProtoMember(4)] public int level;
        [ProtoMember(5)] public int rank;
        /// <summary>
        /// A single item_role and item_weapon, not the data_role and data_weapon lists of the save,
        /// so one of each goes with an entry.
        /// </summary>
        [ProtoMember(6)] public item_role role;
        [ProtoMember(7)] public item_weapon weapon;
    }

    [ProtoContract]
    public class item_combat
    {
        [ProtoMember(1)] public byte[] user_id;
        [ProtoMember(2)] public byte[] user_name;
        [ProtoMember(3)] public byte[] enemy_user_id;
        [ProtoMember(4)] public byte[] enemy_name;
        [ProtoMember(5)] public byte[] enemy_role_id;
        [ProtoMember(6)] public byte[] enemy_weapon_id;
        [ProtoMember(7)] public byte[] self_role_id;
        [ProtoMember(8)] public byte[] self_weapon_id;
        [ProtoMember(9)] public bool is_win;
    }

    [ProtoContract]
    public class CH_UPDATE_PVP_DATA
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public byte[] user_id;
        [ProtoMember(3)] public item_pvp data;
    }

    [ProtoContract]
    public class HC_UPDATE_PVP_DATA
    {
        [ProtoMember(1)] public int result;
        [ProtoMember(2)] public int rank;
    }

    [ProtoContract]
    public class CH_GET_PVP_DATA
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public byte[] user_id;
    }

    [ProtoContract]
    public class HC_GET_PVP_DATA
    {
        [ProtoMember(1)] public int result;
        [ProtoMember(2)] public List<item_pvp> enemy = new List<item_pvp>();
    }

    [ProtoContract]
    public class CH_GET_PVP_RANK
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public byte[] user_id;
        /// <summary>
        /// Same flag as CH_GET_RES_RANK in res_pvp.cs, but here it sits at tag 3 after a byte[]
        /// user_id.
        /// </summary>
        [ProtoMember(3)] public bool is_top;
    }

    [ProtoContract]
    public class HC_GET_PVP_RANK
    {
        [ProtoMember(1)] public int result;
        [ProtoMember(2)] public List<item_pvp> rank_list = new List<item_pvp>();
    }

    [ProtoContract]
    public class CH_GET_COMBAT
    {
        /// <summary>
        /// Breaks the id-then-user_id layout of the other requests: user_id sits at tag 1.
        /// </summary>
        [ProtoMember(1)] public byte[] user_id;
    }

    [ProtoContract]
    public class HC_GET_COMBAT
    {
        [ProtoMember(1)] public int result;
        [ProtoMember(2)] public List<item_combat> combat_list = new List<item_combat>();
    }

    [ProtoContract]
    public class CH_PVP_END
    {
        /// <summary>
        /// Names the players only through the nested item_combat, with no id or user_id of its own.
        /// </summary>
        [ProtoMember(1)] public item_combat combat;
    }

    [ProtoContract]
    public class HC_PVP_END
    {
        [ProtoMember(1)] public int result;
    }

    [ProtoContract]
    public class CH_PVP_SETTLEMENT
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public byte[] user_id;
    }

    [ProtoContract]
    public class HC_PVP_SETTLEMENT
    {
        /// <summary>
        /// Same layout as HC_UPDATE_PVP_DATA: int result at 1 and int rank at 2.
        /// </summary>
        [ProtoMember(1)] public int result;
        [ProtoMember(2)] public int rank;
    }
}
