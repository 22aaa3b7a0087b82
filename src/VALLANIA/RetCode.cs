namespace VALLANIA
{
	/// <summary>
	/// Defines the <see cref="RETURN_CODE" />
	/// </summary>
	[ProtoBuf.ProtoContractAttribute(Name = @"RETURN_CODE")]
	public enum RETURN_CODE
	{
		/// <summary>
		/// Defines the CODE_SUPER_LVL_UP_SUCCESS
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"CODE_SUPER_LVL_UP_SUCCESS", Value = 3)]
		CODE_SUPER_LVL_UP_SUCCESS = 3,

		/// <summary>
		/// Defines the CODE_ROLE_CREATE_SUCCESS
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"CODE_ROLE_CREATE_SUCCESS", Value = 2)]
		CODE_ROLE_CREATE_SUCCESS = 2,

		/// <summary>
		/// Defines the CODE_ACCOUNT_REG_SUCCESS
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"CODE_ACCOUNT_REG_SUCCESS", Value = 1)]
		CODE_ACCOUNT_REG_SUCCESS = 1,

		/// <summary>
		/// Defines the ERR_NONE
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NONE", Value = 0)]
		ERR_NONE = 0,

		/// <summary>
		/// Defines the ERR_DEFAULT
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_DEFAULT", Value = -1)]
		ERR_DEFAULT = -1,

		/// <summary>
		/// Defines the ERR_SYS
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_SYS", Value = -2)]
		ERR_SYS = -2,

		/// <summary>
		/// Defines the ERR_NOT_FOUND
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NOT_FOUND", Value = -3)]
		ERR_NOT_FOUND = -3,

		/// <summary>
		/// Defines the ERR_BAD_ALLOC
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BAD_ALLOC", Value = -4)]
		ERR_BAD_ALLOC = -4,

		/// <summary>
		/// Defines the ERR_OUT_OF_BOUND
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_OUT_OF_BOUND", Value = -5)]
		ERR_OUT_OF_BOUND = -5,

		/// <summary>
		/// Defines the ERR_WRONG_PARA
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_WRONG_PARA", Value = -6)]
		ERR_WRONG_PARA = -6,

		/// <summary>
		/// Defines the ERR_DB_ERROR
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_DB_ERROR", Value = -7)]
		ERR_DB_ERROR = -7,

		/// <summary>
		/// Defines the ERR_ALREADY_EXISTED
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_ALREADY_EXISTED", Value = -8)]
		ERR_ALREADY_EXISTED = -8,

		/// <summary>
		/// Defines the ERR_TIME_NOT_EXPIRE
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_TIME_NOT_EXPIRE", Value = -9)]
		ERR_TIME_NOT_EXPIRE = -9,

		/// <summary>
		/// Defines the ERR_RES_NOT_ENOUGH
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_RES_NOT_ENOUGH", Value = -10)]
		ERR_RES_NOT_ENOUGH = -10,

		/// <summary>
		/// Defines the ERR_WRONG_STATE
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_WRONG_STATE", Value = -11)]
		ERR_WRONG_STATE = -11,

		/// <summary>
		/// Defines the ERR_VALID_CHECK_FAIL
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_VALID_CHECK_FAIL", Value = -12)]
		ERR_VALID_CHECK_FAIL = -12,

		/// <summary> cmd_reconn  errtoken not vaild
		/// Defines the ERR_RECONN_ONLINE_TOKEN_INVALID
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_RECONN_ONLINE_TOKEN_INVALID", Value = -13)]
		ERR_RECONN_ONLINE_TOKEN_INVALID = -13,

		/// <summary>
		/// Defines the ERR_LOGIN_TIME_OUT
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_LOGIN_TIME_OUT", Value = -14)]
		ERR_LOGIN_TIME_OUT = -14,

		/// <summary>
		/// Defines the ERR_GET_SHARE_LIST
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_GET_SHARE_LIST", Value = -15)]
		ERR_GET_SHARE_LIST = -15,

		/// <summary>
		/// Defines the ERR_GET_FRIEND_LIST
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_GET_FRIEND_LIST", Value = -16)]
		ERR_GET_FRIEND_LIST = -16,

		/// <summary>
		/// Defines the ERR_DRAW_MAIL
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_DRAW_MAIL", Value = -18)]
		ERR_DRAW_MAIL = -18,

		/// <summary>
		/// Defines the ERR_MAIL_SEND_FAIL
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_MAIL_SEND_FAIL", Value = -19)]
		ERR_MAIL_SEND_FAIL = -19,

		/// <summary> login error code 
		/// Defines the ERR_LOGIN_PASSWORD
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_LOGIN_PASSWORD", Value = -22)]
		ERR_LOGIN_PASSWORD = -22,

		/// <summary>
		/// Defines the ERR_CHEAT_DATA
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_CHEAT_DATA", Value = -23)]
		ERR_CHEAT_DATA = -23,

		/// <summary> only for login
		/// Defines the ERR_LOGIN_ONLINE_TBL_FULL
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_LOGIN_ONLINE_TBL_FULL", Value = -24)]
		ERR_LOGIN_ONLINE_TBL_FULL = -24,

		/// <summary>
		/// Defines the ERR_DIRSVR_DATA
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_DIRSVR_DATA", Value = -25)]
		ERR_DIRSVR_DATA = -25,

		/// <summary>
		/// Defines the ERR_GET_SHARE_DATA_FAIL
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_GET_SHARE_DATA_FAIL", Value = -26)]
		ERR_GET_SHARE_DATA_FAIL = -26,

		/// <summary>
		/// Defines the ERR_FRIEND_SVR_GET_LOCK_FAIL
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_FRIEND_SVR_GET_LOCK_FAIL", Value = -27)]
		ERR_FRIEND_SVR_GET_LOCK_FAIL = -27,

		/// <summary> item error code 
		/// Defines the ERR_ITEM_NUM_MAX
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_ITEM_NUM_MAX", Value = -28)]
		ERR_ITEM_NUM_MAX = -28,

		/// <summary>
		/// Defines the ERR_ITEM_NOT_FOUND
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_ITEM_NOT_FOUND", Value = -29)]
		ERR_ITEM_NOT_FOUND = -29,

		/// <summary>
		/// Defines the ERR_REWRITE_MAIL_FAILED
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_REWRITE_MAIL_FAILED", Value = -30)]
		ERR_REWRITE_MAIL_FAILED = -30,

		/// <summary>
		/// Defines the ERR_GET_MAIL_LIST_FAILED
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_GET_MAIL_LIST_FAILED", Value = -31)]
		ERR_GET_MAIL_LIST_FAILED = -31,

		/// <summary>
		/// Defines the ERR_NOT_RESOURCE
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NOT_RESOURCE", Value = -32)]
		ERR_NOT_RESOURCE = -32,

		/// <summary>
		/// Defines the ERR_NOT_ENOUGH_GOLD
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NOT_ENOUGH_GOLD", Value = -33)]
		ERR_NOT_ENOUGH_GOLD = -33,

		/// <summary>
		/// Defines the ERR_NOT_ENOUGH_DIAMOND
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NOT_ENOUGH_DIAMOND", Value = -34)]
		ERR_NOT_ENOUGH_DIAMOND = -34,

		/// <summary>
		/// Defines the ERR_NOT_ENOUGH_EXP
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NOT_ENOUGH_EXP", Value = -35)]
		ERR_NOT_ENOUGH_EXP = -35,

		/// <summary>
		/// Defines the ERR_NOT_ENOUGH_FRAGMENT
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NOT_ENOUGH_FRAGMENT", Value = -36)]
		ERR_NOT_ENOUGH_FRAGMENT = -36,

		/// <summary>
		/// Defines the ERR_ALREADY_EXISTS
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_ALREADY_EXISTS", Value = -37)]
		ERR_ALREADY_EXISTS = -37,

		/// <summary>
		/// Defines the ERR_NOT_EXISTS
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NOT_EXISTS", Value = -38)]
		ERR_NOT_EXISTS = -38,

		/// <summary>
		/// Defines the ERR_LV_FULL
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_LV_FULL", Value = -39)]
		ERR_LV_FULL = -39,

		/// <summary>
		/// Defines the ERR_OPE_ERR
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_OPE_ERR", Value = -40)]
		ERR_OPE_ERR = -40,

		/// <summary>
		/// Defines the ERR_PACKGE_FULL
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_PACKGE_FULL", Value = -41)]
		ERR_PACKGE_FULL = -41,

		/// <summary>
		/// Defines the ERR_INVALID_NAME
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_INVALID_NAME", Value = -42)]
		ERR_INVALID_NAME = -42,

		/// <summary>
		/// Defines the ERR_SYS_BUSY
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_SYS_BUSY", Value = -43)]
		ERR_SYS_BUSY = -43,

		/// <summary>
		/// Defines the ERR_GOLD_REACH_MAX
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_GOLD_REACH_MAX", Value = -44)]
		ERR_GOLD_REACH_MAX = -44,

		/// <summary>
		/// Defines the ERR_DIAMOND_REACH_MAX
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_DIAMOND_REACH_MAX", Value = -45)]
		ERR_DIAMOND_REACH_MAX = -45,

		/// <summary>
		/// Defines the ERR_HP_REACH_MAX
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_HP_REACH_MAX", Value = -46)]
		ERR_HP_REACH_MAX = -46,

		/// <summary> 角色不在线
		/// Defines the ERR_PLAYER_NOT_ONLINE
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_PLAYER_NOT_ONLINE", Value = -47)]
		ERR_PLAYER_NOT_ONLINE = -47,

		/// <summary>
		/// Defines the ERR_PARAM_TYPE
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_PARAM_TYPE", Value = -48)]
		ERR_PARAM_TYPE = -48,

		/// <summary>
		/// Defines the ERR_MAIL_FULL
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_MAIL_FULL", Value = -49)]
		ERR_MAIL_FULL = -49,

		/// <summary>
		/// Defines the ERR_DB_DATA_NULL
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_DB_DATA_NULL", Value = -50)]
		ERR_DB_DATA_NULL = -50,

		/// <summary> 重连玩家客户端状态不对
		/// Defines the ERR_RECONN_PLAYER_INVALID_STATE
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_RECONN_PLAYER_INVALID_STATE", Value = -51)]
		ERR_RECONN_PLAYER_INVALID_STATE = -51,

		/// <summary>
		/// Defines the ERR_COUNT_LIMIT
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_COUNT_LIMIT", Value = -52)]
		ERR_COUNT_LIMIT = -52,

		/// <summary>
		/// Defines the ERR_ALREADY_SIGNED
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_ALREADY_SIGNED", Value = -53)]
		ERR_ALREADY_SIGNED = -53,

		/// <summary>
		/// Defines the ERR_ALREADY_GET_AWARD
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_ALREADY_GET_AWARD", Value = -54)]
		ERR_ALREADY_GET_AWARD = -54,

		/// <summary>
		/// Defines the ERR_MONTHLY_DIANMOND_EXPIRE
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_MONTHLY_DIANMOND_EXPIRE", Value = -55)]
		ERR_MONTHLY_DIANMOND_EXPIRE = -55,

		/// <summary>
		/// Defines the ERR_ALREADY_GET_MONTHLY_DIAMOND
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_ALREADY_GET_MONTHLY_DIAMOND", Value = -56)]
		ERR_ALREADY_GET_MONTHLY_DIAMOND = -56,

		/// <summary>
		/// Defines the ERR_TASK_FINISHED
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_TASK_FINISHED", Value = -57)]
		ERR_TASK_FINISHED = -57,

		/// <summary>
		/// Defines the ERR_TASK_TITLE_NOT_ENOUGH
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_TASK_TITLE_NOT_ENOUGH", Value = -58)]
		ERR_TASK_TITLE_NOT_ENOUGH = -58,

		/// <summary>
		/// Defines the ERR_PLAYER_LEVEL_NOT_ENOUGH
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_PLAYER_LEVEL_NOT_ENOUGH", Value = -59)]
		ERR_PLAYER_LEVEL_NOT_ENOUGH = -59,

		/// <summary>
		/// Defines the ERR_CHALLENGE_FAIL
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_CHALLENGE_FAIL", Value = -60)]
		ERR_CHALLENGE_FAIL = -60,

		/// <summary> 玩家背包满了
		/// Defines the ERR_PLAYER_BAG_OVERFLOW
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_PLAYER_BAG_OVERFLOW", Value = -61)]
		ERR_PLAYER_BAG_OVERFLOW = -61,

		/// <summary> 该物品不能叠加
		/// Defines the ERR_NOT_STACKABLE
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NOT_STACKABLE", Value = -62)]
		ERR_NOT_STACKABLE = -62,

		/// <summary> 合成失败
		/// Defines the ERR_COMPOSE_FAILED
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_COMPOSE_FAILED", Value = -63)]
		ERR_COMPOSE_FAILED = -63,

		/// <summary> 耐力不够
		/// Defines the ERR_NOT_ENOUGH_HP
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NOT_ENOUGH_HP", Value = -64)]
		ERR_NOT_ENOUGH_HP = -64,

		/// <summary> 次数不够
		/// Defines the ERR_NOT_ENOUGH_TIMES
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NOT_ENOUGH_TIMES", Value = -65)]
		ERR_NOT_ENOUGH_TIMES = -65,

		/// <summary> 星数不足
		/// Defines the ERR_NOT_ENOUGH_STAR
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NOT_ENOUGH_STAR", Value = -66)]
		ERR_NOT_ENOUGH_STAR = -66,

		/// <summary> 重连玩家没找到
		/// Defines the ERR_RECONN_PLAYER_NOT_EXIST
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_RECONN_PLAYER_NOT_EXIST", Value = -67)]
		ERR_RECONN_PLAYER_NOT_EXIST = -67,

		/// <summary>
		/// Defines the ERR_UNLOCK_CHAPTER
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_UNLOCK_CHAPTER", Value = -68)]
		ERR_UNLOCK_CHAPTER = -68,

		/// <summary>
		/// Defines the ERR_UNLOCK_CHAPTER_H
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_UNLOCK_CHAPTER_H", Value = -69)]
		ERR_UNLOCK_CHAPTER_H = -69,

		/// <summary> 钥匙不够
		/// Defines the ERR_NOT_ENOUGH_KEY
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NOT_ENOUGH_KEY", Value = -70)]
		ERR_NOT_ENOUGH_KEY = -70,

		/// <summary> 可购买次数不够
		/// Defines the ERR_NOT_ENOUGH_PURCHASE_TIMES
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NOT_ENOUGH_PURCHASE_TIMES", Value = -71)]
		ERR_NOT_ENOUGH_PURCHASE_TIMES = -71,

		/// <summary>
		/// Defines the ERR_NOT_ENOUGH_REVIVIAL_TIMES
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NOT_ENOUGH_REVIVIAL_TIMES", Value = -72)]
		ERR_NOT_ENOUGH_REVIVIAL_TIMES = -72,

		/// <summary>
		/// Defines the ERR_BAG_EXPAND_LIMIT
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BAG_EXPAND_LIMIT", Value = -73)]
		ERR_BAG_EXPAND_LIMIT = -73,

		/// <summary> 每关 每日可挑战次数已满
		/// Defines the ERR_CHALLENGE_DAILY_FAIL
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_CHALLENGE_DAILY_FAIL", Value = -74)]
		ERR_CHALLENGE_DAILY_FAIL = -74,

		/// <summary>
		/// Defines the ERR_LOGIN_BANED
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_LOGIN_BANED", Value = -75)]
		ERR_LOGIN_BANED = -75,

		/// <summary> not pass, no enough main fighter hero
		/// Defines the ERR_NOT_ENOUGH_FIGHTER
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NOT_ENOUGH_FIGHTER", Value = -76)]
		ERR_NOT_ENOUGH_FIGHTER = -76,

		/// <summary> 腾讯login 非常错误
		/// Defines the ERR_QQLOGIN_VERIFY
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_QQLOGIN_VERIFY", Value = -77)]
		ERR_QQLOGIN_VERIFY = -77,

		/// <summary> unknow order msg 
		/// Defines the ERR_UNKNOWN_MSG
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_UNKNOWN_MSG", Value = -78)]
		ERR_UNKNOWN_MSG = -78,

		/// <summary>
		/// Defines the ERR_MAX_STAR
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_MAX_STAR", Value = -79)]
		ERR_MAX_STAR = -79,

		/// <summary>
		/// Defines the ERR_MAX_HERO_EXP
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_MAX_HERO_EXP", Value = -80)]
		ERR_MAX_HERO_EXP = -80,

		/// <summary>
		/// Defines the ERR_MAX_HERO_COLOR
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_MAX_HERO_COLOR", Value = -81)]
		ERR_MAX_HERO_COLOR = -81,

		/// <summary>
		/// Defines the ERR_CNT_SHOP_EMPTY
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_CNT_SHOP_EMPTY", Value = -82)]
		ERR_CNT_SHOP_EMPTY = -82,

		/// <summary>
		/// Defines the ERR_HERO_LVL_NOT_ENOUGHe
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_HERO_LVL_NOT_ENOUGHe", Value = -83)]
		ERR_HERO_LVL_NOT_ENOUGHe = -83,

		/// <summary>
		/// Defines the ERR_ROULETTE_ALREADY_END
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_ROULETTE_ALREADY_END", Value = -84)]
		ERR_ROULETTE_ALREADY_END = -84,
		
		/// <summary>
		/// From -84 down to -120 the codes step by one with no gaps. A new code takes the next
		/// unused negative number. No existing Value may be changed or reused, because peers decode
		/// the number and not the name.
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_ACCOUNT_NOT_EXIST", Value = -85)]
		ERR_ACCOUNT_NOT_EXIST = -85,
		
		/// <summary>
		/// ERR_ALREADY_EXISTED (-8), ERR_ALREADY_EXISTS (-37) and this code are three distinct
		/// values. A receiver must test for the exact one the sender returns.
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_ACCOUNT_ALREADY_EXIST", Value = -86)]
		ERR_ACCOUNT_ALREADY_EXIST = -86,
		
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_ACCOUNT_ALREADY_BIND", Value = -87)]
		ERR_ACCOUNT_ALREADY_BIND = -87,
		
		/// <summary>
		/// A distinct value from ERR_ACCOUNT_ALREADY_EXIST (-86), so the two duplicate cases can be
		/// told apart by number alone.
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NICKNAME_ALREADY_EXIST", Value = -88)]
		ERR_NICKNAME_ALREADY_EXIST = -88,
		
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_ACCOUNT_REG_FAILED", Value = -89)]
		ERR_ACCOUNT_REG_FAILED = -89,

		/// <summary>
		/// Kept apart from ERR_INVALID_NAME (-42), so a receiver can tell a bad length from other
		/// name rejections.
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_INVALID_NAME_LENGTH", Value = -90)]
		ERR_INVALID_NAME_LENGTH = -90,

		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_INVALID_PWD", Value = -91)]
		ERR_INVALID_PWD = -91,

		/// <summary>
		/// The password codes come in the same pairing as the name codes: a general rejection (-91)
		/// followed by a length rejection (-92).
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_INVALID_PWD_LENGTH", Value = -92)]
		ERR_INVALID_PWD_LENGTH = -92,

		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_FRIEND_EXIST", Value = -93)]
		ERR_FRIEND_EXIST = -93,
		
		/// <summary>
		/// ERR_ITEM_NOT_FOUND (-29), this code and ERR_BAG_ITEM_NOT_FOUND (-98) are different
		/// numbers despite the similar names. Matching on one leaves the others unhandled.
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BAG_NOT_FOUND_ITEM_ID", Value = -94)]
		ERR_BAG_NOT_FOUND_ITEM_ID = -94,
		
		/// <summary>
		/// ERR_PACKGE_FULL (-41), ERR_PLAYER_BAG_OVERFLOW (-61) and this code are separate values.
		/// Each must be handled on its own.
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BAG_ITEM_FULL", Value = -95)]
		ERR_BAG_ITEM_FULL = -95,
		
		/// <summary>
		/// These bag shortfalls (-96, -97) are separate numbers from ERR_NOT_ENOUGH_DIAMOND (-34),
		/// ERR_NOT_ENOUGH_GOLD (-33) and the -113/-114 pair. A check against one of them never
		/// matches the others.
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BAG_DIAMOND_NOT_ENOUGH", Value = -96)]
		ERR_BAG_DIAMOND_NOT_ENOUGH = -96,
		
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BAG_GOLD_NOT_ENOUGH", Value = -97)]
		ERR_BAG_GOLD_NOT_ENOUGH = -97,
		
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BAG_ITEM_NOT_FOUND", Value = -98)]
		ERR_BAG_ITEM_NOT_FOUND = -98,
		
		/// <summary>
		/// ON and OFF take consecutive values, as do LOCK and UNLOCK below. Each direction of an
		/// action has its own code.
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BAG_ITEM_EQUIP_ON", Value = -99)]
		ERR_BAG_ITEM_EQUIP_ON = -99,
		
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BAG_ITEM_EQUIP_OFF", Value = -100)]
		ERR_BAG_ITEM_EQUIP_OFF = -100,
		
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BAG_ITEM_LOCK", Value = -101)]
		ERR_BAG_ITEM_LOCK = -101,
		
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BAG_ITEM_UNLOCK", Value = -102)]
		ERR_BAG_ITEM_UNLOCK = -102,
		
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BAG_ITEM_CANCEL", Value = -103)]
		ERR_BAG_ITEM_CANCEL = -103,
		
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BAG_EXTEND_INFO_NOT_FOUND", Value = -104)]
		ERR_BAG_EXTEND_INFO_NOT_FOUND = -104,
		
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BAG_EXTEND_LEVEL", Value = -105)]
		ERR_BAG_EXTEND_LEVEL = -105,
		
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_MAIL_EXPIRE", Value = -106)]
		ERR_MAIL_EXPIRE = -106,
		
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_MAIL_NOT_FIND", Value = -107)]
		ERR_MAIL_NOT_FIND = -107,
		
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BAG_BUY_EQUIP_LEVEL_LIMIT", Value = -108)]
		ERR_BAG_BUY_EQUIP_LEVEL_LIMIT = -108,

		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BAG_ITEM_OVERLAY_LIMIT", Value = -109)]
		ERR_BAG_ITEM_OVERLAY_LIMIT = -109,

		/// <summary>
		/// The three NOT_FOUND codes and the three NOT_ENOUGH codes list diamond, gold and vitality
		/// in the same order. So each NOT_ENOUGH code sits 3 below its NOT_FOUND code (-110 and
		/// -113 for diamond). Keep that order if one is added.
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BASE_BUY_DIAMOND_INFO_NOT_FOUND", Value = -110)]
		ERR_BASE_BUY_DIAMOND_INFO_NOT_FOUND = -110,

		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BASE_BUY_GOLD_INFO_NOT_FOUND", Value = -111)]
		ERR_BASE_BUY_GOLD_INFO_NOT_FOUND = -111,

		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BASE_BUY_VITALITY_INFO_NOT_FOUND", Value = -112)]
		ERR_BASE_BUY_VITALITY_INFO_NOT_FOUND = -112,

		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BASE_BUY_DIAMOND_NOT_ENOUGH", Value = -113)]
		ERR_BASE_BUY_DIAMOND_NOT_ENOUGH = -113,

		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BASE_BUY_GOLD_NOT_ENOUGH", Value = -114)]
		ERR_BASE_BUY_GOLD_NOT_ENOUGH = -114,

		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_BASE_BUY_VITALITY_NOT_ENOUGH", Value = -115)]
		ERR_BASE_BUY_VITALITY_NOT_ENOUGH = -115,

		/// <summary>
		/// These codes and ERR_MSG_TIMEOUT are separate from ERR_LOGIN_TIME_OUT (-14). A timeout
		/// check has to name whichever value it expects.
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NETWORK_FAILECONNECT", Value = -116)]
		ERR_NETWORK_FAILECONNECT = -116,

		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NETWORK_DISCONNECT", Value = -117)]
		ERR_NETWORK_DISCONNECT = -117,

		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_MSG_TIMEOUT", Value = -118)]
		ERR_MSG_TIMEOUT = -118,

		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NOT_ENOUGH_FRIENDSHIP_POINT", Value = -119)]
		ERR_NOT_ENOUGH_FRIENDSHIP_POINT = -119,

		/// <summary>
		/// Every error code here is a negative int32. On the protobuf wire, a negative enum value
		/// is sign-extended to a 10-byte varint, so -120 takes 10 bytes where a success code such
		/// as 3 takes 1.
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"ERR_NOT_ENOUGH_ENDLESS_TIMES", Value = -120)]
		ERR_NOT_ENOUGH_ENDLESS_TIMES = -120,
	}

	/// <summary>
	/// WEAPON_PRI is 0, so it is what an unset C# field of this type holds. The Name strings are
	/// what the protobuf schema sees, independent of the C# identifiers, so renaming a member does
	/// not change them.
	/// </summary>
	[ProtoBuf.ProtoContractAttribute(Name = @"WEAPON_TYPE")]
	public enum WEAPON_TYPE
	{
		/// <summary>
		/// The Values run 0 to 3 with no gaps. A new member takes 4, and existing numbers must stay
		/// fixed for data already encoded.
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name=@"WEAPON_PRI", Value=0)]
		WEAPON_PRI = 0,
		[ProtoBuf.ProtoEnumAttribute(Name=@"WEAPON_SEC", Value=1)]
		WEAPON_SEC = 1,
		[ProtoBuf.ProtoEnumAttribute(Name=@"WEAPON_PROP", Value=2)]
		WEAPON_PROP = 2,
		/// <summary>
		/// WEAPON_BASE is the highest value; nothing above 3 is named.
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name=@"WEAPON_BASE", Value=3)]
		WEAPON_BASE = 3,
	}

	/// <summary>
	/// RSULT_CODE and RETURN_CODE must not be mixed. Here 1 means RET_ERROR, but in RETURN_CODE 1
	/// is CODE_ACCOUNT_REG_SUCCESS. Every negative RETURN_CODE has no RSULT_CODE member, so 0 is
	/// the only value the two enums share in meaning.
	/// </summary>
	[ProtoBuf.ProtoContractAttribute(Name = @"RSULT_CODE")]
	public enum RSULT_CODE
	{
		/// <summary>
		/// RET_SUCCESS is 0, so a field of this type that is never assigned reads as success.
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"RET_SUCCESS", Value = 0)]
		RET_SUCCESS = 0,
		/// <summary>
		/// Any value other than 0 or 1 has no named member here.
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"RET_ERROR", Value = 1)]
		RET_ERROR = 1,
	}

	/// <summary>
	/// SHOP_REFRESH_DAILY is 0, so it is what a field left at its default holds.
	/// </summary>
	[ProtoBuf.ProtoContractAttribute(Name = @"SHOP_REFRESH_FLAG")]
	public enum SHOP_REFRESH_FLAG
	{
		[ProtoBuf.ProtoEnumAttribute(Name = @"SHOP_REFRESH_DAILY", Value = 0)]
		SHOP_REFRESH_DAILY = 0,
		/// <summary>
		/// SHOP_REFRESH_ALL is the only non-default flag. Any other nonzero number names no member.
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"SHOP_REFRESH_ALL", Value = 1)]
		SHOP_REFRESH_ALL = 1,
	}

	/// <summary>
	/// USER_CHANNEL_NONE holds 0, so an unset channel reads as none rather than as one of the named
	/// channels.
	/// </summary>
	[ProtoBuf.ProtoContractAttribute(Name = @"USER_CHANNEL")]
	public enum USER_CHANNEL
	{
		/// <summary>
		/// Keep NONE at 0. Moving it would turn every unset field into a real channel.
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name = @"USER_CHANNEL_NONE", Value = 0)]
		USER_CHANNEL_NONE = 0,
		[ProtoBuf.ProtoEnumAttribute(Name = @"USER_CHANNEL_YINGYONGBAO", Value = 1)]
		USER_CHANNEL_YINGYONGBAO = 1,
		[ProtoBuf.ProtoEnumAttribute(Name = @"USER_CHANNEL_WEIXIN", Value = 2)]
		USER_CHANNEL_WEIXIN = 2,
	}

	/// <summary>
	/// SHOP_TYPE has no member with value 0. A field left at its C# default holds 0, which names no
	/// shop type, and Enum.IsDefined returns false for it. Check for that value rather than assume
	/// a valid shop.
	/// </summary>
	[ProtoBuf.ProtoContractAttribute(Name = @"SHOP_TYPE")]
	public enum SHOP_TYPE
	{
		/// <summary>
		/// SHOP_TYPE values start at 1 and run to 8 without gaps.
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name=@"SHOP_TYPE_DIAMOND", Value=1)]
		SHOP_TYPE_DIAMOND = 1,
		[ProtoBuf.ProtoEnumAttribute(Name=@"SHOP_TYPE_MYSTERIOUS", Value=2)]
		SHOP_TYPE_MYSTERIOUS = 2,
		[ProtoBuf.ProtoEnumAttribute(Name=@"SHOP_TYPE_PROP", Value=3)]
		SHOP_TYPE_PROP = 3,
		[ProtoBuf.ProtoEnumAttribute(Name=@"SHOP_TYPE_GOLD", Value=4)]
		SHOP_TYPE_GOLD = 4,
		[ProtoBuf.ProtoEnumAttribute(Name=@"SHOP_TYPE_HP", Value=5)]
		SHOP_TYPE_HP = 5,
		[ProtoBuf.ProtoEnumAttribute(Name=@"SHOP_TYPE_LOTTERY", Value=6)]
		SHOP_TYPE_LOTTERY = 6,
		[ProtoBuf.ProtoEnumAttribute(Name=@"SHOP_TYPE_ENDLESSPOINT", Value=7)]
		SHOP_TYPE_ENDLESSPOINT = 7,
		/// <summary>
		/// SHOP_TYPE_REFRESH is the highest value. A new shop type takes 9, and the existing
		/// numbers stay fixed because peers decode them.
		/// </summary>
		[ProtoBuf.ProtoEnumAttribute(Name=@"SHOP_TYPE_REFRESH", Value=8)]
		SHOP_TYPE_REFRESH = 8,
	}
}
