/*
 * Declares integer codes as protobuf-net contracts: one message ID table and four small
 * enumerations for non-bag item kinds, a parsing constant, price kinds and rank kinds. Each
 * member's ProtoEnum attribute repeats its own name and C# value, so the name and number in a
 * generated schema match the code. The file holds no methods or state. Every value is written out
 * explicitly, so members can be reordered in source without changing any number. Changing a
 * number, however, changes what gets encoded.
 */
using ProtoBuf;

namespace VALLANIA
{
	/// <summary>
	/// Message identifiers fall into two numeric blocks by prefix. The CS_ and SC_ members take
	/// 1001 to 1050 plus 3034 and 3035, and the SS_ members take 2001 to 2039. Within a block a REQ
	/// member is often followed by a reply at the next number, for example CS_MSG_PING_REQ at 1001
	/// and SC_MSG_PING_RES at 1002. C# would accept two members with the same value, but they could
	/// not be told apart once encoded, so any new member needs an unused number.
	/// </summary>
	[ProtoContract(Name = @"MsgID")]
	public enum MsgID
		{
				
			[ProtoEnum(Name = @"CS_MSG_PING_REQ", Value = 1001)]
			CS_MSG_PING_REQ = 1001,
				
			[ProtoEnum(Name = @"SC_MSG_PING_RES", Value = 1002)]
			SC_MSG_PING_RES = 1002,
				
			[ProtoEnum(Name = @"CS_MSG_ACCOUNT_LOGIN_REQ", Value = 1003)]
			CS_MSG_ACCOUNT_LOGIN_REQ = 1003,
				
			[ProtoEnum(Name = @"SC_MSG_ACCOUNT_LOGIN_RSP", Value = 1004)]
			SC_MSG_ACCOUNT_LOGIN_RSP = 1004,
				
			/// <summary>
			/// CS_MSG_HEARTBEAT has no neighbouring reply member, and 1006 is not assigned to any
			/// member, so SC_MSG_SET_KEY follows at 1007.
			/// </summary>
			[ProtoEnum(Name = @"CS_MSG_HEARTBEAT", Value = 1005)]
			CS_MSG_HEARTBEAT = 1005,
				
			[ProtoEnum(Name = @"SC_MSG_SET_KEY", Value = 1007)]
			SC_MSG_SET_KEY = 1007,
				
			/// <summary>
			/// This request's reply, SC_MSG_RECONNECT_RSP, sits at 1040 rather than 1009, so the
			/// adjacent request/reply numbering is a pattern, not a rule.
			/// </summary>
			[ProtoEnum(Name = @"CS_MSG_RECONNECT_REQ", Value = 1008)]
			CS_MSG_RECONNECT_REQ = 1008,
				
			[ProtoEnum(Name = @"SC_MSG_REPLACE_DUP_ACC_NTF", Value = 1009)]
			SC_MSG_REPLACE_DUP_ACC_NTF = 1009,
				
			[ProtoEnum(Name = @"CS_MSG_LOG_REQ", Value = 1010)]
			CS_MSG_LOG_REQ = 1010,
				
			[ProtoEnum(Name = @"CS_MSG_DIR_LOGIN_REQ", Value = 1011)]
			CS_MSG_DIR_LOGIN_REQ = 1011,
				
			[ProtoEnum(Name = @"SC_MSG_DIR_LOGIN_RSP", Value = 1012)]
			SC_MSG_DIR_LOGIN_RSP = 1012,
				
			[ProtoEnum(Name = @"SC_MSG_LOGOUT_NOTIFY", Value = 1013)]
			SC_MSG_LOGOUT_NOTIFY = 1013,
				
			[ProtoEnum(Name = @"CS_MSG_ROLE_LOGIN_REQ", Value = 1014)]
			CS_MSG_ROLE_LOGIN_REQ = 1014,
				
			[ProtoEnum(Name = @"SC_MSG_ROLE_LOGIN_RSP", Value = 1015)]
			SC_MSG_ROLE_LOGIN_RSP = 1015,
				
