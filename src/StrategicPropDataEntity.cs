/*
 * Wraps one strategic prop item, addressed by a resource ID, and exposes its config row and the
 * weapon it fires as item properties. The STRATEGIC_PROP row is fetched from the global container
 * on first read and cached until ResID changes. The WeaponDataEntity is built once, on first need,
 * from the row's WeaponResID, so any weapon-based value also triggers the row lookup. Bag-facing
 * values such as count, price and equip state are fixed constants here.
 */
namespace BeldeVia
{
    using System;
    using System.ComponentModel;
    using VALLANIA;
    using BeldeVia.Deploy;

    public class StrategicPropDataEntity : IBaseDataItem, IBagItem, IEquipable
    {
        /// <summary>
        /// Cached config row; null means it has not been looked up yet or a ResID change has
        /// invalidated it.
        /// </summary>
        private STRATEGIC_PROP _baseData;
        private string _ID;
        /// <summary>
        /// Built lazily by InternalWeaponData and kept for the life of this object.
        /// </summary>
        private WeaponDataEntity _internalWeaponData;

        public StrategicPropDataEntity(ulong bagID, string resID, uint time)
        {
            this.BagID = bagID;
            this._ID = resID;
            this.ValidTime = time;
        }

        /// <summary>
        /// Maps the bag record's id, itemid and expiringDate onto BagID, ResID and ValidTime.
        /// </summary>
        public StrategicPropDataEntity(DT_AVATAR_ITEM item) : this(item.id, item.itemid, item.expiringDate)
        {
        }

        /// <summary>
        /// Leaves BagID at its default of 0 and sets a fixed ValidTime of 30.
        /// </summary>
        public StrategicPropDataEntity(string resID)
        {
            this._ID = resID;
            this.ValidTime = 30u;
        }

        /// <summary>
        /// Looks the row up by ResID only when the cache is empty, so a ResID absent from the
        /// container surfaces on the first property read rather than at construction.
        /// </summary>
        private STRATEGIC_PROP Get_STRATEGIC_PROP()
        {
            if (this._baseData == null)
            {
                this._baseData = DataContainer<string, STRATEGIC_PROP>.Instance[this.ResID];
            }
            return this._baseData;
        }

        public ulong BagID { get; set; }

        public string ResID
        {
            get
            {
                return this._ID;
            }
            set
            {
                // An ID change is refused once BagID differs from BagReversedID.Unused, so a prop
                // tracked under a bag slot keeps its identity; assigning the same ID is always
                // allowed.
                if ((this._ID != value) && (this.BagID != BagReversedID.Unused))
                {
                    throw new Exception("do not change the managed prop's id!");
                }
                if (this._ID != value)
                {
                    this._ID = value;
                    // Dropping the cached row makes the next property read fetch the row for the
                    // new ID.
                    this._baseData = null;
                }
            }
        }

        public QualityType Quality
        {
            get
            {
                // Casts the numeric quality from the config row directly onto the enum.
                return (QualityType)this.QualityValue;
            }
        }

        public DataType ItemType
        {
            get
            {
                return DataType.StrategicProp;
            }
        }

        public uint CurrentNumber
        {
            get
            {
                return 1;
            }
        }

        public uint GetExpOfProvide(DataType targetType)
        {
            return this.InternalWeaponData.GetExpOfProvide(targetType);
        }

        public uint Price
        {
            get
            {
                return 0;
            }
        }

        public uint NumberOfUse
        {
            get
            {
                // Total shots are the weapon's MaxMagazineNum.TargetType times its
                // MagazineBullets, so values of 3 and 30 give 90.
                return (this.InternalWeaponData.MaxMagazineNum.TargetType * this.InternalWeaponData.MagazineBullets);
            }
        }

        public uint ValidTime { get; set; }

        public WeaponDataEntity InternalWeaponData
        {
            get
            {
                if (this._internalWeaponData == null)
                {
                    // WeaponResID reads the config row, so this first access also performs the row
                    // lookup if it has not happened yet.
                    this._internalWeaponData = new WeaponDataEntity(this.WeaponResID);
                }
                return this._internalWeaponData;
            }
        }

        public bool isEquiped
        {
            get
            {
                return false;
            }
        }

        public uint FightPoint
        {
            get
            {
                return this.InternalWeaponData.FightPoint;
            }
        }

        /// <summary>
        /// Each Description-tagged property below reads one field of the cached config row through
        /// Get_STRATEGIC_PROP.
        /// </summary>
        [Description("STRATEGIC_PROP")]
        public STRATEGIC_PROP _STRATEGIC_PROP
        {
            get
            {
                return this.Get_STRATEGIC_PROP();
            }
        }

        [Description("ID")]
        public string ID
        {
            get
            {
                return this._STRATEGIC_PROP.ID;
            }
        }

        [Description("类型")]
        public StrategicType Type
        {
            get
            {
                return this._STRATEGIC_PROP.Type;
            }
        }

        [Description("名字")]
        public string Name
        {
            get
            {
                return this._STRATEGIC_PROP.Name;
            }
        }

        [Description("描述")]
        public string Description
        {
            get
            {
                return this._STRATEGIC_PROP.Description;
            }
        }

        [Description("背包Icon")]
        public string BagIcon
        {
            get
            {
                return this._STRATEGIC_PROP.BagIcon;
            }
        }

        [Description("品质")]
        public uint QualityValue
        {
            get
            {
                return this._STRATEGIC_PROP.QualityValue;
            }
        }

        [Description("堆叠数量")]
        public uint StackNumber
        {
            get
            {
                return this._STRATEGIC_PROP.StackNumber;
            }
        }

        [Description("武器配置表")]
        public string WeaponResID
        {
            get
            {
                return this._STRATEGIC_PROP.WeaponResID;
            }
        }

        [Description("机甲配置表")]
        public string GundamResID
        {
            get
            {
                return this._STRATEGIC_PROP.GundamResID;
            }
        }

        [Description("CD时间")]
        public uint UseCD
        {
            get
            {
                return this._STRATEGIC_PROP.UseCD;
            }
        }

        [Description("钻石价格")]
        public uint DiamondPrice
        {
            get
            {
                return this._STRATEGIC_PROP.DiamondPrice;
            }
        }

        [Description("购买数量")]
        public uint Num
        {
            get
            {
                return this._STRATEGIC_PROP.Num;
            }
        }
    }
}
