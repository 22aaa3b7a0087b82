/*
 * Wraps one owned equipment item for the bag, equip, sort and growth interfaces. It stores only a
 * resource key, a growth-level key, a stack count and a bonus rate, and reads everything else from
 * the static tables held by DataContainer. Four Get_ methods load the equipment row, the level
 * row, the suit row and the suit-attribute row on first use and cache them in private fields, and
 * the pass-through properties read those rows. The suit lookups chain: the suit row is keyed by
 * the equipment row's SuitId, and the suit-attribute row by the suit row's Attribute. Upgrade is
 * the only member that moves the level key, and it refreshes the cached level row in the same
 * step.
 */
namespace BeldeVia
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using BeldeVia.Deploy;
    using global::System.ComponentModel;

    /// <summary>
    /// The item's own state is the key pair resID and equipLvID plus amount and addIntensifyRate.
    /// The four table rows derived from those keys are cached next to them and are filled only when
    /// first needed.
    /// </summary>
    public class EquipmentDataEntity :IBaseDataItem, IBagItem, IEquipable, IEquipSort,IGrowableLevel, IGrowableStarLevel
    {
        #region 原始数据

        /// <summary>
        /// 静态数据
        /// </summary>
        private Equipment _baseData;

        /// <summary>
        /// 等级数据
        /// </summary>
        private Equipment_Groth_Lv _basegrouplv;

        /// <summary>
        /// 套装数据
        /// </summary>
        private BeldeVia.Deploy.Suit _basesuit;

        /// <summary>
        /// 套装属性数据
        /// </summary>
        private SuitAttribute _basesuitattribute;


        /// <summary>
        /// equipment id
        /// </summary>
        private string resID;


        /// <summary>
        /// equipment lv id
        /// </summary>
        private uint equipLvID;
        
        /// <summary>
        /// 数量
        /// </summary>
        private int amount;


        /// <summary>
        /// 额外强化概率
        /// </summary>
        private int addIntensifyRate;

        /// <summary>
        /// Only stores keys and counters and reads no table, so an invalid key shows up only when a
        /// Get_ method or a pass-through property first runs.
        /// </summary>
        public EquipmentDataEntity(string resId, uint equipLvId, int amount, int addintensifyrate = 0)
        {
            this.resID = resId;
            this.equipLvID = equipLvId;
            this.amount = amount;
            this.addIntensifyRate = addintensifyrate;
            // Takes the current value of the static counter and then increments it, so instances
            // get 0, 1, 2 and so on in construction order; the UniqueID setter can overwrite the
            // value later.
            this.uniqueID = i++;
        }

        /// <summary>
        /// Shared by every instance and never reset, so numbering continues across all
        /// EquipmentDataEntity objects created in the process.
        /// </summary>
        private static int i = 0;

        #endregion

        #region 接口实现

        #region IEquipSort
        /// <summary>
        /// Explicit IEquipSort members forward to the public EquipLevel and Part, which read the
        /// equipment row.
        /// </summary>
        uint IEquipSort.EquipLevel
        {
            get { return EquipLevel; }
        }

        uint IEquipSort.Part
        {
            get { return Part; }
        }

        #endregion

        #region IBaseEquipment

        /// <summary>
        /// 装备进阶等级
        /// </summary>
        public string IntensifyLevel
        {
            // Shows the level row's Level minus one, and shows the first level as an empty string:
            // Level 1 gives "", and Level 4 gives "3".
            get { return Get_Equipment_Groth_Lv().Level - 1 == 0 ? string.Empty : (Get_Equipment_Groth_Lv().Level - 1).ToString(); }
        }

        /// <summary>
        /// 是否为最大等级
        /// </summary>
        public bool IsMaxLevel
        {
            // Compares the equipment row's MaxLevel with the current level row's Level; for
            // example, MaxLevel 10 with Level 10 gives true.
            get { return Get_Equipment().MaxLevel == Get_Equipment_Groth_Lv().Level ? true : false; }
        }

        /// <summary>
        /// Extra enhancement chance carried by this item; Upgrade sets it back to 0.
        /// </summary>
        public int AddIntensifyRate
        {
            get
            {
                return addIntensifyRate;
            }

            set
            {
                addIntensifyRate = value;
            }
        }

        #endregion

        #region IBagItem

        private int uniqueID;
        /// <summary>
        /// Starts as the construction-order number from the static counter, and callers may replace
        /// it.
        /// </summary>
        public int UniqueID
        {
            get { return uniqueID; }

            set { uniqueID = value; }
        }

        public string ResID
        {
            get { return resID; }
        }

        public DataType ItemType
        {
            // Always the equipment data type, whatever the table row contains.
            get { return DataType.Equipmnet; }
        }

        /// <summary>
        /// Read-only here; the count changes only through UpdateAmount.
        /// </summary>
        public int Amount
        {
            get
            {
                return amount;
            }
        }

        #endregion
        #endregion

        #region 不透明包装

        public uint EquipLvID
        {
            get { return equipLvID; }
        }

       #region 加载强化数据

        /// <summary>
        /// Loads the equipment row keyed by resID on the first call and returns the cached row
        /// after that. resID is assigned only in the constructor, so this cache never needs
        /// refreshing.
        /// </summary>
        public Equipment Get_Equipment()
        {
            if (_baseData == null)
            {
                _baseData=DataContainer<string, Equipment>.Instance[resID];
            }
            return _baseData;
        }


        /// <summary>
        /// Loads the growth-level row keyed by equipLvID on the first call. Upgrade overwrites the
        /// cached row whenever the key moves, so this method keeps returning the row for the
        /// current key.
        /// </summary>
        public Equipment_Groth_Lv Get_Equipment_Groth_Lv()
        {
            if (_basegrouplv == null)
            {
                _basegrouplv = DataContainer<uint, Equipment_Groth_Lv>.Instance[equipLvID];
            }
            return _basegrouplv;
        }

        /// <summary>
        /// The key comes from SuitId, which reads through Get_Equipment, so this call loads the
        /// equipment row first if it is not cached yet.
        /// </summary>
        public Suit Get_Suit()
        {
            if (_basesuit == null)
            {
                _basesuit = DataContainer<string, Suit>.Instance[this.SuitId];
            }
            return _basesuit;
        }

        /// <summary>
        /// Resolved in two hops: Attribute reads the suit row, loading it through Get_Suit if
        /// needed, and its value keys the suit-attribute table.
        /// </summary>
        public SuitAttribute Get_SuitAttribute()
        {
            if (_basesuitattribute == null)
            {
                _basesuitattribute = DataContainer<uint, SuitAttribute>.Instance[this.Attribute];
            }
            return _basesuitattribute;
        }

        #endregion

        #region Other
        /// <summary>
        /// 更新数量
        /// </summary>
        /// <param name="val">增或减</param>
        public void UpdateAmount(int val)
        {
            // Adds val, which may be negative, and then clamps at zero: amount 3 with val -5 ends
            // at 0, not -2.
            amount += val;

            if (amount<0)
            {
                amount = 0;
            }
        }

        public void Upgrade(int i = 1)
        {
            // Treats the next level as the row whose id is i greater: id 1005 with i = 2 loads row
            // 1007. The bonus rate is cleared and the cached level row is replaced right after, so
            // level-based properties follow the new key at once.
            equipLvID = equipLvID + (uint)i;
            //如果升级 就把强化 等级重置为0
            addIntensifyRate = 0;
            //同时更改数据.
            _basegrouplv= DataContainer< uint, Equipment_Groth_Lv>.Instance[equipLvID];
        }
        #endregion

        #endregion


        #region 怎么获取

        #region IEquipable

        public uint EquipType
        {
            get
            {
                // Type is stored as text in the equipment row; uint.Parse converts it and throws
                // if the text is not a plain unsigned number.
                return uint.Parse(this.Type);
            }
        }

        public QualityType Quality
        {
            get
            {
                // Casts QualityValue to int and then to the QualityType enum, so the enum values
                // must match the table's quality numbering.
                return (QualityType)(int)QualityValue;
            }
        }

        #endregion

        #region IGrowableLevel
        public uint CurrentLevel
        {
            // Read from the cached level row, so the value follows Upgrade.
            get { return Get_Equipment_Groth_Lv().Level; }
        }
        #endregion

        #region IGrowableStarLevel
        public uint CurrentStarLevel
        {
            // Star level belongs to the static equipment row, so it does not change when the item
            // is upgraded.
            get { return StarLevel; }
        }

        #endregion

        #endregion

        #region 透明封装
		
		/// <summary>
		/// Equipment
		/// </summary>
		[DescriptionAttribute("Equipment")]
		public BeldeVia.Deploy.Equipment _Equipment
		{
			// Every pass-through property below reads through one of these four accessors, so the
			// first read of any of them triggers the matching table load.
			get { return this.Get_Equipment(); }
		}
		
		/// <summary>
		/// Equipment_Groth_Lv
		/// </summary>
		[DescriptionAttribute("Equipment_Groth_Lv")]
		public BeldeVia.Deploy.Equipment_Groth_Lv _Equipment_Groth_Lv
		{
			get { return this.Get_Equipment_Groth_Lv(); }
		}
		
		/// <summary>
		/// Suit
		/// </summary>
		[DescriptionAttribute("Suit")]
		public BeldeVia.Deploy.Suit _Suit
		{
			get { return this.Get_Suit(); }
		}
		
		/// <summary>
		/// SuitAttribute
		/// </summary>
		[DescriptionAttribute("SuitAttribute")]
		public BeldeVia.Deploy.SuitAttribute _SuitAttribute
		{
			get { return this.Get_SuitAttribute(); }
		}

		/// <summary>
		/// 装备ID
		/// </summary>
		[DescriptionAttribute("装备ID")]
		public string ID
		{
			get { return this._Equipment.ID; }
		}

		/// <summary>
		/// 装备名字
		/// </summary>
		[DescriptionAttribute("装备名字")]
		public string Name
		{
			get { return this._Equipment.Name; }
		}

		/// <summary>
		/// 背包ICON
		/// </summary>
		[DescriptionAttribute("背包ICON")]
		public string BagIcon
		{
			get { return this._Equipment.BagIcon; }
		}

		/// <summary>
		/// 装备类型1：装备2.道具   3.碎片 4.合成材料      5.强化材料
		/// </summary>
		[DescriptionAttribute("装备类型1：装备2.道具   3.碎片 4.合成材料      5.强化材料")]
		public string Type
		{
			get { return this._Equipment.Type; }
		}

		/// <summary>
		/// 品质0；白色1；绿色2；蓝色3；紫色4；橙色
		/// </summary>
		[DescriptionAttribute("品质0；白色1；绿色2；蓝色3；紫色4；橙色")]
		public uint QualityValue
		{
			get { return this._Equipment.QualityValue; }
		}

		/// <summary>
		/// 装备星级
		/// </summary>
		[DescriptionAttribute("装备星级")]
		public uint StarLevel
		{
			get { return this._Equipment.StarLevel; }
		}

		/// <summary>
		/// 装备部位 1=头盔2=护甲3=手套4=护腕5=护膝6=战靴7=戒指8=项链
		/// </summary>
		[DescriptionAttribute("装备部位 1=头盔2=护甲3=手套4=护腕5=护膝6=战靴7=戒指8=项链")]
		public uint Part
		{
			get { return this._Equipment.Part; }
		}

		/// <summary>
		/// 装备等级
		/// </summary>
		[DescriptionAttribute("装备等级")]
		public uint EquipLevel
		{
			get { return this._Equipment.EquipLevel; }
		}

		/// <summary>
		/// 初始强化等级
		/// </summary>
		[DescriptionAttribute("初始强化等级")]
		public uint InitialLevel
		{
			get { return this._Equipment.InitialLevel; }
		}

		/// <summary>
		/// 最大强化等级
		/// </summary>
		[DescriptionAttribute("最大强化等级")]
		public uint MaxLevel
		{
			get { return this._Equipment.MaxLevel; }
		}

		/// <summary>
		/// 最大堆叠数量
		/// </summary>
		[DescriptionAttribute("最大堆叠数量")]
		public uint StackNumber
		{
			get { return this._Equipment.StackNumber; }
		}

		/// <summary>
		/// 等级成长表索引头
		/// </summary>
		[DescriptionAttribute("等级成长表索引头")]
		public uint LevelGrowthIndex
		{
			get { return this._Equipment.LevelGrowthIndex; }
		}

		/// <summary>
		/// 武器ID（当装备对应武器改件时生效
		/// </summary>
		[DescriptionAttribute("武器ID（当装备对应武器改件时生效")]
		public string WeaponID
		{
			get { return this._Equipment.WeaponID; }
		}

		/// <summary>
		/// 装备作为强化材料时消耗的金钱数量
		/// </summary>
		[DescriptionAttribute("装备作为强化材料时消耗的金钱数量")]
		public uint Cost
		{
			get { return this._Equipment.Cost; }
		}

		/// <summary>
		/// 强化失败后可提供的基础强化概率加成（千分比）
		/// </summary>
		[DescriptionAttribute("强化失败后可提供的基础强化概率加成（千分比）")]
		public uint FailRate
		{
			get { return this._Equipment.FailRate; }
		}

		/// <summary>
		/// 套装ID（不填代表不是套装）
		/// </summary>
		[DescriptionAttribute("套装ID（不填代表不是套装）")]
		public string SuitId
		{
			get { return this._Equipment.SuitId; }
		}

		/// <summary>
		/// 合成所需数量
		/// </summary>
		[DescriptionAttribute("合成所需数量")]
		public uint ChipNumber
		{
			get { return this._Equipment.ChipNumber; }
		}

		/// <summary>
		/// 合成装备ID
		/// </summary>
		[DescriptionAttribute("合成装备ID")]
		public string ChipEquipID
		{
			get { return this._Equipment.ChipEquipID; }
		}

		/// <summary>
		/// 物品描述
		/// </summary>
		[DescriptionAttribute("物品描述")]
		public string ItemDesc
		{
			get { return this._Equipment.ItemDesc; }
		}

		/// <summary>
		/// 成长索引
		/// </summary>
		[DescriptionAttribute("成长索引")]
		public uint ID__Equipment_Groth_Lv
		{
			// The properties from here through BuffList read the level row, so their values change
			// after Upgrade; the equipment-row properties above do not change.
			get { return this._Equipment_Groth_Lv.ID; }
		}

		/// <summary>
		/// 装备ID
		/// </summary>
		[DescriptionAttribute("装备ID")]
		public string EquipmentID
		{
			get { return this._Equipment_Groth_Lv.EquipmentID; }
		}

		/// <summary>
		/// 等级
		/// </summary>
		[DescriptionAttribute("等级")]
		public uint Level
		{
			get { return this._Equipment_Groth_Lv.Level; }
		}

		/// <summary>
		/// 升级消耗金钱
		/// </summary>
		[DescriptionAttribute("升级消耗金钱")]
		public uint Gold
		{
			get { return this._Equipment_Groth_Lv.Gold; }
		}

		/// <summary>
		/// 战斗力
		/// </summary>
		[DescriptionAttribute("战斗力")]
		public uint FightPoint
		{
			get { return this._Equipment_Groth_Lv.FightPoint; }
		}

		/// <summary>
		/// 出售价格
		/// </summary>
		[DescriptionAttribute("出售价格")]
		public uint Price
		{
			get { return this._Equipment_Groth_Lv.Price; }
		}

		/// <summary>
		/// Buff列表属性通过buff实现
		/// </summary>
		[DescriptionAttribute("Buff列表属性通过buff实现")]
		public List<string> BuffList
		{
			get { return this._Equipment_Groth_Lv.BuffList; }
		}

		/// <summary>
		/// 套装ID
		/// </summary>
		[DescriptionAttribute("套装ID")]
		public string ID__Suit
		{
			// The suit properties load the suit row through SuitId on their first read.
			get { return this._Suit.ID; }
		}

		/// <summary>
		/// 套装名字
		/// </summary>
		[DescriptionAttribute("套装名字")]
		public string Name__Suit
		{
			get { return this._Suit.Name; }
		}

		/// <summary>
		/// 套装件数
		/// </summary>
		[DescriptionAttribute("套装件数")]
		public uint Num
		{
			get { return this._Suit.Num; }
		}

		/// <summary>
		/// 激活条件
		/// </summary>
		[DescriptionAttribute("激活条件")]
		public List<string> Active__Suit
		{
			get { return this._Suit.Active; }
		}

		/// <summary>
		/// 套装属性索引
		/// </summary>
		[DescriptionAttribute("套装属性索引")]
		public uint Attribute
		{
			get { return this._Suit.Attribute; }
		}

		/// <summary>
		/// 搜集套装奖励物品id列表
		/// </summary>
		[DescriptionAttribute("搜集套装奖励物品id列表")]
		public List<string> CollectSuitRewardIdList
		{
			get { return this._Suit.CollectSuitRewardIdList; }
		}

		/// <summary>
		/// 搜集套装奖励物品数量列表
		/// </summary>
		[DescriptionAttribute("搜集套装奖励物品数量列表")]
		public List<uint> CollectSuitRewardAmountList
		{
			get { return this._Suit.CollectSuitRewardAmountList; }
		}

		/// <summary>
		/// 排序(从小到大)
		/// </summary>
		[DescriptionAttribute("排序(从小到大)")]
		public uint Sort
		{
			get { return this._Suit.Sort; }
		}

		/// <summary>
		/// ID
		/// </summary>
		[DescriptionAttribute("ID")]
		public uint ID__SuitAttribute
		{
			// These read the suit-attribute row, which is reached through the suit row's
			// Attribute, so reading any of them can load up to three tables.
			get { return this._SuitAttribute.ID; }
		}

		/// <summary>
		/// 套装ID
		/// </summary>
		[DescriptionAttribute("套装ID")]
		public string SuitId__SuitAttribute
		{
			get { return this._SuitAttribute.SuitId; }
		}

		/// <summary>
		/// 激活条件
		/// </summary>
		[DescriptionAttribute("激活条件")]
		public uint Active__SuitAttribute
		{
			get { return this._SuitAttribute.Active; }
		}

		/// <summary>
		/// 属性描述
		/// </summary>
		[DescriptionAttribute("属性描述")]
		public string Describe
		{
			get { return this._SuitAttribute.Describe; }
		}

		/// <summary>
		/// 属性列表
		/// </summary>
		[DescriptionAttribute("属性列表")]
		public List<string> Buff
		{
			get { return this._SuitAttribute.Buff; }
		}

		/// <summary>
		/// 武器ID（当套装属性对应武器时生效）
		/// </summary>
		[DescriptionAttribute("武器ID（当套装属性对应武器时生效）")]
		public List<string> WeaponID__SuitAttribute
		{
			get { return this._SuitAttribute.WeaponID; }
		}

		#endregion
    }
}
