/*
 * Wraps one lottery table entry. Only the resource id is stored; Get_LOTTERY fetches the LOTTERY
 * row from DataContainer on first access and caches it, and every pass-through property then reads
 * that cached row.
 */
namespace BeldeVia
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using BeldeVia.Deploy;
    using global::System.ComponentModel;
    
    public class LotteryDataEntity
    {
        #region 原始数据

        /// <summary>
        /// 静态数据
        /// </summary>
        private LOTTERY _baseData;

        private string resID;



        /// <summary>
        /// Reads no table, so a bad id shows up only on the first property read.
        /// </summary>
        public LotteryDataEntity(string resID)
        {
            this.resID = resID;
        }

        #region 加载强化数据

        /// <summary>
        /// resID is set only in the constructor, so the cached row stays valid for the life of the
        /// object.
        /// </summary>
        private LOTTERY Get_LOTTERY()
        {
            if (_baseData == null)
            {
                _baseData = DataContainer<string, LOTTERY>.Instance[resID];
            }
            return _baseData;
        }

        #endregion

        #endregion

        #region 透明封装
		
		/// <summary>
		/// LOTTERY
		/// </summary>
		[DescriptionAttribute("LOTTERY")]
		public BeldeVia.Deploy.LOTTERY _LOTTERY
		{
			// Public entry point to the lazily loaded row; each property below reads through it.
			get { return this.Get_LOTTERY(); }
		}

		/// <summary>
		/// ID编号
		/// </summary>
		[DescriptionAttribute("ID编号")]
		public string ID
		{
			get { return this._LOTTERY.ID; }
		}

		/// <summary>
		/// 抽奖名字
		/// </summary>
		[DescriptionAttribute("抽奖名字")]
		public string Name
		{
			get { return this._LOTTERY.Name; }
		}

		/// <summary>
		/// 抽奖类型：1，金币抽2.钻石抽
		/// </summary>
		[DescriptionAttribute("抽奖类型：1，金币抽2.钻石抽")]
		public uint Type
		{
			get { return this._LOTTERY.Type; }
		}

		/// <summary>
		/// 抽奖消耗货币数量
		/// </summary>
		[DescriptionAttribute("抽奖消耗货币数量")]
		public uint Cost
		{
			get { return this._LOTTERY.Cost; }
		}

		/// <summary>
		/// 抽取次数，用于计算抽宝箱次数与累计次数
		/// </summary>
		[DescriptionAttribute("抽取次数，用于计算抽宝箱次数与累计次数")]
		public uint Times
		{
			get { return this._LOTTERY.Times; }
		}

		/// <summary>
		/// 累计次数（用于触发特殊宝箱），0代表不累计
		/// </summary>
		[DescriptionAttribute("累计次数（用于触发特殊宝箱），0代表不累计")]
		public uint TotalTimes
		{
			// Copied straight from the row; this class applies no rule of its own to the zero
			// case.
			get { return this._LOTTERY.TotalTimes; }
		}

		/// <summary>
		/// 抽奖描述（钻石抽奖仅需填10连抽的描述）
		/// </summary>
		[DescriptionAttribute("抽奖描述（钻石抽奖仅需填10连抽的描述）")]
		public string Describe
		{
			get { return this._LOTTERY.Describe; }
		}

		/// <summary>
		/// 宝箱配置，填写物品表ID
		/// </summary>
		[DescriptionAttribute("宝箱配置，填写物品表ID")]
		public string Box
		{
			get { return this._LOTTERY.Box; }
		}

		/// <summary>
		/// 特殊宝箱配置，填写物品表ID
		/// </summary>
		[DescriptionAttribute("特殊宝箱配置，填写物品表ID")]
		public string SpecialBox
		{
			get { return this._LOTTERY.SpecialBox; }
		}

		#endregion
    }
}
