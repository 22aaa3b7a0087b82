/*
 * Builds one row of the boss special-coin daily-copy list from a KillBossGetSpecialCoinCopy
 * record. It works in the same order as the equipment row: widget lookup, message subscription,
 * then static binding of the type icon, background and drop children. RefreshData applies the lock
 * texture, the lock text and the unlock marker from the player's level and the boss-copy unlock
 * dictionary. OnDestroy unsubscribes and destroys the drop children.
 */
namespace BeldeVia
{
	using BeldeVia.Deploy;
	using System.Collections.Generic;
	using UnityEngine;

	public class ItemDailyCopyLevelInfoOfKillBossGetSpecialCoin : WindowItem
	{
		#region UI变量
		private UISprite mSpriteLevelBg;
		private UITexture mTextureLock;
		private UISprite mSpriteUnlockState;
		private UISprite mSpriteTypeIcon;
		private UILabel mLabelLockDesc;
		private UIGrid mGridDropItemGroup;
		#endregion

		#region 逻辑变量
		private string mFormatLockDesc = "达到等级{0}解锁";

		private List<WindowItem> mItemMapItemList;

		private BeldeVia.Deploy.KillBossGetSpecialCoinCopy mData;
		#endregion

		private int mIdx;

		public ItemDailyCopyLevelInfoOfKillBossGetSpecialCoin(int idx, BeldeVia.Deploy.KillBossGetSpecialCoinCopy data, WindowBase owner, GameObject parent, string rename)
			: base(owner, parent, rename)
		{
			mIdx = idx;
			mData = data;
			
			// The widgets must be looked up before subscribing or binding, since both paths write
			// into these fields.
			RegisterControl();
			RegisterMsg();
			DataBinding();
		}


		#region 重要方法
		public int Idx
		{
			get { return mIdx; }
			set { mIdx = value; }
		}

		public BeldeVia.Deploy.KillBossGetSpecialCoinCopy Data
		{
			get { return mData; }
			set { mData = value; }
		}

		public override string PrefabName
		{
			get
			{
				return "ItemDailyCopyLevelInfoOfKillBossGetSpecialCoin";
			}
		}

		private void RegisterMsg()
		{
			Singleton<MsgManager>.Instance.Register("UI_ShowKillBossGetSpecialCoinCopyPoint", OnMessage);
			Singleton<MsgManager>.Instance.Register("UI_HideDailyCopyPoint", OnMessage);
		}

		private void UnRegisterMsg()
		{
			Singleton<MsgManager>.Instance.Unregister("UI_ShowKillBossGetSpecialCoinCopyPoint", OnMessage);
			Singleton<MsgManager>.Instance.Unregister("UI_HideDailyCopyPoint", OnMessage);
		}

		/// <summary>
		/// The show branch reacts only to a matching copy ID. The shared hide message clears the
		/// marker on every row subscribed to it.
		/// </summary>
		private void OnMessage(Message msg)
		{
			switch (msg.Name)
			{
				case "UI_ShowKillBossGetSpecialCoinCopyPoint":
					{
						uint id = (uint)msg.GetArg("ID");
						if (id.Equals(mData.ID))
						{
							mSpriteUnlockState.gameObject.SetActive(true);
						}
					}
					break;
				case "UI_HideDailyCopyPoint":
					{
						mSpriteUnlockState.gameObject.SetActive(false);
					}
					break;
				default:
					break;
			}
		}

		private void DataBinding()
		{
			// MakePixelPerfect resizes the sprite to the native size of the newly assigned sprite,
			// so it has to follow the spriteName assignment.
			mSpriteTypeIcon.spriteName = mData.TypeIcon;
			mSpriteTypeIcon.MakePixelPerfect();
			mSpriteLevelBg.spriteName = mData.BgImage;

			//MapItemList
			mItemMapItemList = new List<WindowItem>();
			// The children are ItemDailyCopyOfKillBossGetSpecialCoin slots stored as WindowItem,
			// because ReleaseAll only needs Destroy.
			using (List<uint>.Enumerator enumerator = mData.DropItemList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ItemDailyCopyOfKillBossGetSpecialCoin item = new ItemDailyCopyOfKillBossGetSpecialCoin(null, this, mGridDropItemGroup.gameObject, null);
					item.InitGoods(enumerator.Current);
					item.EnanleThis(true);
					mItemMapItemList.Add(item);
				}
			}
		}

		private void RegisterControl()
		{
			mSpriteUnlockState = Sprite("Sprite_UnlockState");
			mSpriteLevelBg = Sprite("Sprite_LevelBg");
			mTextureLock = GetUITexture("Texture_Lock");
			mLabelLockDesc = Label("Label_LockDesc");
			mGridDropItemGroup = Grid("Grid_DropItemGroup");
			mSpriteTypeIcon = Sprite("Sprite_TypeIcon");
		}

		protected override void OnDestroy()
		{
			// The handlers are removed before base teardown so that a late message does not touch
			// widgets being released.
			UnRegisterMsg();

			base.OnDestroy();
			ReleaseAll();
		}

		private void ReleaseAll()
		{
			using (List<WindowItem>.Enumerator enumerator = mItemMapItemList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					enumerator.Current.Destroy();
				}
			}
		}
		#endregion

		#region 重要方法 刷新数据
		public void RefreshData()
		{
			BindingDynamicData();
		}

		private void BindingDynamicData()
		{
			// The comparison is greater-or-equal: a player exactly at UnLockCondition sees no
			// lock, and below it the lock and the localized level text appear.
			if (Singleton<GameDataManager>.Instance.Player.CurrentLevel >= mData.UnLockCondition)
			{
				mTextureLock.gameObject.SetActive(false);
			}
			else
			{
				mTextureLock.gameObject.SetActive(true);
				mLabelLockDesc.text = string.Format(Localization.Get("1250014"), mData.UnLockCondition);
			}

			// A stored state of 1 shows the marker and any other value hides it. The copy ID must
			// already be a key in the dictionary.
			mSpriteUnlockState.gameObject.SetActive(Singleton<GameDataManager>.Instance.KillBossGetSpecialCoinCopyUnLockStateDir[mData.ID].Equals(1));
		}
		#endregion

		#region 重要方法 扩展方法
		public bool IsUnlock
		{
			get
			{
				if (Singleton<GameDataManager>.Instance.Player.CurrentLevel >= mData.UnLockCondition) return false; else return true;
			}
		}
		#endregion
	}
}
