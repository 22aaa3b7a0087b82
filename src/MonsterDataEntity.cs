/*
* 程序生成，不要手动修改！
*/

using System.Collections.Generic;

namespace BeldeVia
{
	///<summary>
	/// 怪物数据。其中包含两类数据：怪物基础数据与怪物成长数据。
	///</summary>	
	
	public class MonsterDataEntity:IGrowableLevel
	 
	{
	/// <summary>
	/// Growth-row accessor built from InitialLevel, LevelGrowthIndex and MaxLevel of the base row.
	/// It is created on first use and set back to null whenever ResID changes, so the next read
	/// rebuilds it for the new monster.
	/// </summary>
	private IndexableDataAccessor<BeldeVia.Deploy.MONSTER_GROWTH_LV> _levelDataContainer;

	#region Class methods

	/// <summary>
	/// Cached base row for ResID. It stays null until Get_MONSTER first runs, and the ResID setter
	/// clears it.
	/// </summary>
	private BeldeVia.Deploy.MONSTER			_baseData;					//基本数据	
	private string		    _resID;
	private uint				    _currentLevel;
	/// <summary>
	/// Drop messages keyed by their Group value. DropGroup fills this once on first read from the
	/// growth row of the level current at that moment. Neither setter shown clears it.
	/// </summary>
	private Dictionary<uint, List<BeldeVia.Deploy.DropMsg>> _dropGroups;
						
	
	
	//由裸数据构造数据类
	public MonsterDataEntity(string _resID,uint _level)
	{
		// ResID must be assigned before CurrentLevel, because the level setter clamps against
		// MaxLevel, which reads the base row looked up by ResID. For example, with MaxLevel 30,
		// passing level 50 stores 30.
		ResID=_resID;
		CurrentLevel=_level;
	}
	
	/// <summary>
	/// Reading this property forces the base row to load, since its three arguments come from
	/// _MONSTER.
	/// </summary>
	protected IndexableDataAccessor<BeldeVia.Deploy.MONSTER_GROWTH_LV> LevelDataContainer
	{
		get {
			// Built only once per ResID, so later level changes reuse the same accessor and only
			// change the index passed to it.
			if (_levelDataContainer==null)
			{
				_levelDataContainer=new IndexableDataAccessor<BeldeVia.Deploy.MONSTER_GROWTH_LV>( InitialLevel,LevelGrowthIndex,MaxLevel);
			}
			return _levelDataContainer;
		}
	}
	
	//去数据库拿裸数据，部分数据依赖于裸数据@ResID
	public BeldeVia.Deploy.MONSTER Get_MONSTER()
	{
		// Looked up in the shared DataContainer by ResID on first call only. Later calls return
		// the cached row until ResID changes.
		if (_baseData == null)
			_baseData = DataContainer<string, BeldeVia.Deploy.MONSTER>.Instance[ResID];
		return _baseData;
	}
	//去数据库拿裸数据，部分数据依赖于裸数据@CurrentLevel
	public BeldeVia.Deploy.MONSTER_GROWTH_LV Get_MONSTER_GROWTH_LV()
	{
		// Not cached here: every call indexes the accessor with the current CurrentLevel, so
		// growth values follow level changes at once.
		return LevelDataContainer[CurrentLevel];
	}
	

	
	
	
	/// <summary>
	/// 怪物ResID
	/// </summary>
	public string ResID
	{
		get
		{
			return _resID;
		}
		set {
			// Caches are dropped only when the ID actually differs. Assigning the same ResID again
			// keeps both the base row and the growth accessor.
			if (_resID!=value)
			{
				_resID=value;
				_baseData=null;
				// Rebuilt lazily from the new monster's base row on the next LevelDataContainer
				// read.
				_levelDataContainer=null;
			}
		}
	}
	
	
	/// <summary>
	/// 等级
	/// </summary>
	public uint CurrentLevel
	{
		get
		{
			return _currentLevel;
		}
		set {
			
			// The value is stored first and then capped.
			_currentLevel = value;
			// Only the upper bound is applied here; no lower limit such as InitialLevel is
			// checked. With MaxLevel 20, setting 25 stores 20, while setting 3 stores 3.
			if (_currentLevel > CurrentLevelLimit)
			{
				_currentLevel = CurrentLevelLimit;
			}
			
			}
	}
	
	/// <summary>
	/// Same value as MaxLevel, read from the base row each time.
	/// </summary>
	public uint CurrentLevelLimit
	{
		get
		{
			return this.MaxLevel;
		}
	}
	
	public Dictionary<uint, List<BeldeVia.Deploy.DropMsg>> DropGroup
	{
		get
		{
			// The grouping is done once; later reads return the same dictionary instance.
			if (_dropGroups == null)
			{
				_dropGroups = new Dictionary<uint, List<BeldeVia.Deploy.DropMsg>>();
				// Drops come from the growth row of the current level, so the grouping reflects
				// whichever level was set when DropGroup was first read.
				foreach (var v in Drops)
				{
					List<BeldeVia.Deploy.DropMsg> tmp = null;
					// The first drop seen for a group creates that group's list. Later drops with
					// the same Group append to it, keeping the order in which they appear in
					// Drops.
					if (!_dropGroups.TryGetValue(v.Group,out tmp))
					{
						tmp = new List<BeldeVia.Deploy.DropMsg>();
						_dropGroups.Add(v.Group, tmp);
					}
					tmp.Add(v);
				}
			}
			return _dropGroups;
		}
	}
	#endregion

