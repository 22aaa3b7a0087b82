/*
 * Shows one selectable diamond daily-copy entry with its title, background, icon and start cost.
 * The owner hooks OnSelectedThis and can attach an external page-title sprite through
 * BindPageTitle. A click on Button_ToSelectThis passes this item to that callback. The Selected
 * setter swaps the highlight sprite and the title sprite between the two sprite names. RefreshData
 * applies the level lock and the unlock marker from GameDataManager, and messages can show or hide
 * the marker later.
 */
namespace BeldeVia
{
	using BeldeVia.Deploy;
	using UnityEngine;

	public class ItemDailyCopyOfDiamond : WindowItem
	{
		#region 委托成员
		public delegate void OnSelectedThisEvent(ItemDailyCopyOfDiamond item);
		/// <summary>
		/// Invoked with this item when its select button is clicked. It is cleared in OnDestroy, so
		/// the entry keeps no reference to its listener afterwards.
		/// </summary>
		public OnSelectedThisEvent OnSelectedThis;
		#endregion

		#region 基础值
		private const string NORMALPAGETITLE = "ui_dcr_yq_1";
		private const string SELECTEDPAGETITLE = "ui_dcr_yq_2";
		#endregion

		#region UI变量
		private UILabel mLabelTitle;
		private UILabel mLabelCost;
		private UISprite mSpriteUnlockState;
		private UISprite mSpriteSelected;
		private UISprite mSpritePageTitle;
		private UISprite mSpriteLevelBg;
		private UISprite mSpriteDiamondIcon;

		private UITexture mTextureLock;
		private UILabel mLabelLockDesc;
		#endregion

		#region 逻辑变量
		/// <summary>
		/// Starts as true so that InitItem's Selected = false gets past the equality guard and
		/// really hides the highlight; starting as false would skip that first update.
		/// </summary>
		private bool mSelected = true;

		private string mFormatCost = "消耗{0}:{1}";

		private string mFormatLockDesc = "达到等级{0}解锁";

		private BeldeVia.Deploy.DiamondCopy data;
		#endregion

		public ItemDailyCopyOfDiamond(BeldeVia.Deploy.DiamondCopy data ,WindowBase owner, GameObject parent, string rename)
			: base(owner, parent, rename)
		{
			this.data = data;

			RegisterControl();
			RegisterMsg();
			InitItem();
			DataBinding();
		}


		#region 重要方法
		public override string PrefabName
		{
			get
			{
				return "ItemDailyCopyOfDiamond";
			}
		}

		public bool Selected
		{
			set
			{
				// Assigning the current value does nothing, so the sprites are only touched on a
				// real change.
				if (mSelected == value) return;

				mSelected = value;

				mSpriteSelected.gameObject.SetActive(mSelected);

				// The page title is optional. It is null until BindPageTitle runs, and Unity's
				// bool conversion skips it while it is null or destroyed.
				if (mSpritePageTitle)
				{
					mSpritePageTitle.spriteName = mSelected ? SELECTEDPAGETITLE : NORMALPAGETITLE;
				}
			}
			get
			{
				return mSelected;
			}
		}

		public BeldeVia.Deploy.DiamondCopy Data
		{
			get { return data; }
		}

		private void RegisterMsg()
		{
			Singleton<MsgManager>.Instance.Register("UI_ShowDiamondCopyPoint", OnMessage);
			Singleton<MsgManager>.Instance.Register("UI_HideDailyCopyPoint", OnMessage);
		}

		private void UnRegisterMsg()
		{
			Singleton<MsgManager>.Instance.Unregister("UI_ShowDiamondCopyPoint", OnMessage);
			Singleton<MsgManager>.Instance.Unregister("UI_HideDailyCopyPoint", OnMessage);
		}