			[ProtoEnum(Name = @"CS_MSG_LOGOUT_REQ", Value = 1016)]
			CS_MSG_LOGOUT_REQ = 1016,
				
			[ProtoEnum(Name = @"CS_MSG_SET_NICK_REQ", Value = 1017)]
			CS_MSG_SET_NICK_REQ = 1017,
				
			[ProtoEnum(Name = @"SC_MSG_SET_NICK_RSP", Value = 1018)]
			SC_MSG_SET_NICK_RSP = 1018,
				
			[ProtoEnum(Name = @"CS_MSG_EQUIP_ITEM_REQ", Value = 1019)]
			CS_MSG_EQUIP_ITEM_REQ = 1019,
				
			[ProtoEnum(Name = @"SC_MSG_EQUIP_ITEM_RSP", Value = 1020)]
			SC_MSG_EQUIP_ITEM_RSP = 1020,
				
			[ProtoEnum(Name = @"SC_MSG_BAG_UPDATE_ITEM_RSP", Value = 1021)]
			SC_MSG_BAG_UPDATE_ITEM_RSP = 1021,
				
			[ProtoEnum(Name = @"CS_MSG_MISSION_SETTLE_ACCOUNTS_REQ", Value = 1022)]
			CS_MSG_MISSION_SETTLE_ACCOUNTS_REQ = 1022,
				
			[ProtoEnum(Name = @"SC_MSG_MISSION_SETTLE_ACCOUNTS_RSP", Value = 1023)]
			SC_MSG_MISSION_SETTLE_ACCOUNTS_RSP = 1023,
				
			[ProtoEnum(Name = @"CS_MSG_ITEM_LVL_UP_REQ", Value = 1024)]
			CS_MSG_ITEM_LVL_UP_REQ = 1024,
				
			[ProtoEnum(Name = @"SC_MSG_ITEM_LVL_UP_RSP", Value = 1025)]
			SC_MSG_ITEM_LVL_UP_RSP = 1025,
				
			[ProtoEnum(Name = @"CS_MSG_ITEM_STAR_UP_REQ", Value = 1026)]
			CS_MSG_ITEM_STAR_UP_REQ = 1026,
				
			[ProtoEnum(Name = @"SC_MSG_ITEM_STAR_UP_RSP", Value = 1027)]
			SC_MSG_ITEM_STAR_UP_RSP = 1027,
				
			[ProtoEnum(Name = @"SC_MSG_LOTTERY_NOTIFY", Value = 1028)]
			SC_MSG_LOTTERY_NOTIFY = 1028,
				
			[ProtoEnum(Name = @"CS_MSG_GET_LOTTERY_INFO_REQ", Value = 1029)]
			CS_MSG_GET_LOTTERY_INFO_REQ = 1029,
				
			[ProtoEnum(Name = @"SC_MSG_GET_LOTTERY_INFO_RSP", Value = 1030)]
			SC_MSG_GET_LOTTERY_INFO_RSP = 1030,
				
			[ProtoEnum(Name = @"CS_MSG_ASSEMBLE_REQ", Value = 1031)]
			CS_MSG_ASSEMBLE_REQ = 1031,
				
			[ProtoEnum(Name = @"SC_MSG_ASSEMBLE_RSP", Value = 1032)]
			SC_MSG_ASSEMBLE_RSP = 1032,
				
			[ProtoEnum(Name = @"SC_MSG_BASE_UPDATE_NOTIFY", Value = 1033)]
			SC_MSG_BASE_UPDATE_NOTIFY = 1033,
				
			[ProtoEnum(Name = @"CS_MSG_START_MISSION_REQ", Value = 1034)]
			CS_MSG_START_MISSION_REQ = 1034,
				
			[ProtoEnum(Name = @"SC_MSG_START_MISSION_RSP", Value = 1035)]
			SC_MSG_START_MISSION_RSP = 1035,
				
			[ProtoEnum(Name = @"CS_MSG_GET_RANK_REQ", Value = 1036)]
			CS_MSG_GET_RANK_REQ = 1036,
				