	#region Interface
	#region Interface of Basic data
	#region The access to basic data structure 
	/// <summary>
	/// Raw base row exposed directly. Each pass-through property below reads a field of it, loading
	/// the row on first access.
	/// </summary>
	[System.ComponentModel.Description("MONSTER")]
	public BeldeVia.Deploy.MONSTER _MONSTER
	{
		get
		{
			return Get_MONSTER();
		}
	}
	#endregion
		#region The access to basic data
		/// <summary>
		/// Value comes from the table row, not from the ResID property, though both name the
		/// monster.
		/// </summary>
		[System.ComponentModel.Description("怪物ResID")]
		public string ID
		{
			get
			{
				return _MONSTER.ID;
			}
		}
		[System.ComponentModel.Description("怪物名字")]
		public string Name
		{
			get
			{
				return _MONSTER.Name;
			}
		}
		[System.ComponentModel.Description("怪物简述")]
		public string Description
		{
			get
			{
				return _MONSTER.Description;
			}
		}
		[System.ComponentModel.Description("怪物品质")]
		public uint Quality
		{
			get
			{
				return _MONSTER.Quality;
			}
		}
		[System.ComponentModel.Description("移动速度(精度0.01)")]
		public uint MoveSpeed
		{
			get
			{
				return _MONSTER.MoveSpeed;
			}
		}
		[System.ComponentModel.Description("是否Boss")]
		public uint IsBoss
		{
			get
			{
				return _MONSTER.IsBoss;
			}
		}
		[System.ComponentModel.Description("初始等级")]
		public uint InitialLevel
		{
			get
			{
				return _MONSTER.InitialLevel;
			}
		}
		[System.ComponentModel.Description("最大等级")]
		public uint MaxLevel
		{
			get
			{
				return _MONSTER.MaxLevel;
			}
		}
		[System.ComponentModel.Description("等级成长表索引头")]
		public uint LevelGrowthIndex
		{
			get
			{
				return _MONSTER.LevelGrowthIndex;
			}
		}
		[System.ComponentModel.Description("展示位置")]
		public BeldeVia.Deploy.MyVector3 ShowPos
		{
			get
			{
				return _MONSTER.ShowPos;
			}
		}
		[System.ComponentModel.Description("展示比例")]
		public BeldeVia.Deploy.MyVector3 ShowScale
		{
			get
			{
				return _MONSTER.ShowScale;
			}
		}
		[System.ComponentModel.Description("hp等级")]
		public uint HPLevel
		{
			get
			{
				return _MONSTER.HPLevel;
			}
		}
		[System.ComponentModel.Description("图鉴半身像")]
		public string HandbookIcon
		{
			get
			{
				return _MONSTER.HandbookIcon;
			}
		}
		[System.ComponentModel.Description("atk等级")]
		public uint ATKLevel
		{
			get
			{
				return _MONSTER.ATKLevel;
			}
		}
		[System.ComponentModel.Description("spd等级")]
		public uint SpeedLevel
		{
			get
			{
				return _MONSTER.SpeedLevel;
			}
		}
		[System.ComponentModel.Description("range等级")]
		public uint RangeLevel
		{
			get
			{
				return _MONSTER.RangeLevel;
			}
		}
		[System.ComponentModel.Description("故事描述")]
		public string StoryDesc
		{
			get
			{
				return _MONSTER.StoryDesc;
			}
		}
		[System.ComponentModel.Description("技能描述")]
		public string SkillDesc
		{
			get
			{
				return _MONSTER.SkillDesc;
			}
		}
		[System.ComponentModel.Description("怪物出自")]
		public string From
		{
			get
			{
				return _MONSTER.From;
			}
		}
		[System.ComponentModel.Description("击杀奖励击杀数量")]
		public uint KillBonusAmount
		{
			get
			{
				return _MONSTER.KillBonusAmount;
			}
		}
		[System.ComponentModel.Description("击杀奖励物品id列表")]
		public List<string> KillBonusIdList
		{
			get
			{
				return _MONSTER.KillBonusIdList;
			}
		}
		[System.ComponentModel.Description("击杀奖励物品数量列表")]
		public List<uint> KillBonusAmountList
		{
			get
			{
				return _MONSTER.KillBonusAmountList;
			}
		}
		[System.ComponentModel.Description("防护罩(0 表示不含防护罩)")]
		public uint Shield
		{
			get
			{
				return _MONSTER.Shield;
			}
		}
		#endregion
		#endregion
	
