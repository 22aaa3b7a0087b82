/*
 * Protobuf-serializable result codes where 0 is success and every other code is negative, with
 * each ProtoEnum Name and Value repeating the C# member name and constant. Failures fall into
 * bands by magnitude: -1 and -2, -9000, -10000 to -10008, -20000 to -20008, and -30000 to -30002.
 */
namespace PB
{
    using ProtoBuf;

    [ProtoContract(Name="e_return_code")]
    public enum e_return_code
    {
        [ProtoEnum(Name="ret_success", Value=0)]
        ret_success = 0,
        /// <summary>
        /// -1 and -2 are the only codes between success and -9000.
        /// </summary>
        [ProtoEnum(Name="ret_system", Value=-1)]
        ret_system = -1,
        [ProtoEnum(Name="ret_version_error", Value=-2)]
        ret_version_error = -2,
        [ProtoEnum(Name="ret_account_error", Value=-9000)]
        ret_account_error = -9000,
        /// <summary>
        /// The -10000 band runs without gaps down to -10008; the ret_host_ codes from -10005
        /// continue this band rather than opening a new one.
        /// </summary>
        [ProtoEnum(Name="ret_offline_limited", Value=-10000)]
        ret_offline_limited = -10000,
        [ProtoEnum(Name="ret_offline_wait_overtime", Value=-10001)]
        ret_offline_wait_overtime = -10001,
        [ProtoEnum(Name="ret_offline_protocol_error", Value=-10002)]
        ret_offline_protocol_error = -10002,
        [ProtoEnum(Name="ret_offline_join_game_failed", Value=-10003)]
        ret_offline_join_game_failed = -10003,
        [ProtoEnum(Name="ret_offline_new_socket", Value=-10004)]
        ret_offline_new_socket = -10004,
        [ProtoEnum(Name="ret_host_hero_buffer_error", Value=-10005)]
        ret_host_hero_buffer_error = -10005,
        [ProtoEnum(Name="ret_host_hero_not_exist", Value=-10006)]
        ret_host_hero_not_exist = -10006,
        [ProtoEnum(Name="ret_host_pvp_settlement", Value=-10007)]
        ret_host_pvp_settlement = -10007,
        [ProtoEnum(Name="ret_host_illegal_player", Value=-10008)]
        ret_host_illegal_player = -10008,
        /// <summary>
        /// The ret_db_ codes fill -20000 to -20008 without gaps, so a new code in this band would
        /// take -20009.
        /// </summary>
        [ProtoEnum(Name="ret_db_disconnect", Value=-20000)]
        ret_db_disconnect = -20000,
        [ProtoEnum(Name="ret_db_nodata", Value=-20001)]
        ret_db_nodata = -20001,
        [ProtoEnum(Name="ret_db_insert_fail", Value=-20002)]
        ret_db_insert_fail = -20002,
        [ProtoEnum(Name="ret_db_update_fail", Value=-20003)]
        ret_db_update_fail = -20003,
        [ProtoEnum(Name="ret_db_select_fail", Value=-20004)]
        ret_db_select_fail = -20004,
        [ProtoEnum(Name="ret_db_delete_fail", Value=-20005)]
        ret_db_delete_fail = -20005,
        [ProtoEnum(Name="ret_db_gen_sql_fail", Value=-20006)]
        ret_db_gen_sql_fail = -20006,
        [ProtoEnum(Name="ret_db_count_fail", Value=-20007)]
        ret_db_count_fail = -20007,
        [ProtoEnum(Name="ret_db_execute_sql_fail", Value=-20008)]
        ret_db_execute_sql_fail = -20008,
        /// <summary>
        /// The ret_online_ codes form the most negative band, down to -30002.
        /// </summary>
        [ProtoEnum(Name="ret_online_disconnect", Value=-30000)]
        ret_online_disconnect = -30000,
        [ProtoEnum(Name="ret_online_user_has_exist", Value=-30001)]
        ret_online_user_has_exist = -30001,
        [ProtoEnum(Name="ret_online_no_right_server", Value=-30002)]
        ret_online_no_right_server = -30002
    }
}