			[ProtoEnum(Name = @"SC_MSG_GET_RANK_RSP", Value = 1037)]
			SC_MSG_GET_RANK_RSP = 1037,
				
			[ProtoEnum(Name = @"CS_MSG_SET_RANK_REQ", Value = 1038)]
			CS_MSG_SET_RANK_REQ = 1038,
				
			[ProtoEnum(Name = @"SC_MSG_SET_RANK_RSP", Value = 1039)]
			SC_MSG_SET_RANK_RSP = 1039,
				
			[ProtoEnum(Name = @"SC_MSG_RECONNECT_RSP", Value = 1040)]
			SC_MSG_RECONNECT_RSP = 1040,
				
			[ProtoEnum(Name = @"SC_MSG_MISSION_INFO_NOTIFY", Value = 1041)]
			SC_MSG_MISSION_INFO_NOTIFY = 1041,
				
			[ProtoEnum(Name = @"CS_MSG_GET_CHALLENGE_GROUP_REQ", Value = 1042)]
			CS_MSG_GET_CHALLENGE_GROUP_REQ = 1042,
				
			[ProtoEnum(Name = @"SC_MSG_GET_CHALLENGE_GROUP_RSP", Value = 1043)]
			SC_MSG_GET_CHALLENGE_GROUP_RSP = 1043,
				
			[ProtoEnum(Name = @"CS_MSG_GET_SALES_LIST_REQ", Value = 1044)]
			CS_MSG_GET_SALES_LIST_REQ = 1044,
				
			[ProtoEnum(Name = @"SC_MSG_GET_SALES_LIST_RSP", Value = 1045)]
			SC_MSG_GET_SALES_LIST_RSP = 1045,
				
			[ProtoEnum(Name = @"SC_MSG_SALES_LIST_UPDATE_NOTIFY", Value = 1046)]
			SC_MSG_SALES_LIST_UPDATE_NOTIFY = 1046,
				
			[ProtoEnum(Name = @"SC_MSG_REFRESH_SHOP_NOTIFY", Value = 1047)]
			SC_MSG_REFRESH_SHOP_NOTIFY = 1047,
				
			[ProtoEnum(Name = @"CS_MSG_BUY_REQ", Value = 1048)]
			CS_MSG_BUY_REQ = 1048,
				
			[ProtoEnum(Name = @"SC_MSG_BUY_RSP", Value = 1049)]
			SC_MSG_BUY_RSP = 1049,
				
			[ProtoEnum(Name = @"SC_MSG_SHARE_DATA_NOTIFY", Value = 1050)]
			SC_MSG_SHARE_DATA_NOTIFY = 1050,
				
			/// <summary>
			/// These two are declared between the 1050 and 2001 blocks but lie outside both ranges.
			/// Source position has no effect on the encoded number.
			/// </summary>
			[ProtoEnum(Name = @"CS_MSG_ADD_ITEMS_REQ", Value = 3034)]
			CS_MSG_ADD_ITEMS_REQ = 3034,
				
			[ProtoEnum(Name = @"SC_MSG_ADD_ITEMS_RSP", Value = 3035)]
			SC_MSG_ADD_ITEMS_RSP = 3035,
				
			/// <summary>
			/// The SS_ block runs without gaps from 2001 to 2039, ending at SS_MSG_RECONN_RSP.
			/// </summary>
			[ProtoEnum(Name = @"SS_MSG_ACCOUNT_LOGIN_REQ", Value = 2001)]
			SS_MSG_ACCOUNT_LOGIN_REQ = 2001,
				
			[ProtoEnum(Name = @"SS_MSG_ACCOUNT_LOGIN_RSP", Value = 2002)]
			SS_MSG_ACCOUNT_LOGIN_RSP = 2002,
				
			[ProtoEnum(Name = @"SS_MSG_PLAYER_LOGOUT", Value = 2003)]
			SS_MSG_PLAYER_LOGOUT = 2003,
				
			[ProtoEnum(Name = @"SS_MSG_ACCOUNT_BIND_REQ", Value = 2004)]
			SS_MSG_ACCOUNT_BIND_REQ = 2004,
				