	#region Interface of Growing Data
	#region The access to basic data structure 
	/// <summary>
	/// Raw growth row for the current level, fetched anew on each access through
	/// Get_MONSTER_GROWTH_LV.
	/// </summary>
	[System.ComponentModel.Description("MONSTER_GROWTH_LV")]
	public BeldeVia.Deploy.MONSTER_GROWTH_LV _MONSTER_GROWTH_LV
	{
		get
		{
			return Get_MONSTER_GROWTH_LV();
		}
	}
	#endregion
		#region The access to Growing data
		[System.ComponentModel.Description("成长索引")]
		public uint ID__MONSTER_GROWTH_LV
		{
			get
			{
				return _MONSTER_GROWTH_LV.ID;
			}
		}
		[System.ComponentModel.Description("MonsterID")]
		public string MonsterID
		{
			get
			{
				return _MONSTER_GROWTH_LV.MonsterID;
			}
		}
		[System.ComponentModel.Description("等级")]
		public uint Level
		{
			get
			{
				return _MONSTER_GROWTH_LV.Level;
			}
		}
		[System.ComponentModel.Description("生命值")]
		public uint MaxHp
		{
			get
			{
				return _MONSTER_GROWTH_LV.MaxHp;
			}
		}
		[System.ComponentModel.Description("暴击伤害")]
		public uint CriticalDamage
		{
			get
			{
				return _MONSTER_GROWTH_LV.CriticalDamage;
			}
		}
		[System.ComponentModel.Description("暴击值")]
		public uint CriticalRate
		{
			get
			{
				return _MONSTER_GROWTH_LV.CriticalRate;
			}
		}
		[System.ComponentModel.Description("韧性值")]
		public uint Tenacity
		{
			get
			{
				return _MONSTER_GROWTH_LV.Tenacity;
			}
		}
		[System.ComponentModel.Description("命中值")]
		public uint Hit
		{
			get
			{
				return _MONSTER_GROWTH_LV.Hit;
			}
		}
		[System.ComponentModel.Description("闪避值")]
		public uint Evade
		{
			get
			{
				return _MONSTER_GROWTH_LV.Evade;
			}
		}
		[System.ComponentModel.Description("物理攻击")]
		public uint PhysicalAttack
		{
			get
			{
				return _MONSTER_GROWTH_LV.PhysicalAttack;
			}
		}
		[System.ComponentModel.Description("冰冻攻击")]
		public uint IceAttack
		{
			get
			{
				return _MONSTER_GROWTH_LV.IceAttack;
			}
		}
		[System.ComponentModel.Description("火焰攻击")]
		public uint FireAttack
		{
			get
			{
				return _MONSTER_GROWTH_LV.FireAttack;
			}
		}
		[System.ComponentModel.Description("雷电攻击")]
		public uint ThunderAttack
		{
			get
			{
				return _MONSTER_GROWTH_LV.ThunderAttack;
			}
		}
		[System.ComponentModel.Description("物理抗性")]
		public uint PhysicalResistance
		{
			get
			{
				return _MONSTER_GROWTH_LV.PhysicalResistance;
			}
		}
		[System.ComponentModel.Description("冰冻抗性")]
		public uint IceResistance
		{
			get
			{
				return _MONSTER_GROWTH_LV.IceResistance;
			}
		}
		[System.ComponentModel.Description("火焰抗性")]
		public uint FireResistance
		{
			get
			{
				return _MONSTER_GROWTH_LV.FireResistance;
			}
		}
		[System.ComponentModel.Description("雷电抗性")]
		public uint ThunderResistance
		{
			get
			{
				return _MONSTER_GROWTH_LV.ThunderResistance;
			}
		}
		[System.ComponentModel.Description("追击距离")]
		public uint ChaseDist
		{
			get
			{
				return _MONSTER_GROWTH_LV.ChaseDist;
			}
		}
		[System.ComponentModel.Description("攻击距离")]
		public uint AttackDist
		{
			get
			{
				return _MONSTER_GROWTH_LV.AttackDist;
			}
		}
		[System.ComponentModel.Description("掉落")]
		public List<BeldeVia.Deploy.DropMsg> Drops
		{
			get
			{
				return _MONSTER_GROWTH_LV.Drops;
			}
		}
		[System.ComponentModel.Description("掉落权重")]
		public uint DropsWeight
		{
			get
			{
				return _MONSTER_GROWTH_LV.DropsWeight;
			}
		}
		[System.ComponentModel.Description("Buff表")]
		public List<string> BuffList
		{
			get
			{
				return _MONSTER_GROWTH_LV.BuffList;
			}
		}
		[System.ComponentModel.Description("怪物积分")]
		public uint MonsterPoint
		{
			get
			{
				return _MONSTER_GROWTH_LV.MonsterPoint;
			}
		}
		[System.ComponentModel.Description("怪物技能伤害{结构体名字，千分比伤害，值伤害}")]
		public List<BeldeVia.Deploy.SkillAttack> SkillAttack
		{
			get
			{
				return _MONSTER_GROWTH_LV.SkillAttack;
			}
		}
		#endregion
		#endregion

	#endregion

}
}
