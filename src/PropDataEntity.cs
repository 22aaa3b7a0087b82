/*
 * Holds one bag item (bag ID, resource ID and count) and gets its static PROP record from
 * DataContainer by ResID, caching it after the first lookup. All the display properties below read
 * through that cache. Changing ResID clears the cache, but only items whose BagID is
 * BagReversedID.Unused may change it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BeldeVia.Deploy;
using UnityEngine;

namespace BeldeVia
{
	/// <summary>
	/// 道具依托基本数据
	/// </summary>
	public class PropDataEntity : IBaseDataItem, IBagItem
	{
		public PropDataEntity(ulong _bagID,string _itemID,uint _number)
		{
			_ID = _itemID;
			BagID = _bagID;
			CurrentNumber = _number;
		}

		public PropDataEntity(VALLANIA.DT_AVATAR_ITEM item)
			:this(item.id,item.itemid,item.num)
		{}

		/// <summary>
		/// An item made here has BagID Unused, so its ResID can still be changed.
		/// </summary>
		public PropDataEntity(string _itemID,uint _number)
			:this(BagReversedID.Unused,_itemID,_number)
		{}

		#region 与服务器沟通字段

		public ulong BagID { get; set; }

		private	string	_ID;
		public string ResID
		{
			get{return _ID;}
			set
			{
			    // Setting the same ID again never throws; only a different ID on an item with a
			    // real BagID does.
			    if (_ID != value && BagID != BagReversedID.Unused)
			    {
			        throw new Exception("do not change the managed prop's id!");
			    }
                if (_ID != value)
				{
					_ID = value;
					// Dropping the cache makes the next property read look up the new ID.
					_baseData = null;
				}
			}
		}

		public QualityType Quality
		{
			// QualityValue comes from PROP, so this triggers the lookup.
			get { return (QualityType)(int)QualityValue; }
		}

		public DataType ItemType { get { return DataType.Prop; } }

		public uint CurrentNumber
		{
			get;
			set;
		}

		#endregion

		#region 必须有的字段

		public uint GetExpOfProvide(DataType targetType)  {	return 0;}

        public uint Price { get { return 0; } }
        #endregion

        #region 可能有的字段
        private PROP _baseData;


		
		[Description("PROP")]
		public PROP _PROP
		{
			get{return Get_PROP();}
		}

		[Description("道具ID编号")]
		public string ID
		{
			get{return _PROP.ID;}
		}

		[Description("品质")]
		public uint QualityValue
		{
			get{return _PROP.QualityValue;}
		}

		[Description("")]
		public string Name
		{
			get{return _PROP.Name;}
		}

		[Description("道具简述")]
		public string	Description
		{
			get{return _PROP.Description;}
		}

		[Description("道具icon")]
		public string BagIcon
		{
			get{return _PROP.BagIcon;}
		}

		[Description("道具模型")]
		public string Prefab
		{
			get{return _PROP.Prefab;}
		}

		[Description("堆叠数量")]
		public uint StackNumber
		{
			get{return _PROP.StackNumber;}
		}

        [Description("掉落物品信息")]
        public List<DropMsg> DropMsgs { get { return _PROP.DropMsgs; } }
		#endregion
		private PROP Get_PROP()
		{
			// A null result is not cached, so the lookup is tried again on the next call.
			if (_baseData == null)
			{
				_baseData = DataContainer<string, PROP>.Instance[ResID];
			}
			return _baseData;
		}
	}
}