			[ProtoEnum(Name = @"SS_MSG_ACCOUNT_BIND_RSP", Value = 2005)]
			SS_MSG_ACCOUNT_BIND_RSP = 2005,
				
			[ProtoEnum(Name = @"SS_MSG_SET_NICK_REQ", Value = 2006)]
			SS_MSG_SET_NICK_REQ = 2006,
				
			[ProtoEnum(Name = @"SS_MSG_SET_NICK_RSP", Value = 2007)]
			SS_MSG_SET_NICK_RSP = 2007,
				
			[ProtoEnum(Name = @"SS_MSG_ACC_UNIQUE_REQ", Value = 2008)]
			SS_MSG_ACC_UNIQUE_REQ = 2008,
				
			[ProtoEnum(Name = @"SS_MSG_ACC_UNIQUE_RSP", Value = 2009)]
			SS_MSG_ACC_UNIQUE_RSP = 2009,
				
			[ProtoEnum(Name = @"SS_MSG_GET_UIN_REQ", Value = 2010)]
			SS_MSG_GET_UIN_REQ = 2010,
				
			[ProtoEnum(Name = @"SS_MSG_GET_UIN_RSP", Value = 2011)]
			SS_MSG_GET_UIN_RSP = 2011,
				
			[ProtoEnum(Name = @"SS_MSG_RECONN_REQ", Value = 2012)]
			SS_MSG_RECONN_REQ = 2012,
				
			[ProtoEnum(Name = @"SS_MSG_ZONE_SVR_REBOOT", Value = 2013)]
			SS_MSG_ZONE_SVR_REBOOT = 2013,
				
			[ProtoEnum(Name = @"SS_MSG_ACCOUNT_QUERY_REQ", Value = 2014)]
			SS_MSG_ACCOUNT_QUERY_REQ = 2014,
				
			[ProtoEnum(Name = @"SS_MSG_ACCOUNT_QUERY_RSP", Value = 2015)]
			SS_MSG_ACCOUNT_QUERY_RSP = 2015,
				
			[ProtoEnum(Name = @"SS_MSG_ZONE_TO_DIR_REPORT_REQ", Value = 2016)]
			SS_MSG_ZONE_TO_DIR_REPORT_REQ = 2016,
				
			[ProtoEnum(Name = @"SS_MSG_ZONE_TO_DIR_HEART_BEAT", Value = 2017)]
			SS_MSG_ZONE_TO_DIR_HEART_BEAT = 2017,
				
			[ProtoEnum(Name = @"SS_MSG_ROLE_LOGIN_REQ", Value = 2018)]
			SS_MSG_ROLE_LOGIN_REQ = 2018,
				
			[ProtoEnum(Name = @"SS_MSG_ROLE_LOGIN_RSP", Value = 2019)]
			SS_MSG_ROLE_LOGIN_RSP = 2019,
				
			[ProtoEnum(Name = @"SS_MSG_CREATE_NEW_ROLE_REQ", Value = 2020)]
			SS_MSG_CREATE_NEW_ROLE_REQ = 2020,
				
			[ProtoEnum(Name = @"SS_MSG_CREATE_NEW_ROLE_RSP", Value = 2021)]
			SS_MSG_CREATE_NEW_ROLE_RSP = 2021,
				
			[ProtoEnum(Name = @"SS_MSG_GET_SHARE_DATA_REQ", Value = 2022)]
			SS_MSG_GET_SHARE_DATA_REQ = 2022,
				
			[ProtoEnum(Name = @"SS_MSG_GET_SHARE_DATA_RSP", Value = 2023)]
			SS_MSG_GET_SHARE_DATA_RSP = 2023,
				
			[ProtoEnum(Name = @"SS_MSG_SET_SHARE_DATA_REQ", Value = 2024)]
			SS_MSG_SET_SHARE_DATA_REQ = 2024,
				
