/*
 * Represents a stack of one material in the bag, made of a bag slot id, a resource id and a held
 * count, with the MATERIAL table row for that id loaded lazily and cached. Changing ResID drops
 * the cached row, so the next read reloads it for the new id. Two helpers decide how much
 * experience the material gives a role or a weapon: they combine the row's base Exp with its
 * ExtraExp bonus when the bonus targets that kind of user.
 */
namespace BeldeVia
{
    using BeldeVia.Deploy;
    using VALLANIA;
    using System.ComponentModel;

    public class MaterialDataEntity :IBaseDataItem, IBagItem
    {
        #region Original Data

        private string _resID;

        /// <summary>
        /// 静态数据
        /// </summary>
        private MATERIAL _baseData;

        /// <summary>
        /// ResID is assigned through its setter; on a new object the cache is still empty, so the
        /// setter just stores the id.
        /// </summary>
        public MaterialDataEntity(ulong bagID, string resID, uint number)
        {
            this.BagID = bagID;

            this.ResID = resID;

            CurrentNumber = number;
        }

        /// <summary>
        /// Maps the record's id, itemid and num onto BagID, ResID and CurrentNumber through the
        /// main constructor.
        /// </summary>
        public MaterialDataEntity(DT_AVATAR_ITEM item)
            : this(item.id, item.itemid, item.num)
        {

        }

        #endregion

        #region IBaseDataItem
        public string ResID
        {
            get
            {
                return _resID;
            }
            set
            {
                // Only a different id clears the cache; setting the same id keeps the row that is
                // already loaded.
                if (_resID != value)
                {
                    _resID = value;
                    _baseData = null;
                }
            }
        }
        #endregion

        #region 加载强化数据

        /// <summary>
        /// Reads the key through ResID on each load, so after a ResID change the cleared cache
        /// makes this fetch the row for the new id.
        /// </summary>
        private MATERIAL Get_MATERIAL()
        {
            if (_baseData == null)
            {
                _baseData = DataContainer<string, MATERIAL>.Instance[ResID];
            }
            return _baseData;
        }

        #endregion

        #region IBaseDataItem
        
        public ulong BagID { get; set; }
        #endregion

        #region IItemEquipable
        public QualityType Quality
        {
            get
            {
                // Casts the row's uint quality to int and then to QualityType.
                return (QualityType)(int)QualityValue;
            }
        }

        public DataType ItemType
        {
            get
            {
                return DataType.Material;
            }
        }

        #endregion

        #region IBagItem

        /// <summary>
        /// 拥有的数量
        /// </summary>
        public uint CurrentNumber
        {
            get;
            set;
        }

        #endregion

        #region 物品公共方法
        /// <summary>
        /// 获取可提供的使用者Exp量
        /// </summary>
        /// <param name="targetType">使用者类型</param>
        public uint GetExpOfProvide(DataType targetType)
        {
            // Materials that are not upgrade materials return 0. For upgrade materials the base
            // Exp always counts, and ExtraExp.Value is added when its TargetType matches the user:
            // 3 for a role, 0 for any of the three weapon kinds. Example: Exp 100 with ExtraExp
            // {TargetType 3, Value 50} gives 150 for a role and 100 for a weapon, and any other
            // target type gets only the base Exp.
            uint exp = 0;

            if (MaterialType == MaterialType.Upgrade)
            {
                exp = Exp;
                switch (targetType)
                {
                    case DataType.Role:
                        if (ExtraExp.TargetType == 3)
                        {
                            exp += ExtraExp.Value;
                        }
                        break;
                    case DataType.WeaponPri:
                    case DataType.WeaponSec:
                    case DataType.WeaponBase:
                        if (ExtraExp.TargetType == 0)
                        {
                            exp += ExtraExp.Value;
                        }
                        break;
                }
            }

            return exp;
        }



        /// <summary>
        /// 判断是否为经验特供
        /// </summary>
        /// <param name="targetType">使用者类型</param>
        public bool IsSpecialExpProvider(DataType targetType)
        {
            // Uses the same matching rule as GetExpOfProvide, so it is true exactly when that
            // method would add the extra bonus; target types other than role and the three weapon
            // kinds return false.
            if (MaterialType != MaterialType.Upgrade)
            {
                return false;
            }

            bool ret = false;

            switch (targetType)
            {
                case DataType.Role:
                    ret = ExtraExp.TargetType == 3;
                    break;
                case DataType.WeaponPri:
                case DataType.WeaponSec:
                case DataType.WeaponBase:
                    ret = ExtraExp.TargetType == 0;
                    break;
            }
            return ret;
        }
        #endregion

        #region 透明封装

		/// <summary>
		/// MATERIAL
		/// </summary>
		[DescriptionAttribute("MATERIAL")]
		public BeldeVia.Deploy.MATERIAL _MATERIAL
		{
			get { return this.Get_MATERIAL(); }
		}

		/// <summary>
		/// ID
		/// </summary>
		[DescriptionAttribute("ID")]
		public string ID
		{
			get { return this._MATERIAL.ID; }
		}

		/// <summary>
		/// 材料类型
		/// </summary>
		[DescriptionAttribute("材料类型")]
		public MaterialType MaterialType
		{
			get { return this._MATERIAL.MaterialType; }
		}

		/// <summary>
		/// 名称
		/// </summary>
		[DescriptionAttribute("名称")]
		public string Name
		{
			get { return this._MATERIAL.Name; }
		}

		/// <summary>
		/// 描述
		/// </summary>
		[DescriptionAttribute("描述")]
		public string Description
		{
			get { return this._MATERIAL.Description; }
		}

		/// <summary>
		/// 品质
		/// </summary>
		[DescriptionAttribute("品质")]
		public uint QualityValue
		{
			get { return this._MATERIAL.QualityValue; }
		}

		/// <summary>
		/// 图标
		/// </summary>
		[DescriptionAttribute("图标")]
		public string BagIcon
		{
			get { return this._MATERIAL.BagIcon; }
		}

		/// <summary>
		/// 堆叠数量
		/// </summary>
		[DescriptionAttribute("堆叠数量")]
		public uint StackNumber
		{
			get { return this._MATERIAL.StackNumber; }
		}

		/// <summary>
		/// 提供的经验
		/// </summary>
		[DescriptionAttribute("提供的经验")]
		public uint Exp
		{
			get { return this._MATERIAL.Exp; }
		}

		/// <summary>
		/// 额外提供的经验
		/// </summary>
		[DescriptionAttribute("额外提供的经验")]
		public ExtraExpInfo ExtraExp
		{
			// Holds the bonus target code and amount that the two exp helpers above read.
			get { return this._MATERIAL.ExtraExp; }
		}

		/// <summary>
		/// 出售单价
		/// </summary>
		[DescriptionAttribute("出售单价")]
		public uint Price
		{
			get { return this._MATERIAL.Price; }
		}

		/// <summary>
		/// {材料数量,{映射表ID,数量}}
		/// </summary>
		[DescriptionAttribute("{材料数量,{映射表ID,数量}}")]
		public ComposeInfo ComposeInfo
		{
			get { return this._MATERIAL.ComposeInfo; }
		}

        #endregion
    }
}
