/*
 * Plays the pre-fight countdown and the start animation. SetDelayTime starts the numbered
 * countdown and UpDate steps it once per second. When under a second is left, it hides the number,
 * moves the side backgrounds and, after the left background's tween duration, shows the ready and
 * go images. When a scale tween other than the countdown's ends, OnTweenFinished plays the exit
 * tweens. When the ready image's tween ends, it enables input and level updates, posts pickup
 * prompts, sends the start messages and closes.
 */
using UnityEngine;

namespace BeldeVia
{
    public sealed class WndReady : Window<WndReady>
	{
		#region vew area
		UILabel mLabelText;
		/// <summary>
		/// Seconds left plus one, as set by SetDelayTime; UpDate counts it down.
		/// </summary>
		float mTime;

		UITexture mSpriteReady;
		TweenPosition mTPReady;

		UITexture mSpGo;
		TweenScale mTSGo;
		TweenPosition mTPGo;

		TweenPosition mTPLeftBG;
		TweenPosition mTPRightBG;

		UISprite mSprite_Time;
		TweenAlpha mTA_Time;
		TweenScale mTS_Time;
		#endregion
		/// <summary>
		/// Time gathered toward the next one-second step.
		/// </summary>
		float mCurTime = 0;
		public WndReady() { }

		public override string PrefabName
		{
			get
			{
				return "WndReady";
			}
		}

		protected override bool OnOpen()
		{
			mLabelText = Label("Label_Text");
			//start
			mSpriteReady = GetUITexture("Texture_Ready");
			mTPReady = mSpriteReady.GetComponent<TweenPosition>();
			mSpriteReady.gameObject.SetActive(false);

			mSpGo = GetUITexture("Texture_GO");
			mTSGo = mSpGo.GetComponent<TweenScale>();
			mTPGo = mSpGo.GetComponent<TweenPosition>();
			mSpGo.gameObject.SetActive(false);

			//left and right bg animation
			UITexture sprLeftBG = GetUITexture("Texture_LeftBG");
			mTPLeftBG = sprLeftBG.GetComponent<TweenPosition>();

			UITexture sprRightBG = GetUITexture("Texture_RightBG");
			mTPRightBG = sprRightBG.GetComponent<TweenPosition>();
			//countdown
			mSprite_Time = Sprite("Sprite_Time");
			mTS_Time = mSprite_Time.GetComponent<TweenScale>();
			mTA_Time = mSprite_Time.GetComponent<TweenAlpha>();
			return true;
		}

		protected override bool OnShow()
		{
			// Input stays off until the ready image's tween finishes.
			Singleton<InputManager>.Instance.EnableJoystick = false;
			return true;
		}

		protected override bool OnClose()
		{

			mSpriteReady = null;
			mTPReady = null;

			mTSGo = null;
			mTPGo = null;

			mTPLeftBG = null;
			mTPRightBG = null;

			mSprite_Time = null;
			mTA_Time = null;
			mTS_Time = null;
			mCurTime = 0;
			return true;
		}
		
		protected override void OnTweenFinished(GameObject go, UITweener tween)
		{
			// Any scale tween except the countdown number's starts the exit tweens: the ready and
			// go images move off, and the side backgrounds play in reverse.
			if (tween is TweenScale)
			{
				if (!go.name.Equals("Sprite_Time"))
				{
					mTPReady.PlayForward();
					mTPGo.PlayForward();
					mTPLeftBG.PlayReverse();
					mTPRightBG.PlayReverse();
				}
			}

			switch (go.name)
			{
				// Finishing the ready image's tween ends the countdown sequence.
				case "Texture_Ready":
				{
					Singleton<InputManager>.Instance.EnableJoystick = true;
					Singleton<LevelManager>.Instance.SetCanUpdate(true);
					if (GameDataManager.Instance.TempWeapon != null)
					{
						WndCombat.Instance.SendPromptMassage(CPromptMsg.EPMType.EPM_PickUpWeapon, string.Format(Localization.Get("1000027") + ": {0}", Localization.Get(GameDataManager.Instance.TempWeapon.Name)));
					}
					if (GameDataManager.Instance.TempRole != null)
					{
						WndCombat.Instance.SendPromptMassage(CPromptMsg.EPMType.EPM_PickUpWeapon, string.Format(Localization.Get("1000028") + ": {0}", Localization.Get(GameDataManager.Instance.TempRole.Name)));
					}

					// Both start commands are sent before the window closes itself.
					Message msg = new Message("CMD_STARTPVP");
					Singleton<MsgManager>.Instance.SendMessage(msg);

					msg = new Message("CMD_STARTPVPRES");
					Singleton<MsgManager>.Instance.SendMessage(msg);
					Close();
					break;
				}
				default:
					break;
			}
		}

		public void UpDate(float fTick)
		{
			// Does nothing while the window object is inactive.
			if (!mWndObject.activeInHierarchy)
				return;

			// Trace for SetDelayTime(3), where mTime is 4. If each step fires after 1.02 seconds,
			// mTime becomes 2.98 and the sprite suffix is 2, then 1.96 and 1, then 0.94 and 0. At
			// 0.94 the block below runs, and because mTime is now under 1 the outer check stops
			// further steps, so the timer is added once.
			if (mTime > 1.0f)
			{
				mCurTime += fTick;
				if (mCurTime >= 1.0)
				{
					mTime -= mCurTime;
					mCurTime = 0;
					mSprite_Time.spriteName = "ui_hud_djs_" + (int)mTime;
					mTS_Time.ResetToBeginning();
					mTS_Time.PlayForward();
					mTA_Time.ResetToBeginning();
					mTA_Time.PlayForward();
				}
				
				if (mTime < 1)
				{
					mSprite_Time.gameObject.SetActive(false);
					mTPLeftBG.PlayForward();
					mTPRightBG.PlayForward();
					// ShowReady waits for the left background's tween duration before showing the
					// ready and go images.
					Singleton<TimerManager>.Instance.AddTimer(mTPLeftBG.duration,false,0, ShowReady);
				}
			}
		}

		void ShowReady(params object[] obj)
		{
			mSpriteReady.gameObject.SetActive(true);
			mSpGo.gameObject.SetActive(true);
			mTSGo.PlayForward();
		}

		public void SetDelayTime(float time)
		{
			// SetDelayTime must come after OnOpen, since it uses the sprite and tweens fetched
			// there.
			mTime = time + 1;
			mSprite_Time.spriteName = "ui_hud_djs_" + ((int)(time));
			mTS_Time.ResetToBeginning();
			mTS_Time.PlayForward();
			mTA_Time.ResetToBeginning();
			mTA_Time.PlayForward();
		}
	}
}