			[ProtoEnum(Name = @"SS_MSG_SAVE_ROLE_REQ", Value = 2025)]
			SS_MSG_SAVE_ROLE_REQ = 2025,
				
			[ProtoEnum(Name = @"SS_MSG_ZONE_GET_ACCOUNT_REQ", Value = 2026)]
			SS_MSG_ZONE_GET_ACCOUNT_REQ = 2026,
				
			[ProtoEnum(Name = @"SS_MSG_ZONE_GET_ACCOUNT_RSP", Value = 2027)]
			SS_MSG_ZONE_GET_ACCOUNT_RSP = 2027,
				
			[ProtoEnum(Name = @"SS_MSG_KICK_OFF_DIR_CONN", Value = 2028)]
			SS_MSG_KICK_OFF_DIR_CONN = 2028,
				
			[ProtoEnum(Name = @"SS_MSG_KICK_OFF_ZONE_CONN", Value = 2029)]
			SS_MSG_KICK_OFF_ZONE_CONN = 2029,
				
			[ProtoEnum(Name = @"SS_MSG_GET_RANK_REQ", Value = 2030)]
			SS_MSG_GET_RANK_REQ = 2030,
				
			[ProtoEnum(Name = @"SS_MSG_GET_RANK_RSP", Value = 2031)]
			SS_MSG_GET_RANK_RSP = 2031,
				
			[ProtoEnum(Name = @"SS_MSG_SET_RANK_REQ", Value = 2032)]
			SS_MSG_SET_RANK_REQ = 2032,
				
			[ProtoEnum(Name = @"SS_MSG_SET_RANK_RSP", Value = 2033)]
			SS_MSG_SET_RANK_RSP = 2033,
				
			/// <summary>
			/// SS_PVP_MSG_HOLD_ONE_MATCH_RSP (2036) and SS_MSG_HOLD_ONE_MATCH_RSP (2037) are
			/// separate members with different numbers despite their similar names, so code must
			/// pick the exact member it means.
			/// </summary>
			[ProtoEnum(Name = @"SS_PVP_MSG_GAMEOVER_NOTIFY", Value = 2034)]
			SS_PVP_MSG_GAMEOVER_NOTIFY = 2034,
				
			[ProtoEnum(Name = @"SS_PVP_MSG_HOLD_ONE_MATCH_REQ", Value = 2035)]
			SS_PVP_MSG_HOLD_ONE_MATCH_REQ = 2035,
				
			[ProtoEnum(Name = @"SS_PVP_MSG_HOLD_ONE_MATCH_RSP", Value = 2036)]
			SS_PVP_MSG_HOLD_ONE_MATCH_RSP = 2036,
				
			[ProtoEnum(Name = @"SS_MSG_HOLD_ONE_MATCH_RSP", Value = 2037)]
			SS_MSG_HOLD_ONE_MATCH_RSP = 2037,
				
			[ProtoEnum(Name = @"SS_MSG_PVPSVR_INFO_NOTIFY", Value = 2038)]
			SS_MSG_PVPSVR_INFO_NOTIFY = 2038,
				
			/// <summary>
			/// As the last member it has no trailing comma, so appending another member means
			/// adding one here first.
			/// </summary>
			[ProtoEnum(Name = @"SS_MSG_RECONN_RSP", Value = 2039)]
			SS_MSG_RECONN_RSP = 2039
		}
	
	/// <summary>
	/// Numbering starts at 0, so default(NONBAG_ITEM_TYPE), and any unassigned field of this type,
	/// reads as NONBAG_ITEM_TYPE_GOLD. The values run without gaps from 0 to 7, so a raw integer
	/// names a member exactly when it falls in that range.
	/// </summary>
	[ProtoContract(Name = @"NONBAG_ITEM_TYPE")]
	public enum NONBAG_ITEM_TYPE
		{
				
			[ProtoEnum(Name = @"NONBAG_ITEM_TYPE_GOLD", Value = 0)]
			NONBAG_ITEM_TYPE_GOLD = 0,
				
			[ProtoEnum(Name = @"NONBAG_ITEM_TYPE_DIAMOND", Value = 1)]
			NONBAG_ITEM_TYPE_DIAMOND = 1,
				
