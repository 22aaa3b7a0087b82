/*
 * Runs the level-clear screen. SetGameResult stores the result, adds gold and experience, saves,
 * and starts a count-up that Update advances each tick until the shown time, gold and score reach
 * their totals. It also deals four face-up reward cards from the level's material drop list, turns
 * them face down, slides them out and back, and only then makes them clickable. A click waits half
 * a flip, then CostOfClickTimes reveals the card for free the first time and otherwise charges
 * gold or diamonds from the level's cost tables first. Each revealed card gets a weighted random
 * drop that is removed from the pool, so no drop repeats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Data;

namespace BeldeVia
{
	public class WndLevelEnd : Window<WndLevelEnd> 
	{
		public override string PrefabName { get { return "WndLevelEnd"; } }

		/// <summary>
		/// Length in seconds of one card flip, a rotation from 0 to 180 degrees; halves of it time
		/// the point mid-flip where card faces are hidden or clicks are handled.
		/// </summary>
		private static float mOverturnTime = 0.4f; 
		/// <summary>
		/// Delay in seconds that the dealt cards stay face up before they flip face down.
		/// </summary>
		private static float mShowAwardTime = 1.5f;

		/// <summary>
		/// Binds every widget the other methods use, so this must run before SetGameResult touches
		/// the tweens and labels.
		/// </summary>
		protected override bool OnOpen()
		{
			mWidget_Win = UWidget("Widget_Win");
			mLabel_TimeS = Label("Label_TimeS");
			mLabel_TimeM = Label("Label_TimeM");
			mLabel_Score = Label("Label_Score");
			mLabel_Gold = Label("Label_Gold");
			mLabel_Consume = Label("Label_Consume");
			mSprite_Consume = Sprite("Sprite_Consume");

			mButton_Item0 = UButton("Button_Item0");
			mTweenPos_Item0 = mButton_Item0.GetComponent<TweenPosition>();
			mSprite_Quality0_Icon = Sprite("Sprite_Quality0_Icon");
			mSprite_Item0_Icon = Sprite("Sprite_Item0_Icon");
			mLabel_Item0_Name = Label("Label_Item0_Name");
			mLabel_Item0_Num = Label("Label_Item0_Num");

			mButton_Item1 = UButton("Button_Item1");
			mTweenPos_Item1 = mButton_Item1.GetComponent<TweenPosition>();
			mSprite_Quality1_Icon = Sprite("Sprite_Quality1_Icon");
			mSprite_Item1_Icon = Sprite("Sprite_Item1_Icon");
			mLabel_Item1_Name = Label("Label_Item1_Name");
			mLabel_Item1_Num = Label("Label_Item1_Num");

			mButton_Item2 = UButton("Button_Item2");
			mTweenPos_Item2 = mButton_Item2.GetComponent<TweenPosition>();
			mSprite_Quality2_Icon = Sprite("Sprite_Quality2_Icon");
			mSprite_Item2_Icon = Sprite("Sprite_Item2_Icon");
			mLabel_Item2_Name = Label("Label_Item2_Name");
			mLabel_Item2_Num = Label("Label_Item2_Num");

			mButton_Item3 = UButton("Button_Item3");
			mTweenPos_Item3 = mButton_Item3.GetComponent<TweenPosition>();
			mSprite_Quality3_Icon = Sprite("Sprite_Quality3_Icon");
			mSprite_Item3_Icon = Sprite("Sprite_Item3_Icon");
			mLabel_Item3_Name = Label("Label_Item3_Name");
			mLabel_Item3_Num = Label("Label_Item3_Num");

			mWidget_Button = UWidget("Widget_Button");
			// Stays hidden until SetClickInfo shows it once at least one card has been flipped and
			// a priced flip is still left.
			mWidget_Button.gameObject.SetActive(false);

			// Clears the click lock so the first card click is accepted.
			mItemClick = false;
			
			
			return true;
		}
		
		/// <summary>
		/// Resets the flip state and the drop pool and drops every widget reference; the next
		/// SetGameResult relies on the pool being empty.
		/// </summary>
		protected override bool OnClose()
		{			
			mTweenPosIsPlayOnce = false;
			mCurClickTimes = 0;
			// SetGameResult appends with AddRange, so without this clear a reopened window would
			// hold the previous level's drops as well.
			mCurLevelDropMsg.Clear();

			mWidget_Win = null;
			mLabel_TimeS = null;
			mLabel_TimeM = null;
			mLabel_Score = null;
			mLabel_Gold = null;
			mLabel_Consume = null;
			
			mButton_Item0 = null;
			mSprite_Quality0_Icon = null;
			mSprite_Item0_Icon = null;
			mLabel_Item0_Name = null;
			mLabel_Item0_Num = null;
			mTweenPos_Item0 = null;
			
			mButton_Item1 = null;
			mSprite_Quality1_Icon = null;
			mSprite_Item1_Icon = null;
			mLabel_Item1_Name = null;
			mLabel_Item1_Num = null;
			mTweenPos_Item1 = null;
			
			mButton_Item2 = null;
			mSprite_Quality2_Icon = null;
			mSprite_Item2_Icon = null;
			mLabel_Item2_Name = null;
			mLabel_Item2_Num = null;
			mTweenPos_Item2 = null;
			
			mButton_Item3 = null;
			mSprite_Quality3_Icon = null;
			mSprite_Item3_Icon = null;
			mLabel_Item3_Name = null;
			mLabel_Item3_Num = null;
			mTweenPos_Item3 = null;

			mWidget_Button = null;

			return true;
		}
		
		protected override void OnClicked(GameObject go)
		{
			switch (go.name)
			{
			case "Button_PlayAgain":
				{			
					// Starts the next run with an empty drop list before asking to enter the level
					// again.
					DropItemManager.Instance.DropData = new List<ItemMapCell>();
					
					Message msg = new Message("CMD_ENTERSKIP");
					MsgManager.Instance.SendMessage(msg);
					Close();
					break;
				}
			case "Button_Home":
				{	
					Message msg = new Message("CMD_ENTERMAINCITY");
					MsgManager.Instance.SendMessage(msg);
					Close();
					break;
				}
			case "Button_NextLevel":
				{
					DropItemManager.Instance.DropData = new List<ItemMapCell>();
					
					// Advances to the following level id and asks the main city to open the
					// common-level window on arrival.
					Global.LevelID++;
					Global.OpenWindow = "Button_CommonLevel";					
					Message msg = new Message("CMD_ENTERMAINCITY");
					MsgManager.Instance.SendMessage(msg);	
					Close();
					break;
				}

			case "Button_Item0":
				{
					// Ignores the click while another card click is still waiting for its
					// half-flip timer.
					if (!CanClickItem())
						return;

					mItemClick = true;
					// After half a flip, stores the reveal for card 0 and hands it to
					// CostOfClickTimes, which runs it now, passes it to a gold or diamond payment,
					// or drops it.
					TimerManager.Instance.AddTimer(mOverturnTime / 2, false, 0,
					                               (object[] obj) =>
					{
						// The reveal turns the card back face up, counts the flip, updates the
						// price shown for the next flip, locks this card and fills it with a
						// random drop.
						mClickCostSuccessCall = () =>
						{
							mDropItemInfos[0].Tween.PlayReverse();
							++mCurClickTimes;
							SetClickInfo();
							mButton_Item0.isEnabled = false;
							SetMaterialDropInfo(mSprite_Item0_Icon, mSprite_Quality0_Icon, mLabel_Item0_Name, mLabel_Item0_Num, GetMaterialDrop());
						};
						CostOfClickTimes();
					});
					break;
				}

			// Same flow as card 0, for card 1.
			case "Button_Item1":
				{
					if (!CanClickItem())
						return;
					
					mItemClick = true;
					TimerManager.Instance.AddTimer(mOverturnTime / 2, false, 0,
					                               (object[] obj) =>
					{
						mClickCostSuccessCall = () =>
						{
							mDropItemInfos[1].Tween.PlayReverse();
							++mCurClickTimes;
							SetClickInfo();
							mButton_Item1.isEnabled = false;
							SetMaterialDropInfo(mSprite_Item1_Icon, mSprite_Quality1_Icon, mLabel_Item1_Name, mLabel_Item1_Num, GetMaterialDrop());
						};
						CostOfClickTimes();
					});
					break;
				}

			// Same flow as card 0, for card 2.
			case "Button_Item2":
				{
					if (!CanClickItem())
						return;
					
					mItemClick = true;
					TimerManager.Instance.AddTimer(mOverturnTime / 2, false, 0,
					                               (object[] obj) =>
					{
						mClickCostSuccessCall = () =>
						{
							mDropItemInfos[2].Tween.PlayReverse();
							++mCurClickTimes;
							SetClickInfo();
							mButton_Item2.isEnabled = false;
							SetMaterialDropInfo(mSprite_Item2_Icon, mSprite_Quality2_Icon, mLabel_Item2_Name, mLabel_Item2_Num, GetMaterialDrop());
						};
						CostOfClickTimes();
					});
					break;
				}

			// Same flow as card 0, for card 3.
			case "Button_Item3":
				{
					if (!CanClickItem())
						return;
					
					mItemClick = true;
					TimerManager.Instance.AddTimer(mOverturnTime / 2, false, 0,
					                               (object[] obj) =>
					{
						mClickCostSuccessCall = () =>
						{
							mDropItemInfos[3].Tween.PlayReverse();
							++mCurClickTimes;
							SetClickInfo();
							mButton_Item3.isEnabled = false;
							SetMaterialDropInfo(mSprite_Item3_Icon, mSprite_Quality3_Icon, mLabel_Item3_Name, mLabel_Item3_Num, GetMaterialDrop());
						};
						CostOfClickTimes();
					});
					break;
				}
			}
		}

		/// <summary>
		/// Drives the slide sequence from card 0's position tween alone, since all four slides
		/// share one timing.
		/// </summary>
		protected override void OnTweenFinished(GameObject go, UITweener tween)
		{
			// Card flips also report here; only position tweens move the sequence on.
			if (tween is TweenRotation)
				return;
				
			switch (go.name)
			{
			case "Button_Item0":
				{
					// The first finish is the outward slide, so all four slide back; the second
					// finish is the return slide, and only then are the cards made clickable.
					if (!mTweenPosIsPlayOnce)
					{
						mTweenPosIsPlayOnce = true;
						mTweenPos_Item0.PlayReverse();
						mTweenPos_Item1.PlayReverse();
						mTweenPos_Item2.PlayReverse();
						mTweenPos_Item3.PlayReverse();
					}
					else
					{
						for (int i = 0; i < mDropItemInfos.Length; ++i)
						{
							mDropItemInfos[i].Button.isEnabled = true;
						}
					}
					break;
				} 
			}
		}

		/// <summary>
		/// Bundles one card's button, face widgets and flip tween so the deal and flip steps can
		/// loop over all four cards.
		/// </summary>
		private class DropItemInfo
		{
			private UIButton button;
			private UISprite icon;
			private UISprite qualityIcon;
			private UILabel name;
			private UILabel number;
			private TweenRotation tween;

			public DropItemInfo(UIButton bu, UISprite ic, UISprite qic, UILabel na, UILabel nu)
			{
				button = bu;
				icon = ic;
				qualityIcon = qic;
				name = na;
				number = nu;
				tween = button.gameObject.GetComponent<TweenRotation>();
			}

			public UIButton Button { get { return button; } }
			public TweenRotation Tween { get { return tween; } }

			/// <summary>
			/// Shows a drop on the card face and sets up its flip tween, left disabled so nothing
			/// moves until ShowCanGetItems enables it after the delay.
			/// </summary>
			public void SetInfo(Deploy.DropMsg drop, Vector3 rotateFrom, Vector3 rotateTo, float rotateTime)
			{
				// Looks up the item by the drop's id in the item table; the drop must name an id
				// present there.
				Deploy.ITEM_MAP itemInfo = DataContainer<string, Deploy.ITEM_MAP>.Instance.Items[drop.DropID];
				icon.spriteName = itemInfo.IconValue;
				qualityIcon.spriteName = WndLuckDraw.GetQualitySpriteName(itemInfo);
				name.text = Localization.Get(itemInfo.Name);
				number.text = drop.Number.ToString();
				tween.from = rotateFrom;
				tween.to = rotateTo;
				tween.duration = rotateTime;
				tween.enabled = false;
			}

			/// <summary>
			/// Hides the face icon, name and count; the quality icon stays visible.
			/// </summary>
			public void HideInfo()
			{
				icon.gameObject.SetActive(false);
				name.gameObject.SetActive(false);
				number.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Shows the level result and hands out its rewards; the counters restart at zero so Update
		/// can count up to the new totals.
		/// </summary>
		public void SetGameResult(float time, uint integral, uint gold)
		{
			mCurTime = 0;
			mCurGold = 0;
			mCurIntegral = 0;
			mTotalTime = time;
			mTotalGold = gold;
			mTotalIntegral = integral;
			// With a fresh window mCurClickTimes is 0, so this shows the free-flip text.
			SetClickInfo();

			// Fills the drop pool from the current level's material drop list; ShowCanGetItems
			// reads its first four entries, so the list needs at least four.
			mCurLevelDropMsg.AddRange(DataContainer<string, Deploy.Outline>.Instance.Items[Global.LevelID.ToString()].MaterialDrop);

			mState = UIHelper.ECountWndState.EWS_FightTime;

			// Stops the slide tweens from playing on their own; ShowCanGetItems turns them back on
			// after the cards flip.
			mTweenPos_Item0.enabled = false;
			mTweenPos_Item1.enabled = false;
			mTweenPos_Item2.enabled = false;
			mTweenPos_Item3.enabled = false;

			// The gold added is read back from the number text shown in the combat window, not
			// from the gold argument.
			GameDataManager.Instance.AddGold(Convert.ToUInt32(WndCombat.Instance.LabelDropGold.text));
			if (GameDataManager.Instance.Player.CurrentLevel < GameDataManager.Instance.Player.MaxLevel)
			{
				// Experience is 1% of the level manager's score, truncated; for example a score of
				// 2550 adds 25. Nothing is added once the current level reaches the maximum.
				GameDataManager.Instance.PlayerExp += (uint)(LevelManager.Instance.CurIntegral * 0.01f);
				// Rebuilds the player entity from the updated experience total.
				GameDataManager.Instance.Player = new PlayerDataEntity("normal", GameDataManager.Instance.PlayerExp);
			}
			GameDataManager.Instance.SaveAccountData();
			AudioManager.Instance.Play("Audio_BGM_Win", true);
			ShowCanGetItems();
		}

		/// <summary>
		/// Called each tick with the elapsed time; does nothing once the count-up is finished.
		/// </summary>
		public void Update(float fTick)
		{
			if (mState != UIHelper.ECountWndState.EWS_Nothing)
			{
				mCurTime = UIHelper.SetUITimeCount(mLabel_TimeM, mLabel_TimeS, Helper.FormatTime(mCurTime), fTick, mTotalTime, mCurTime);
				mCurGold = UIHelper.SetUIGoldCount(mLabel_Gold, mCurGold, mTotalGold);
				mCurIntegral = UIHelper.SetUIScoreCount(mLabel_Score, mCurIntegral, mTotalIntegral);

				// When the time count reaches its total, gold and score are forced to their final
				// values so the labels never stop short of them.
				if (mCurTime >= mTotalTime)
				{
					mLabel_Gold.text = mTotalGold.ToString();
					mLabel_Score.text = mTotalIntegral.ToString();

					mState = UIHelper.ECountWndState.EWS_Nothing;
				}
			}
		}

		private bool CanClickItem()
		{
			return !mItemClick;
		}

		/// <summary>
		/// Decides whether the pending reveal runs and what it costs. The first flip is free; flip
		/// n after that charges CostType[n] and CostNum[n] of the current level, for example the
		/// second flip uses index 1.
		/// </summary>
		private void CostOfClickTimes()
		{
		    // Releasing the lock here lets other cards be clicked while a payment is still
		    // pending.
		    mItemClick = false;

            // All four cards are already open, so no cost applies and the reveal does not run.
            if (mCurClickTimes >= 4)
                return;
			if (mCurClickTimes == 0 && mClickCostSuccessCall != null)
			{
				mClickCostSuccessCall();
				return;
			}

		    Deploy.Outline levelInfo = DataContainer<string, Deploy.Outline>.Instance.Items[Global.LevelID.ToString()];
			// Type "1" pays in gold and "2" in diamonds, each with the reveal as its success
			// callback; the diamond call also takes this method as a further callback. Any other
			// type leaves the card unrevealed.
			switch (levelInfo.CostType[mCurClickTimes])
			{
				case "1":
					GameDataManager.Instance.CostGold(uint.Parse(levelInfo.CostNum[mCurClickTimes]), mClickCostSuccessCall);
					break;
				case "2":
			        GameDataManager.Instance.CostDiamond(uint.Parse(levelInfo.CostNum[mCurClickTimes]), mClickCostSuccessCall, CostOfClickTimes);
					break;
			}
			// The reveal has been handed to the payment call, so the stored field is cleared.
			mClickCostSuccessCall = null;
		}

		/// <summary>
		/// Updates the price text for the next flip, indexed by mCurClickTimes: 0 shows the free
		/// text, 1 to 3 show the icon and amount from that level's cost tables, and 4 hides the
		/// text.
		/// </summary>
		private void SetClickInfo()
		{
			if (mCurClickTimes == 0)
			{
				mLabel_Consume.text = Localization.Get("1290001");
				mSprite_Consume.gameObject.SetActive(false);
			    return;
			}

			if (mCurClickTimes >= 4)
		    {
				mLabel_Consume.gameObject.SetActive(false);
		    }
		    else
		    {
                mWidget_Button.gameObject.SetActive(true);
		        // Type "1" shows the gold icon and "2" the diamond icon; other types leave the
		        // icon as it was.
		        switch (DataContainer<string, Deploy.Outline>.Instance.Items[Global.LevelID.ToString()].CostType[mCurClickTimes])
		        {
                    case "1":
						mSprite_Consume.spriteName = "hud_jb";
                        mSprite_Consume.gameObject.SetActive(true);
		                break;
                    case "2":
					    mSprite_Consume.spriteName = "ui_zjm_zs";
						mSprite_Consume.gameObject.SetActive(true);
		                break;
		        }
				mLabel_Consume.text = string.Format(Localization.Get("1290002")+"   {0}", 
				                                     DataContainer<string, Deploy.Outline>.Instance.Items[Global.LevelID.ToString()].CostNum[mCurClickTimes]);
            }

			// The flip sound plays for every flip after the first; the free case returns before
			// reaching it.
			AudioManager.Instance.Play("Audio_CardOpen", 3);
		}

		/// <summary>
		/// Picks one drop at random, weighted by Weight: with weights 5, 3 and 2 the total is 10,
		/// and a roll of 6 passes 5, stops at the running sum 8 and picks the second entry.
		/// </summary>
		private Deploy.DropMsg GetMaterialDrop()
		{
			Deploy.DropMsg drop = null;
			uint totalWeight = 0;
			foreach (var item in mCurLevelDropMsg)
			{
				totalWeight += item.Weight;
			}
			int index = UnityEngine.Random.Range(0, (int)totalWeight);
			uint curWeight = 0;
			foreach (var item in mCurLevelDropMsg)
			{
				curWeight += item.Weight;
				if (index < curWeight)
				{
					drop = item;
					break;
				}
			}
			// Taking the picked drop out of the pool keeps later flips from giving the same entry
			// again.
			if (mCurLevelDropMsg.Contains(drop))
			{
				mCurLevelDropMsg.Remove(drop);
			}
			return drop;
		}

		/// <summary>
		/// Shows the face widgets that HideInfo hid, plays a flash effect, fills in the drop and
		/// adds the item to the player's stock.
		/// </summary>
		private void SetMaterialDropInfo(UISprite icon, UISprite qualityicon, UILabel name, UILabel num, Deploy.DropMsg drop)
		{
			icon.gameObject.SetActive(true);
			name.gameObject.SetActive(true);
			num.gameObject.SetActive(true);

			//播放获取到道具时特效
			UEffectManager.Instance.PlayEffect("effect_fanpaishanguang", icon.gameObject, true, true, EffectHandle);

			Deploy.ITEM_MAP itemMapInfo = DataContainer<string, Deploy.ITEM_MAP>.Instance.Items[drop.DropID];
			icon.spriteName = itemMapInfo.IconValue;
			qualityicon.spriteName = WndLuckDraw.GetQualitySpriteName(itemMapInfo);
			name.text = Localization.Get(itemMapInfo.Name);
			num.text = drop.Number.ToString();

			GameDataManager.Instance.AddItemMap(drop.DropID, drop.Number);
		}

		/// <summary>
		/// Destroys the flash effect once the effect manager calls back with it.
		/// </summary>
		private void EffectHandle(UEffect ue)
		{
			UEffectManager.Instance.DestroyEffect(ue);
		}

		/// <summary>
		/// Deals the cards: the faces preview the first four pool entries, and the actual reward of
		/// each card is only drawn when it is clicked.
		/// </summary>
		private void ShowCanGetItems()
		{
			mDropItemInfos = new DropItemInfo[]{
				new DropItemInfo(mButton_Item0, mSprite_Item0_Icon, mSprite_Quality0_Icon, mLabel_Item0_Name, mLabel_Item0_Num),
				new DropItemInfo(mButton_Item1, mSprite_Item1_Icon, mSprite_Quality1_Icon, mLabel_Item1_Name, mLabel_Item1_Num),
				new DropItemInfo(mButton_Item2, mSprite_Item2_Icon, mSprite_Quality2_Icon, mLabel_Item2_Name, mLabel_Item2_Num),
				new DropItemInfo(mButton_Item3, mSprite_Item3_Icon, mSprite_Quality3_Icon, mLabel_Item3_Name, mLabel_Item3_Num)
			};

			for (int i = 0; i < mDropItemInfos.Length; ++i)
			{
				// Cards stay locked until the return slide finishes in OnTweenFinished.
				mDropItemInfos[i].Button.isEnabled = false;
				mDropItemInfos[i].SetInfo(mCurLevelDropMsg[i], Vector3.zero, new Vector3(0, 180, 0), mOverturnTime);
			}
		    
			// Timeline from here: at 1.5 s the flips start, halfway through the flip the faces are
			// hidden, and when the flip ends the slides start.
			TimerManager.Instance.AddTimer(mShowAwardTime, false, 0,
	      		                            (object[] obj) =>
			{
				for (int i = 0; i < mDropItemInfos.Length; ++i)
				{
					mDropItemInfos[i].Tween.enabled = true;
					mDropItemInfos[i].Tween.PlayForward();
				}

				TimerManager.Instance.AddTimer(mOverturnTime / 2, false, 0, 
				                                (object[] objs) =>
				{
					for (int i = 0; i < mDropItemInfos.Length; ++i)
					{
						// Resets the button look and hides the faces while the cards are turned
						// away, so they come back showing a plain back.
						mDropItemInfos[i].Button.SetState(UIButtonColor.State.Normal, true);
						mDropItemInfos[i].HideInfo();
					}

				});

				TimerManager.Instance.AddTimer(mOverturnTime, false, 0,
				                               (object[] objss) =>
				{
					mTweenPos_Item0.enabled = true;
					mTweenPos_Item1.enabled = true;
					mTweenPos_Item2.enabled = true;
					mTweenPos_Item3.enabled = true;

					mTweenPos_Item0.PlayForward();
					mTweenPos_Item1.PlayForward();
					mTweenPos_Item2.PlayForward();
					mTweenPos_Item3.PlayForward();
				});
			});
		}

		private UIWidget mWidget_Win;
		private UILabel mLabel_TimeS;
		private UILabel mLabel_TimeM;
		private UILabel mLabel_Score;
		private UILabel mLabel_Gold;
		private UILabel mLabel_Consume;	
		private UISprite mSprite_Consume;

		private UIButton mButton_Item0;
		private UISprite mSprite_Item0_Icon;
		private UILabel mLabel_Item0_Name;
		private UILabel mLabel_Item0_Num;
		private UISprite mSprite_Quality0_Icon;
		private TweenPosition mTweenPos_Item0;

		private UIButton mButton_Item1;
		private UISprite mSprite_Item1_Icon;
		private UILabel mLabel_Item1_Name;
		private UILabel mLabel_Item1_Num;
		private UISprite mSprite_Quality1_Icon;
		private TweenPosition mTweenPos_Item1;

		private UIButton mButton_Item2;
		private UISprite mSprite_Item2_Icon;
		private UILabel mLabel_Item2_Name;
		private UILabel mLabel_Item2_Num;
		private UISprite mSprite_Quality2_Icon;
		private TweenPosition mTweenPos_Item2;

		private UIButton mButton_Item3;
		private UISprite mSprite_Item3_Icon;
		private UILabel mLabel_Item3_Name;
		private UILabel mLabel_Item3_Num;
		private UISprite mSprite_Quality3_Icon;
		private TweenPosition mTweenPos_Item3;

		/// <summary>
		/// Pool of drops still available for this level; filled by SetGameResult, shrunk by each
		/// reveal, cleared on close.
		/// </summary>
		private List<Deploy.DropMsg> mCurLevelDropMsg = new List<Deploy.DropMsg>();

		/// <summary>
		/// Click lock, set when a card is clicked and cleared when CostOfClickTimes runs.
		/// </summary>
		private bool mItemClick;
		/// <summary>
		/// Tells the first position-tween finish (outward slide) from the second (return slide).
		/// </summary>
		private bool mTweenPosIsPlayOnce;
		private float mCurTime;
		private float mTotalTime;
		private uint mCurGold;
		private uint mTotalGold;
		private uint mCurIntegral;
		private uint mTotalIntegral;
		private UIHelper.ECountWndState mState;
		/// <summary>
		/// Number of cards revealed so far, from 0 to 4; also the index into the level's cost
		/// tables.
		/// </summary>
		private int mCurClickTimes;
		private UIWidget mWidget_Button;
	    private DropItemInfo[] mDropItemInfos;
	    /// <summary>
	    /// Pending reveal of the clicked card, stored just before CostOfClickTimes decides whether
	    /// it runs.
	    /// </summary>
	    private Action mClickCostSuccessCall;
	}
}