		private void OnMessage(Message msg)
		{
			switch (msg.Name)
			{
				case "UI_ShowDiamondCopyPoint":
					{
						uint id = (uint)msg.GetArg("ID");
						if (id.Equals(data.ID))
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
			mLabelTitle.text = Localization.Get(data.Title);
			mSpriteLevelBg.spriteName = data.BgImage;
			// The cost text is the resource name, a colon and the quantity, for example the
			// localized power name followed by ":5". An unhandled consuming type gives an empty
			// name, such as ":5".
			mLabelCost.text = GetStartConsumingType() + ":" + data.StartConsumingQuantity;
			mSpriteDiamondIcon.spriteName = data.DiamondImage;
			mSpriteDiamondIcon.MakePixelPerfect();
		}

		private void InitItem()
		{
			Selected = false;
		}

		private void RegisterControl()
		{
			mSpriteUnlockState = Sprite("Sprite_UnlockState");

			mLabelTitle = Label("Label_Title");
			mLabelCost = Label("Label_Cost");

			mSpriteSelected = Sprite("Sprite_Selected");
			mSpriteLevelBg = Sprite("Sprite_LevelBg");
			mSpriteDiamondIcon = Sprite("Sprite_DiamondIcon");
			mTextureLock = GetUITexture("Texture_Lock");
			mLabelLockDesc = Label("Label_LockDesc");
		}

		
		/// <summary>
		/// 取得启动资源类型文本
		/// </summary>
		/// <returns></returns>
		private string GetStartConsumingType()
		{
			string result = string.Empty;

			// The raw StartConsumingType is cast to the enum; any value outside the three handled
			// cases falls to default and returns string.Empty.
			switch ((EDailyCopyStartConsumingType)data.StartConsumingType)
			{
				case EDailyCopyStartConsumingType.power:
					result = Localization.Get("1220014");
					break;
				case EDailyCopyStartConsumingType.gold:
					result = Localization.Get("1220037");
					break;
				case EDailyCopyStartConsumingType.diamond:
					result = Localization.Get("1220038");
					break;
				default:
					break;
			}

			return result;
		}
		#endregion

		#region 继承方法
		/// <summary>
		/// Dispatches by the clicked object's name. Only Button_ToSelectThis reaches the selection
		/// callback; other names get the base handling only.
		/// </summary>
		protected override void OnClicked(GameObject go)
		{
			base.OnClicked(go);
			string name = go.name;

			switch (name)
			{
				case "Button_ToSelectThis":
					ClickSelectThis();
					break;
				default:
					break;
			}
		}

		private void ClickSelectThis()
		{
			if(this.OnSelectedThis != null)
			{
				OnSelectedThis(this);
			}
		}

		protected override void OnDestroy()
		{
			UnRegisterMsg();

			OnSelectedThis = null;
			base.OnDestroy();
		}
		#endregion

		#region 绑定方法
		/// <summary>
		/// 给予标题绑定
		/// </summary>
		/// <param name="go"></param>
		public void BindPageTitle(GameObject go)
		{
			// If the given object has no UISprite, the field stays null and Selected keeps
			// skipping the title update.
			mSpritePageTitle = go.GetComponent<UISprite>();
		}
		#endregion

		#region 重要方法 刷新数据
		public void RefreshData()
		{
			BindingDynamicData();
		}

		private void BindingDynamicData()
		{
			// A level equal to UnLockCondition unlocks the entry. Below it the lock texture shows,
			// and the label formats the condition into the localized text as a string.
			if (Singleton<GameDataManager>.Instance.Player.CurrentLevel >= data.UnLockCondition)
			{
				mTextureLock.gameObject.SetActive(false);
			}
			else
			{
				mTextureLock.gameObject.SetActive(true);
				mLabelLockDesc.text = string.Format(Localization.Get("1250014"), data.UnLockCondition.ToString());
			}

			// The marker reflects whether the stored state for data.ID equals 1, and it overrides
			// whatever a previous message set.
			mSpriteUnlockState.gameObject.SetActive(Singleton<GameDataManager>.Instance.DiamondCopyUnLockStateDir[data.ID].Equals(1));
		}
		#endregion
	}
}