			[ProtoEnum(Name = @"NONBAG_ITEM_TYPE_HP", Value = 2)]
			NONBAG_ITEM_TYPE_HP = 2,
				
			[ProtoEnum(Name = @"NONBAG_ITEM_TYPE_EXP", Value = 3)]
			NONBAG_ITEM_TYPE_EXP = 3,
				
			/// <summary>
			/// The member name and its ProtoEnum Name are spelled identically. Renaming only one of
			/// them would make the code name differ from the schema name.
			/// </summary>
			[ProtoEnum(Name = @"NONBAG_ITEM_TYPE_BULLTE", Value = 4)]
			NONBAG_ITEM_TYPE_BULLTE = 4,
				
			[ProtoEnum(Name = @"NONBAG_ITEM_TYPE_ENDLESS", Value = 5)]
			NONBAG_ITEM_TYPE_ENDLESS = 5,
				
			[ProtoEnum(Name = @"NONBAG_ITEM_TYPE_HEALTH", Value = 6)]
			NONBAG_ITEM_TYPE_HEALTH = 6,
				
			[ProtoEnum(Name = @"NONBAG_ITEM_TYPE_SPEED", Value = 7)]
			NONBAG_ITEM_TYPE_SPEED = 7
		}
	
	/// <summary>
	/// This enum has a single member and serves as a named integer; casting PARSE_INFO_HEAD_BYTES
	/// to int yields 4.
	/// </summary>
	[ProtoContract(Name = @"PARSE_INFO")]
	public enum PARSE_INFO
		{
				
			[ProtoEnum(Name = @"PARSE_INFO_HEAD_BYTES", Value = 4)]
			PARSE_INFO_HEAD_BYTES = 4
		}
	
	/// <summary>
	/// Numbering starts at 1, so default(PRICE_TYPE) is 0, which matches no member, and
	/// Enum.IsDefined returns false for it. Similar names do not share numbers with
	/// NONBAG_ITEM_TYPE: PRICE_TYPE_GOLD is 1 while NONBAG_ITEM_TYPE_GOLD is 0, and PRICE_TYPE_HP
	/// is 4 while NONBAG_ITEM_TYPE_HP is 2. Casting between the two enums therefore lands on a
	/// different name, so conversions must map member by member.
	/// </summary>
	[ProtoContract(Name = @"PRICE_TYPE")]
	public enum PRICE_TYPE
		{
				
			[ProtoEnum(Name = @"PRICE_TYPE_GOLD", Value = 1)]
			PRICE_TYPE_GOLD = 1,
				
			/// <summary>
			/// The values 1 to 4 run without gaps, so an integer names a member exactly when it
			/// lies in that range.
			/// </summary>
			[ProtoEnum(Name = @"PRICE_TYPE_DIAMOND", Value = 2)]
			PRICE_TYPE_DIAMOND = 2,
				
			[ProtoEnum(Name = @"PRICE_TYPE_ENDLESS_POINT", Value = 3)]
			PRICE_TYPE_ENDLESS_POINT = 3,
				
			[ProtoEnum(Name = @"PRICE_TYPE_HP", Value = 4)]
			PRICE_TYPE_HP = 4
		}
	
	/// <summary>
	/// Numbering starts at 0, so default(RANK_TYPE) and any unassigned field of this type read as
	/// RANK_TYPE_ENDLESS.
	/// </summary>
	[ProtoContract(Name = @"RANK_TYPE")]
	public enum RANK_TYPE
		{
				
			[ProtoEnum(Name = @"RANK_TYPE_ENDLESS", Value = 0)]
			RANK_TYPE_ENDLESS = 0,
				
			/// <summary>
			/// RANK_TYPE_WEEKLY is the only other member, so any integer other than 0 or 1 names no
			/// member.
			/// </summary>
			[ProtoEnum(Name = @"RANK_TYPE_WEEKLY", Value = 1)]
			RANK_TYPE_WEEKLY = 1
		}
	
}
