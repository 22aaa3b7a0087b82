/*
 * Protobuf-serializable command numbers, each declared with a ProtoEnum Name and Value that repeat
 * the C# member name and constant. Most commands come in pairs whose two-letter prefixes are the
 * same letters reversed, such as CH and HC or SO and OS, with the second code one number above the
 * first. Values 1 to 50 hold one continuous run, 51 to 100 are unused, and 101 to 156 hold only CH
 * and HC pairs. Literals switch between hex and decimal, but neither run has a gap.
 */
namespace PB
{
    using ProtoBuf;

    [ProtoContract(Name="MSG_CMD")]
    public enum MSG_CMD
    {
        /// <summary>
        /// 1 and 2 carry no prefix and have no partner code.
        /// </summary>
        [ProtoEnum(Name="CMD_PING", Value=1)]
        CMD_PING = 1,
        [ProtoEnum(Name="CMD_KEEPALIVE", Value=2)]
        CMD_KEEPALIVE = 2,
        /// <summary>
        /// 3 to 7 form the first five-code block: a login pair, a CLIENT_REQ_CLOSE pair, then a
        /// SERVER_REQ_CLOSE that exists only under the second prefix. The CL/LC (8-12), SO/OS
        /// (13-17), SD/DS (18-22) and SM/MS (46-50) blocks repeat this shape, so another block of
        /// this kind takes five consecutive values.
        /// </summary>
        [ProtoEnum(Name="CMD_CH_PLAYER_LOGIN", Value=3)]
        CMD_CH_PLAYER_LOGIN = 3,
        [ProtoEnum(Name="CMD_HC_PLAYER_LOGIN", Value=4)]
        CMD_HC_PLAYER_LOGIN = 4,
        [ProtoEnum(Name="CMD_CH_CLIENT_REQ_CLOSE", Value=5)]
        CMD_CH_CLIENT_REQ_CLOSE = 5,
        [ProtoEnum(Name="CMD_HC_CLIENT_REQ_CLOSE", Value=6)]
        CMD_HC_CLIENT_REQ_CLOSE = 6,
        [ProtoEnum(Name="CMD_HC_SERVER_REQ_CLOSE", Value=7)]
        CMD_HC_SERVER_REQ_CLOSE = 7,
        /// <summary>
        /// 8 to 12 repeat the five-code shape with CL and LC, but here the first code of each pair
        /// is even, so parity says nothing about which side of a pair a code is on in this run.
        /// </summary>
        [ProtoEnum(Name="CMD_CL_PLAYER_LOGIN", Value=8)]
        CMD_CL_PLAYER_LOGIN = 8,
        [ProtoEnum(Name="CMD_LC_PLAYER_LOGIN", Value=9)]
        CMD_LC_PLAYER_LOGIN = 9,
        [ProtoEnum(Name="CMD_CL_CLIENT_REQ_CLOSE", Value=10)]
        CMD_CL_CLIENT_REQ_CLOSE = 10,
        [ProtoEnum(Name="CMD_LC_CLIENT_REQ_CLOSE", Value=11)]
        CMD_LC_CLIENT_REQ_CLOSE = 11,
        [ProtoEnum(Name="CMD_LC_SERVER_REQ_CLOSE", Value=12)]
        CMD_LC_SERVER_REQ_CLOSE = 12,
        /// <summary>
        /// 13 to 17 use SERVICE_LOGIN in place of PLAYER_LOGIN but keep the same five-code layout.
        /// </summary>
        [ProtoEnum(Name="CMD_SO_SERVICE_LOGIN", Value=13)]
        CMD_SO_SERVICE_LOGIN = 13,
        [ProtoEnum(Name="CMD_OS_SERVICE_LOGIN", Value=14)]
        CMD_OS_SERVICE_LOGIN = 14,
        [ProtoEnum(Name="CMD_SO_CLIENT_REQ_CLOSE", Value=15)]
        CMD_SO_CLIENT_REQ_CLOSE = 15,
        [ProtoEnum(Name="CMD_OS_CLIENT_REQ_CLOSE", Value=0x10)]
        CMD_OS_CLIENT_REQ_CLOSE = 0x10,
        [ProtoEnum(Name="CMD_OS_SERVER_REQ_CLOSE", Value=0x11)]
        CMD_OS_SERVER_REQ_CLOSE = 0x11,
        /// <summary>
        /// 18 to 22 are the SD/DS block; 20 is written in decimal among hex neighbours and still
        /// sits in sequence.
        /// </summary>
        [ProtoEnum(Name="CMD_SD_SERVICE_LOGIN", Value=0x12)]
        CMD_SD_SERVICE_LOGIN = 0x12,
        [ProtoEnum(Name="CMD_DS_SERVICE_LOGIN", Value=0x13)]
        CMD_DS_SERVICE_LOGIN = 0x13,
        [ProtoEnum(Name="CMD_SD_CLIENT_REQ_CLOSE", Value=20)]
        CMD_SD_CLIENT_REQ_CLOSE = 20,
        [ProtoEnum(Name="CMD_DS_CLIENT_REQ_CLOSE", Value=0x15)]
        CMD_DS_CLIENT_REQ_CLOSE = 0x15,
        [ProtoEnum(Name="CMD_DS_SERVER_REQ_CLOSE", Value=0x16)]
        CMD_DS_SERVER_REQ_CLOSE = 0x16,
        /// <summary>
        /// 23 to 26 are two LD/DL pairs, register then login. ACCOUNT_LOGIN appears again under
        /// LO/OL (27, 28) and OH/HO (29, 30) with separate values, so the suffix alone does not
        /// identify a command.
        /// </summary>
        [ProtoEnum(Name="CMD_LD_ACCOUNT_REGISTER", Value=0x17)]
        CMD_LD_ACCOUNT_REGISTER = 0x17,
        [ProtoEnum(Name="CMD_DL_ACCOUNT_REGISTER", Value=0x18)]
        CMD_DL_ACCOUNT_REGISTER = 0x18,
        [ProtoEnum(Name="CMD_LD_ACCOUNT_LOGIN", Value=0x19)]
        CMD_LD_ACCOUNT_LOGIN = 0x19,
        [ProtoEnum(Name="CMD_DL_ACCOUNT_LOGIN", Value=0x1a)]
        CMD_DL_ACCOUNT_LOGIN = 0x1a,
        [ProtoEnum(Name="CMD_LO_ACCOUNT_LOGIN", Value=0x1b)]
        CMD_LO_ACCOUNT_LOGIN = 0x1b,
        [ProtoEnum(Name="CMD_OL_ACCOUNT_LOGIN", Value=0x1c)]
        CMD_OL_ACCOUNT_LOGIN = 0x1c,
        [ProtoEnum(Name="CMD_OH_ACCOUNT_LOGIN", Value=0x1d)]
        CMD_OH_ACCOUNT_LOGIN = 0x1d,
        [ProtoEnum(Name="CMD_HO_ACCOUNT_LOGIN", Value=30)]
        CMD_HO_ACCOUNT_LOGIN = 30,
        /// <summary>
        /// 31 has no OH partner and sits directly after 30; the logout pair picks the OH/HO order
        /// back up at 32 and 33.
        /// </summary>
        [ProtoEnum(Name="CMD_HO_ACCOUNT_LOGIN_TRUE", Value=0x1f)]
        CMD_HO_ACCOUNT_LOGIN_TRUE = 0x1f,
        [ProtoEnum(Name="CMD_OH_ACCOUNT_LOGOUT", Value=0x20)]
        CMD_OH_ACCOUNT_LOGOUT = 0x20,
        [ProtoEnum(Name="CMD_HO_ACCOUNT_LOGOUT", Value=0x21)]
        CMD_HO_ACCOUNT_LOGOUT = 0x21,
        /// <summary>
        /// 34 to 43 are five database operations, each followed by its _RET code; within this run
        /// an operation's _RET value is always its own value plus one, for example DB_INSERT 0x26
        /// (38) and DB_INSERT_RET 0x27 (39).
        /// </summary>
        [ProtoEnum(Name="CMD_DB_SELECT", Value=0x22)]
        CMD_DB_SELECT = 0x22,
        [ProtoEnum(Name="CMD_DB_SELECT_RET", Value=0x23)]
        CMD_DB_SELECT_RET = 0x23,
        [ProtoEnum(Name="CMD_DB_UPDATE", Value=0x24)]
        CMD_DB_UPDATE = 0x24,
        [ProtoEnum(Name="CMD_DB_UPDATE_RET", Value=0x25)]
        CMD_DB_UPDATE_RET = 0x25,
        [ProtoEnum(Name="CMD_DB_INSERT", Value=0x26)]
        CMD_DB_INSERT = 0x26,
        [ProtoEnum(Name="CMD_DB_INSERT_RET", Value=0x27)]
        CMD_DB_INSERT_RET = 0x27,
        [ProtoEnum(Name="CMD_DB_DELETE", Value=40)]
        CMD_DB_DELETE = 40,
        [ProtoEnum(Name="CMD_DB_DELETE_RET", Value=0x29)]
        CMD_DB_DELETE_RET = 0x29,
        [ProtoEnum(Name="CMD_DB_SELECT_LIST", Value=0x2a)]
        CMD_DB_SELECT_LIST = 0x2a,
        [ProtoEnum(Name="CMD_DB_SELECT_LIST_RET", Value=0x2b)]
        CMD_DB_SELECT_LIST_RET = 0x2b,
        /// <summary>
        /// 44 and 45 share the PVP_SETTLEMENT suffix with 129 and 130, but they are distinct values
        /// under another prefix pair.
        /// </summary>
        [ProtoEnum(Name="CMD_HD_PVP_SETTLEMENT", Value=0x2c)]
        CMD_HD_PVP_SETTLEMENT = 0x2c,
        [ProtoEnum(Name="CMD_DH_PVP_SETTLEMENT", Value=0x2d)]
        CMD_DH_PVP_SETTLEMENT = 0x2d,
        /// <summary>
        /// 46 to 50 are the last five-code block and end the low run; no value from 51 to 100 is
        /// defined.
        /// </summary>
        [ProtoEnum(Name="CMD_SM_SERVICE_LOGIN", Value=0x2e)]
        CMD_SM_SERVICE_LOGIN = 0x2e,
        [ProtoEnum(Name="CMD_MS_SERVICE_LOGIN", Value=0x2f)]
        CMD_MS_SERVICE_LOGIN = 0x2f,
        [ProtoEnum(Name="CMD_SM_CLIENT_REQ_CLOSE", Value=0x30)]
        CMD_SM_CLIENT_REQ_CLOSE = 0x30,
        [ProtoEnum(Name="CMD_MS_CLIENT_REQ_CLOSE", Value=0x31)]
        CMD_MS_CLIENT_REQ_CLOSE = 0x31,
        [ProtoEnum(Name="CMD_MS_SERVER_REQ_CLOSE", Value=50)]
        CMD_MS_SERVER_REQ_CLOSE = 50,
        /// <summary>
        /// From 101 (0x65) to 156 (0x9c), each CH code sits at an odd value and its HC partner at
        /// the next even value, 28 pairs in all; for example, CH_GET_MAIL is 0x8b (139) and
        /// HC_GET_MAIL is 140.
        /// </summary>
        [ProtoEnum(Name="CMD_CH_GET_PLAYER_DATA", Value=0x65)]
        CMD_CH_GET_PLAYER_DATA = 0x65,
        [ProtoEnum(Name="CMD_HC_GET_PLAYER_DATA", Value=0x66)]
        CMD_HC_GET_PLAYER_DATA = 0x66,
        [ProtoEnum(Name="CMD_CH_UPDATE_BASE_ATTR", Value=0x67)]
        CMD_CH_UPDATE_BASE_ATTR = 0x67,
        [ProtoEnum(Name="CMD_HC_UPDATE_BASE_ATTR", Value=0x68)]
        CMD_HC_UPDATE_BASE_ATTR = 0x68,
        [ProtoEnum(Name="CMD_CH_PURCHASE", Value=0x69)]
        CMD_CH_PURCHASE = 0x69,
        [ProtoEnum(Name="CMD_HC_PURCHASE", Value=0x6a)]
        CMD_HC_PURCHASE = 0x6a,
        [ProtoEnum(Name="CMD_CH_DATA_ACCOUNT", Value=0x6b)]
        CMD_CH_DATA_ACCOUNT = 0x6b,
        [ProtoEnum(Name="CMD_HC_DATA_ACCOUNT", Value=0x6c)]
        CMD_HC_DATA_ACCOUNT = 0x6c,
        [ProtoEnum(Name="CMD_CH_DATA_ACHIEVE", Value=0x6d)]
        CMD_CH_DATA_ACHIEVE = 0x6d,
        [ProtoEnum(Name="CMD_HC_DATA_ACHIEVE", Value=110)]
        CMD_HC_DATA_ACHIEVE = 110,
        [ProtoEnum(Name="CMD_CH_DATA_GROWTH", Value=0x6f)]
        CMD_CH_DATA_GROWTH = 0x6f,
        [ProtoEnum(Name="CMD_HC_DATA_GROWTH", Value=0x70)]
        CMD_HC_DATA_GROWTH = 0x70,
        [ProtoEnum(Name="CMD_CH_UPDATE_DATA_ATTR", Value=0x71)]
        CMD_CH_UPDATE_DATA_ATTR = 0x71,
        [ProtoEnum(Name="CMD_HC_UPDATE_DATA_ATTR", Value=0x72)]
        CMD_HC_UPDATE_DATA_ATTR = 0x72,
        [ProtoEnum(Name="CMD_CH_GET_PVP_DATA", Value=0x73)]
        CMD_CH_GET_PVP_DATA = 0x73,
        [ProtoEnum(Name="CMD_HC_GET_PVP_DATA", Value=0x74)]
        CMD_HC_GET_PVP_DATA = 0x74,
        [ProtoEnum(Name="CMD_CH_UPDATE_PVP_DATA", Value=0x75)]
        CMD_CH_UPDATE_PVP_DATA = 0x75,
        [ProtoEnum(Name="CMD_HC_UPDATE_PVP_DATA", Value=0x76)]
        CMD_HC_UPDATE_PVP_DATA = 0x76,
        [ProtoEnum(Name="CMD_CH_GET_PVP_RANK", Value=0x77)]
        CMD_CH_GET_PVP_RANK = 0x77,
        [ProtoEnum(Name="CMD_HC_GET_PVP_RANK", Value=120)]
        CMD_HC_GET_PVP_RANK = 120,
        [ProtoEnum(Name="CMD_CH_GET_COMBAT", Value=0x79)]
        CMD_CH_GET_COMBAT = 0x79,
        [ProtoEnum(Name="CMD_HC_GET_COMBAT", Value=0x7a)]
        CMD_HC_GET_COMBAT = 0x7a,
        [ProtoEnum(Name="CMD_CH_PVP_END", Value=0x7b)]
        CMD_CH_PVP_END = 0x7b,
        [ProtoEnum(Name="CMD_HC_PVP_END", Value=0x7c)]
        CMD_HC_PVP_END = 0x7c,
        [ProtoEnum(Name="CMD_CH_SET_PLAYER_DATA", Value=0x7d)]
        CMD_CH_SET_PLAYER_DATA = 0x7d,
        [ProtoEnum(Name="CMD_HC_SET_PLAYER_DATA", Value=0x7e)]
        CMD_HC_SET_PLAYER_DATA = 0x7e,
        [ProtoEnum(Name="CMD_CH_GET_PLAYER_DB", Value=0x7f)]
        CMD_CH_GET_PLAYER_DB = 0x7f,
        [ProtoEnum(Name="CMD_HC_GET_PLAYER_DB", Value=0x80)]
        CMD_HC_GET_PLAYER_DB = 0x80,
        /// <summary>
        /// 129 and 130 reuse the PVP_SETTLEMENT suffix of 44 and 45 under CH/HC.
        /// </summary>
        [ProtoEnum(Name="CMD_CH_PVP_SETTLEMENT", Value=0x81)]
        CMD_CH_PVP_SETTLEMENT = 0x81,
        [ProtoEnum(Name="CMD_HC_PVP_SETTLEMENT", Value=130)]
        CMD_HC_PVP_SETTLEMENT = 130,
        [ProtoEnum(Name="CMD_CH_AUTHEN", Value=0x83)]
        CMD_CH_AUTHEN = 0x83,
        [ProtoEnum(Name="CMD_HC_AUTHEN", Value=0x84)]
        CMD_HC_AUTHEN = 0x84,
        [ProtoEnum(Name="CMD_CH_PAY_GIFT", Value=0x85)]
        CMD_CH_PAY_GIFT = 0x85,
        [ProtoEnum(Name="CMD_HC_PAY_GIFT", Value=0x86)]
        CMD_HC_PAY_GIFT = 0x86,
        [ProtoEnum(Name="CMD_CH_TIME_LIMIT_PURCHASE", Value=0x87)]
        CMD_CH_TIME_LIMIT_PURCHASE = 0x87,
        [ProtoEnum(Name="CMD_HC_TIME_LIMIT_PURCHASE", Value=0x88)]
        CMD_HC_TIME_LIMIT_PURCHASE = 0x88,
        [ProtoEnum(Name="CMD_CH_SEND_MAIL", Value=0x89)]
        CMD_CH_SEND_MAIL = 0x89,
        [ProtoEnum(Name="CMD_HC_SEND_MAIL", Value=0x8a)]
        CMD_HC_SEND_MAIL = 0x8a,
        [ProtoEnum(Name="CMD_CH_GET_MAIL", Value=0x8b)]
        CMD_CH_GET_MAIL = 0x8b,
        [ProtoEnum(Name="CMD_HC_GET_MAIL", Value=140)]
        CMD_HC_GET_MAIL = 140,
        [ProtoEnum(Name="CMD_CH_READ_MAIL", Value=0x8d)]
        CMD_CH_READ_MAIL = 0x8d,
        [ProtoEnum(Name="CMD_HC_READ_MAIL", Value=0x8e)]
        CMD_HC_READ_MAIL = 0x8e,
        [ProtoEnum(Name="CMD_CH_JOIN_RES", Value=0x8f)]
        CMD_CH_JOIN_RES = 0x8f,
        [ProtoEnum(Name="CMD_HC_JOIN_RES", Value=0x90)]
        CMD_HC_JOIN_RES = 0x90,
        [ProtoEnum(Name="CMD_CH_UPDATE_RES_DEFEND", Value=0x91)]
        CMD_CH_UPDATE_RES_DEFEND = 0x91,
        [ProtoEnum(Name="CMD_HC_UPDATE_RES_DEFEND", Value=0x92)]
        CMD_HC_UPDATE_RES_DEFEND = 0x92,
        [ProtoEnum(Name="CMD_CH_START_RESCOMBAT", Value=0x93)]
        CMD_CH_START_RESCOMBAT = 0x93,
        [ProtoEnum(Name="CMD_HC_START_RESCOMBAT", Value=0x94)]
        CMD_HC_START_RESCOMBAT = 0x94,
        [ProtoEnum(Name="CMD_CH_END_RESCOMBAT", Value=0x95)]
        CMD_CH_END_RESCOMBAT = 0x95,
        [ProtoEnum(Name="CMD_HC_END_RESCOMBAT", Value=150)]
        CMD_HC_END_RESCOMBAT = 150,
        [ProtoEnum(Name="CMD_CH_GET_RESCOMBAT_RECORD", Value=0x97)]
        CMD_CH_GET_RESCOMBAT_RECORD = 0x97,
        [ProtoEnum(Name="CMD_HC_GET_RESCOMBAT_RECORD", Value=0x98)]
        CMD_HC_GET_RESCOMBAT_RECORD = 0x98,
        [ProtoEnum(Name="CMD_CH_REVENGE", Value=0x99)]
        CMD_CH_REVENGE = 0x99,
        [ProtoEnum(Name="CMD_HC_REVENGE", Value=0x9a)]
        CMD_HC_REVENGE = 0x9a,
        /// <summary>
        /// 155 and 156 are the highest values, so a further CH/HC pair following this pattern would
        /// take 157 and 158.
        /// </summary>
        [ProtoEnum(Name="CMD_CH_GET_RES_RANK", Value=0x9b)]
        CMD_CH_GET_RES_RANK = 0x9b,
        [ProtoEnum(Name="CMD_HC_GET_RES_RANK", Value=0x9c)]
        CMD_HC_GET_RES_RANK = 0x9c
    }
}
