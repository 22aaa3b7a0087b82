/*
 * Runs the main-city screen. Enter subscribes a set of message names, shows the loading window and
 * starts an async load of the "Role" scene. When the load finishes, OnSceneLoadFinished finds the
 * camera, builds the display character from the current role and weapon, opens the menu windows
 * and acts on any pending request left in Data.Global. While the state is active, Update and
 * LateUpdate forward ticks, and OnMessage rebuilds, hides or restores the character and its
 * optional pooled gundam model through the shared mCurUnit, mGundamObj and mGundamPool fields.
 * Exit undoes the subscriptions Enter made and closes the windows; Destroy closes them as well.
 */
using System;
using UnityEngine;

namespace BeldeVia
{
    public sealed class MainCityState : GameState
    {
        /// <summary>
        /// World position where CreateRoleToShow spawns the display unit in the loaded scene.
        /// </summary>
        private static readonly Vector3 mPosition = new Vector3(-4.85f, -0.7319881f, -2.79f);
        /// <summary>
        /// Spawn position for the pooled gundam model, used with identity rotation in
        /// CreateGundamToShow.
        /// </summary>
        private static readonly Vector3 mGundamPos = new Vector3(-4.43f, -0.94f, -4.58f);
        /// <summary>
        /// Public static flag that Enter resets to false. While it is true, OpenSaveTip returns at
        /// once, which skips both the save-data tip and the OpenGiftTip call.
        /// </summary>
        public static bool HaveNewbieCourse = false;
        /// <summary>
        /// Set in OnSceneLoadFinished from the object tagged MainCamera and set back to null in
        /// Exit and Destroy. CreateRoleToShow binds UArcBall to it, so it must be assigned before
        /// any role is created.
        /// </summary>
        private Camera mCamera;
        /// <summary>
        /// Display unit that is built, replaced and torn down by the role methods below. OnMessage
        /// and ChangeWeaponToShow dereference it directly.
        /// </summary>
        private Unit mCurUnit;
		/// <summary>
		/// Gundam instance and the pool it came from. They are always assigned together in
		/// CreateGundamToShow and cleared together after Unspawn, so the object goes back to the
		/// same pool it was spawned from.
		/// </summary>
		private GameObject mGundamObj;
		private ObjectPool mGundamPool;
        /// <summary>
        /// Scene object found by name after loading. It can be null, and the hide and show paths
        /// check for that before toggling it.
        /// </summary>
        private GameObject mRoleShowPlatform;
        /// <summary>
        /// Stores realtimeSinceStartup for the load-timing logs. It is reset after each logged
        /// interval, so every log line measures only its own phase.
        /// </summary>
        private float starttime;

        public EGameStateType StateType
        {
            get { return EGameStateType.EGST_MainCity; }
        }

        public void Init()
        { }

        /// <summary>
        /// Closes or disposes the main-city windows. Windows guarded by Exist are touched only if
        /// they are already created, while the rest are called through Instance unconditionally.
        /// The MsgManager subscriptions are not touched here; Exit removes them.
        /// </summary>
        public void Destroy()
        {
            if (Window<WndSetting>.Exist)
            {
                Window<WndSetting>.Instance.Close();
            }
            if (WndWeapon.Exist)
            {
                WndWeapon.Instance.Close();
            }
            if (Window<WndWeaponLevelSuccess>.Exist)
            {
                Window<WndWeaponLevelSuccess>.Instance.Close();
            }
            WndMain.Instance.Close();
            Window<WndLevel>.Instance.Close();
            WndMenu.Instance.Close();
            Window<WndDailyCopy>.Instance.Close();
            if (Window<WndPromptBox>.Exist)
            {
                Window<WndPromptBox>.Instance.Close();
            }
            if (Window<WndTask>.Exist)
            {
                Window<WndTask>.Instance.Close();
            }
            WndBackpack.Instance.Close();
            WndEquipDetail.Instance.Close();
            Window<WndStoreHome>.Instance.Close();
            if (WndAccount.Exist)
            {
                WndAccount.Instance.Close();
            }
            if (Window<WndGetGoods>.Exist)
            {
                Window<WndGetGoods>.Instance.Close();
            }
            if (Window<WndPlayerUpgrade>.Exist)
            {
                Window<WndPlayerUpgrade>.Instance.Close();
            }
            if (Window<WndEquipSuitHandbook>.Exist)
            {
                Window<WndEquipSuitHandbook>.Instance.Close();
            }
            if (Window<WndLevelMonsterHandbook>.Exist)
            {
                Window<WndLevelMonsterHandbook>.Instance.Close();
            }
            if (Window<WndLevelMonsterInfo>.Exist)
            {
                Window<WndLevelMonsterInfo>.Instance.Close();
            }
            if (WndLevelReady.Exist)
            {
                WndLevelReady.Instance.Close();
            }
            if (Window<WndTeachSecond>.Exist)
            {
                Window<WndTeachSecond>.Instance.Dispose();
            }
            if (WndRoleInfo.Exist)
            {
                WndRoleInfo.Instance.Dispose();
            }
            if (WndWeaponInfo.Exist)
            {
                WndWeaponInfo.Instance.Dispose();
            }
            if (Window<WndAdvertisement>.Exist)
            {
                Window<WndAdvertisement>.Instance.Dispose();
            }
            if (Window<WndSign>.Exist) 
            {
                Window<WndSign>.Instance.Dispose();
            }
            if (Window<WndRole>.Exist)
            {
                Window<WndRole>.Instance.Close();
            }
            if (Window<WndPvpRanking>.Exist)
            {
                Window<WndPvpRanking>.Instance.Close();
            }
            
            // The unit is destroyed only if one was created, because Destroy can run without a
            // completed scene load.
            if (mCurUnit != null)
            {
                Singleton<UnitManager>.Instance.DestroyUnit(mCurUnit);
            }
            mCamera = null;
            
        }

        /// <summary>
        /// The order matters: handlers are registered first, then the loading window opens, and the
        /// scene load starts last. All the remaining setup happens in OnSceneLoadFinished when the
        /// load completes.
        /// </summary>
        public void Enter()
        {
			HaveNewbieCourse = false;
            // These eight names all route to OnMessage. Exit unregisters exactly the same list, so
            // any name added here must also be added there.
            Singleton<MsgManager>.Instance.Register("UI_ChangeRole", OnMessage);
            Singleton<MsgManager>.Instance.Register("UI_ChangeWeapon", OnMessage);
            Singleton<MsgManager>.Instance.Register("UI_HideRole", OnMessage);
            Singleton<MsgManager>.Instance.Register("UI_ShowRole", OnMessage);
            Singleton<MsgManager>.Instance.Register("ActionUnitArcBar", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_ENTERSKIP", OnMessage);
            Singleton<MsgManager>.Instance.Register("UI_EnableRoleArcBall", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_OPENSIGN", OnMessage);
            
            // The loading window stays open until OnSceneLoadFinished closes it.
            Window<WndLoading>.Instance.Open(true);
            starttime = Time.realtimeSinceStartup;
            // Update forwards its tick to HelperAsynLoading each frame. When this load completes,
            // OnSceneLoadFinished is invoked as the callback.
            Singleton<HelperAsynLoading>.Instance.LoadSceneAsyn("Role", OnSceneLoadFinished);
        }

        /// <summary>
        /// Removes the subscriptions made in Enter, closes or hides the windows, and destroys the
        /// display unit.
        /// </summary>
        public void Exit()
        {           
            if (Window<WndSetting>.Exist)
            {
                Window<WndSetting>.Instance.Close();
            }
            if (WndWeapon.Exist)
            {
                WndWeapon.Instance.Close();
            }

            Singleton<MsgManager>.Instance.Unregister("UI_ChangeRole", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("UI_ChangeWeapon", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("UI_HideRole", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("UI_ShowRole", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("ActionUnitArcBar", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_ENTERSKIP", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("UI_EnableRoleArcBall", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_OPENSIGN", OnMessage);

            WndMain.Instance.Close();
            Window<WndLevel>.Instance.Close();
            // WndEquipment is closed here and then disposed further down.
            WndEquipment.Instance.Close();
            WndMenu.Instance.Close();
            Window<WndDailyCopy>.Instance.Close();
            if (Window<WndTask>.Exist)
            {
                Window<WndTask>.Instance.Close();
            }
            WndBackpack.Instance.Close();
            WndEquipDetail.Instance.Close();
            Window<WndStoreHome>.Instance.Close();
            WndEquipment.Instance.Dispose();
            // The upgrade window and the prompt box are hidden rather than closed, and only if
            // they exist and are currently visible.
            if (Window<WndPlayerUpgrade>.Exist && Window<WndPlayerUpgrade>.Instance.IsVisible)
            {
                Window<WndPlayerUpgrade>.Instance.Hide();
            }
            if (Window<WndPromptBox>.Exist && Window<WndPromptBox>.Instance.IsVisible) 
            {
                Window<WndPromptBox>.Instance.Hide();
            }
            if (Window<WndEquipSuitHandbook>.Exist)
            {
                Window<WndEquipSuitHandbook>.Instance.Close();
            }
            if (Window<WndLevelMonsterHandbook>.Exist)
            {
                Window<WndLevelMonsterHandbook>.Instance.Close();
            }
            if (Window<WndLevelMonsterInfo>.Exist)
            {
                Window<WndLevelMonsterInfo>.Instance.Close();
            }    
            if (Window<WndTeachSecond>.Exist)
            {
                Window<WndTeachSecond>.Instance.Dispose();
            }
            if (WndRoleInfo.Exist)
            {
                WndRoleInfo.Instance.Dispose();
            }
            if (WndWeaponInfo.Exist)
            {
                WndWeaponInfo.Instance.Dispose();
            }
            if (Window<WndAdvertisement>.Exist)
            {
                Window<WndAdvertisement>.Instance.Dispose();
            }
            if (Window<WndSign>.Exist)
            {
                Window<WndSign>.Instance.Dispose();
            }
            if (Window<WndRole>.Exist)
            {
                Window<WndRole>.Instance.Close();
            }
            if (Window<WndPvpRanking>.Exist)
            {
                Window<WndPvpRanking>.Instance.Close();
            }

            
            // Unlike Destroy, there is no null check here. UnitManager receives whatever unit was
            // last assigned.
            Singleton<UnitManager>.Instance.DestroyUnit(mCurUnit);
            mCamera = null;
            
        }

        /// <summary>
        /// Advances the async loader, the units and the windows that need per-frame ticks.
        /// </summary>
        public void Update(float fTick)
        {
            Singleton<HelperAsynLoading>.Instance.Update(fTick);
            Singleton<UnitManager>.Instance.Update(fTick);

            Window<WndDailyCopy>.Instance.Update(fTick);
            Window<WndStoreHome>.Instance.Update(fTick);
            WndMenu.Instance.Update(fTick);
            if (Window<WndGetGoods>.Exist)
            {
                Window<WndGetGoods>.Instance.Update(fTick);
            }
            if (Window<WndWeaponLevelSuccess>.Exist)
            {
                Window<WndWeaponLevelSuccess>.Instance.Update(fTick);
            }
            if (Window<WndPlayerUpgrade>.Exist)
            {
                Window<WndPlayerUpgrade>.Instance.Update(fTick);
            }
            // The sign-in check is polled every frame while SignInTimeAction is set. UpdateSignIn
            // clears the flag once its condition is met, which stops the polling.
            if (Data.Global.SignInTimeAction)
            {
                UpdateSignIn();
            }
        }

        public void FixedUpdate(float fTick)
        { }

        public void LateUpdate(float fTick)
        {
            Singleton<UnitManager>.Instance.LateUpdate(fTick);
        }

        /// <summary>
        /// Dispatches on the message name. Each case reads its arguments from the message by key.
        /// </summary>
        public void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                case "UI_ChangeRole":
                    {
                        // The "as string" casts turn a missing or non-string argument into null,
                        // which is then passed on to ChangeRoleToShow.
                        string rolechangeid = msg.GetArg("ID") as string;
                        string weaponchangeid = msg.GetArg("WeaponID") as string;
                        ChangeRoleToShow(rolechangeid, weaponchangeid);
                    }
                    break;
                case "UI_ChangeWeapon":
                    {
                        string weaponchangeid = msg.GetArg("ID") as string;
                        ChangeWeaponToShow(weaponchangeid);
                    }
                    break;
                case "UI_HideRole":
                    {
                        HideRoleToShow();
                    }
                	break;
				case "UI_ShowRole":
					{
						ShowRoleToShow();
					}
					break;
                case "ActionUnitArcBar":
                    {
                        // This is a direct cast, so the message must carry a bool under "Action".
                        bool enableController = (bool)msg.GetArg("Action");                       
                        if (mCurUnit != null && mCurUnit.UUnit != null)
                        {
                            // Turns the capsule collider on the unit's root object on or off.
                            // Without that collider, layer-based picking of the unit cannot hit
                            // it.
                            CapsuleCollider capsuleCollider = mCurUnit.UObject.gameObject.GetComponent<CapsuleCollider>();
                            if (capsuleCollider != null)
                            {
                                capsuleCollider.enabled = enableController;
                            }
                        }
                    }
                    break;
                case "CMD_ENTERSKIP":
                    {
                        // Resets GameManager and sets SkipState.EnterPlayStata to false before
                        // asking GameStateManager to switch to the skip state.
                        GameManager.Instance.Reset();
                        SkipState.EnterPlayStata = false;
                        Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_Skip);
                    }
                    break;
                case "UI_EnableRoleArcBall":
                    {
                        // A UArcBall component is added if it is missing. When Enable is false,
                        // the component is switched off and the singleton ArcBall binds to the
                        // unit for Y-axis rotation, using the camera from "Cam" and the same three
                        // layers CreateRoleToShow uses. When Enable is true, the singleton is
                        // unbound. Either way, only one of the two drives rotation at a time.
                        bool enable = (bool)msg.GetArg("Enable");
                        UArcBall uArcball = mCurUnit.UObject.gameObject.GetComponent<UArcBall>();
                        if (uArcball == null)
                        {
                            uArcball = mCurUnit.UObject.gameObject.AddComponent<UArcBall>();
                        }
                        uArcball.enabled = enable;
                        if (!enable)
                        {
                            Camera cam = (Camera)msg.GetArg("Cam");
                            Singleton<ArcBall>.Instance.Bind(mCurUnit.UObject, ArcBall.ERotateType.ERT_Y, cam, LayerMask.GetMask(new string[] { "LocalPlayer", "Role", "Weapon" }));
                        }
                        else
                        {
                            Singleton<ArcBall>.Instance.Unbind();
                        }
                    }
                    break;
                case "CMD_OPENSIGN":
                    {
                        OpenSign();
                    }
                    break;
            }
        }
        /// <summary>
        /// Runs once the "Role" scene has loaded. It sets up the camera and character first, then
        /// the windows, then the pending requests, and finally refreshes and saves account data.
        /// </summary>
        private void OnSceneLoadFinished()
        {
            // Logs the scene load time, then restarts the timer so the next log line covers only
            // character creation.
            Singleton<LogManager>.Instance.Log("Load Scene Cost Time :" + (Time.realtimeSinceStartup - starttime));
            starttime = Time.realtimeSinceStartup;

            // The scene must contain an object tagged MainCamera; otherwise GetComponent is called
            // on null.
            GameObject camGameobject = GameObject.FindWithTag("MainCamera");
            mCamera = camGameobject.GetComponent<Camera>();
            // The character is built before any window opens, so role-related windows find
            // mCurUnit already set.
            CreateRoleToShow(Singleton<GameDataManager>.Instance.CurRole.ResID, Singleton<GameDataManager>.Instance.CurWeapon.ResID);

            Singleton<LogManager>.Instance.Log("Create ShowPlayer Cost Time :" + (Time.realtimeSinceStartup - starttime));

            // WndMenu and WndMain are opened with true. Each secondary window is created with
            // false, and only if it does not exist yet, so windows kept from an earlier visit are
            // reused.
            WndMenu.Instance.Open(true);
            if (!Window<WndLevel>.Exist)
            {
                Window<WndLevel>.Instance.Open(false);
            }
            if (!WndLevelReady.Exist)
            {
                WndLevelReady.Instance.Open(false);
            }
            if (!Window<WndDailyCopy>.Exist)
            {
                Window<WndDailyCopy>.Instance.Open(false);
            }
            if (!Window<WndPromptBox>.Exist)
            {
                Window<WndPromptBox>.Instance.Open(false);
            }
            if (!WndEquipDetail.Exist)
            {
                WndEquipDetail.Instance.Open(false);
            }
            if (!WndEquipment.Exist)
            {
                WndEquipment.Instance.Open(false);
            }
            if (!Window<WndStoreHome>.Exist)
            {
                Window<WndStoreHome>.Instance.Open(false);
            }
            if (!WndAccount.Exist)
            {
                WndAccount.Instance.Open(false);
            }
            if (!Window<WndGetGoods>.Exist)
            {
                Window<WndGetGoods>.Instance.Open(false);
            }
            if (!Window<WndPlayerUpgrade>.Exist)
            {
                Window<WndPlayerUpgrade>.Instance.Open(false);
            }
            WndMain.Instance.Open(true);
            
            // Handles a queued window request first, then the weekly sign-in prompt, then the
            // save-data tip.
            OpenWindow();
            OpenSign();
            OpenSaveTip();

            // Input is bound to the game camera before the loading window is closed.
            Singleton<InputManager>.Instance.BindGameCamera();
            Window<WndLoading>.Instance.Close();

            Singleton<AudioManager>.Instance.Play("Audio_MainCity_Bgm", true);

            // A pending weapon purchase hides the main window and the role, opens the weapon
            // window on that weapon's type, and selects the weapon in the list. UI_HideRole is
            // handled by this state's own OnMessage, so sending it removes the display unit and
            // gundam. BuyWeapon is cleared afterwards so the flow runs only once.
            if (Data.Global.BuyWeapon != string.Empty || Data.Global.BuyWeapon != string.Empty)
            {
                WndMain.Instance.Hide();
                Message message = new Message("UI_HideRole");
                Singleton<MsgManager>.Instance.SendMessage(message);
                WeaponDataEntity w = new WeaponDataEntity(Data.Global.BuyWeapon);
                WndWeapon.Instance.Open(false);
                WndWeapon.Instance.CurSelectWeaponType = w.Type;
                Window<WndWeaponList>.Instance.Open(true);
                Window<WndWeaponList>.Instance.Label_Tips.text = Localization.Get("1020009");
                Window<WndWeaponList>.Instance.SelectWeapon(w);
                Data.Global.BuyWeapon = string.Empty;
            }
            // Routes to the role, weapon or equipment screen according to Intensitytype. The value
            // is reset to NONE right after, so the request applies only to this entry. For
            // equipment, an existing window is shown instead of being opened again.
            switch (Data.Global.Intensitytype)
            {
                case Data.IntensityType.NONE:
                    break;
                case Data.IntensityType.ROLE:
                    WndMain.Instance.Hide();
                    Window<WndRole>.Instance.Open(true);
                    break;
                case Data.IntensityType.WEAPON:
                    WndMain.Instance.Hide();
                    WndWeapon.Instance.OpenAndShow();
                    break;
                case Data.IntensityType.EQUIPMENT:
                    WndMain.Instance.Hide();
                    if (WndEquipment.Exist)
                    {
                        WndEquipment.Instance.Show();
                    }
                    else
                    {
                        WndEquipment.Instance.Open(true);
                    }
                    break;
            }
            Data.Global.Intensitytype = Data.IntensityType.NONE;
            // Looked up by name; if it is absent, the field stays null and the show and hide paths
            // skip it.
            mRoleShowPlatform = GameObject.Find("qj (1)");
            // These four calls are class-level reward and unlock checks run on each entry.
            BeldeVia.WndTask.HaveCanGetReward();
            WndAccountAchievement.HaveCanGetRewardAchievement();
            BeldeVia.WndEquipSuitHandbook.HaveCanGetRewardEquipSuit();
            BeldeVia.WndDiamondGoldStore.CheckHaveNewUnLockDiscountBag();
            if (WndMain.Exist)
            {
                WndMain.Instance.ShowRolePoint();
                WndMain.Instance.ShowWeaponPoint();
            }

            // Sends UI_HideDailyCopyPoint, refreshes the daily-copy and PVP unlock states, and
            // saves the account data after all the routing above.
            Message messag = new Message("UI_HideDailyCopyPoint");
            Singleton<MsgManager>.Instance.SendMessage(messag);
            Singleton<GameDataManager>.Instance.RefreshAllDailyCopyUnlockState();
            Singleton<GameDataManager>.Instance.RefreshPvpUnLockState();
            Singleton<GameDataManager>.Instance.SaveAccountData();
            Singleton<LogManager>.Instance.Log("Prepare Cost Time :" + (Time.realtimeSinceStartup - starttime));
        }
        /// <summary>
        /// Opens WndSign when at least one whole day has passed since SignDate, the slot at
        /// SignIndex is still 0, and the last slot of WeekSignStates is also 0. TimeSpan.Days
        /// counts whole days, so a 23-hour gap gives 0 and no window opens, while a 25-hour gap
        /// gives 1. SignDate must be parseable or DateTime.Parse throws.
        /// </summary>
        private void OpenSign()
        {
            DateTime nowTime = GameTimeManager.Instance.Now;
            DateTime SignDate = DateTime.Parse(Singleton<GameDataManager>.Instance.SignDate);
            if ((nowTime - SignDate).Days >= 1)
            {
                if ((Singleton<GameDataManager>.Instance.WeekSignStates[Singleton<GameDataManager>.Instance.SignIndex] == 0)
                    && (Singleton<GameDataManager>.Instance.WeekSignStates[Singleton<GameDataManager>.Instance.WeekSignStates.Length - 1] == 0))
                {
                    Window<WndSign>.Instance.Open(true);
                }
            }
        }
        /// <summary>
        /// Shows the save-data tip at most once per day unless the "OpenSaveDataTip" pref is set to
        /// something other than 1; the default of 1 means the tip is enabled. In every path that
        /// does not show the tip, OpenGiftTip is called directly. When the tip is shown,
        /// OpenGiftTip is attached to its yes button instead.
        /// </summary>
        public void OpenSaveTip()
        {
            if (HaveNewbieCourse)
            {
                return;
            }
            if (UnityEngine.PlayerPrefs.GetInt("OpenSaveDataTip", 1) == 1)
            {
                // The comparison uses only DayOfYear. For example, a stored time on day 45 of any
                // year counts as "today" on day 45. Nothing in this method writes SavedataTipTime.
                if (DateTime.Parse(UnityEngine.PlayerPrefs.GetString("SavedataTipTime", "1/1/1970")).DayOfYear != DateTime.Now.DayOfYear)
                {
                    // Both branches set the same content and callback. An existing window is shown
                    // again, while a missing one is opened with true.
                    if (Window<WndSaveDataTip>.Exist)
                    {
                        Window<WndSaveDataTip>.Instance.Show();
                        Window<WndSaveDataTip>.Instance.SetContent(Localization.Get("1140023"), Localization.Get("1000065"));
                        Window<WndSaveDataTip>.Instance.OnModule1YesButtonClick = OpenGiftTip;
                    }
                    else
                    {
                        Window<WndSaveDataTip>.Instance.Open(true);
                        Window<WndSaveDataTip>.Instance.SetContent(Localization.Get("1140023"), Localization.Get("1000065"));
                        Window<WndSaveDataTip>.Instance.OnModule1YesButtonClick = OpenGiftTip;
                    }
                }
                else
                {
                    OpenGiftTip();
                }
            }
            else
            {
                OpenGiftTip();
            }
        }
        public void OpenGiftTip()
        {
        }
        /// <summary>
        /// Opens the activity window on its month-sign tab. If the month differs from the stored
        /// one, it opens directly. In the same month it opens unless the day also matches; for
        /// example, a stored day 5 with today day 5 returns, but today day 6 opens. WndNewbieBack,
        /// if it exists, is hidden first, along with WndMain.
        /// </summary>
        private void OpenMonthSign()
        {
			DateTime nowTime = GameTimeManager.Instance.Now;
			DateTime lastOpenTime = DateTime.Parse(Singleton<GameDataManager>.Instance.MonthSigntime());
			if (nowTime.Month != DateTime.Parse(Singleton<GameDataManager>.Instance.MonthSigntime()).Month)
			{
				if (WndNewbieBack.Exist)
				{
					WndNewbieBack.Instance.Hide();
				}
				WndMain.Instance.Hide();
				Window<WndActivity>.Instance.Open(true);
				Window<WndActivity>.Instance.SelectItemByName("Button_Activity_MonthSign");
			}
			else
			{
				if (nowTime.Month == lastOpenTime.Month && nowTime.Day == lastOpenTime.Day)
				{
					return;
				}
				else
				{
					if (WndNewbieBack.Exist)
					{
						WndNewbieBack.Instance.Hide();
					}
					WndMain.Instance.Hide();
					Window<WndActivity>.Instance.Open(true);
					Window<WndActivity>.Instance.SelectItemByName("Button_Activity_MonthSign");
				}
            }
        }
        /// <summary>
        /// Consumes Data.Global.OpenWindow. A value containing the WndDailyCopy type name goes to
        /// that window, and any other non-empty value goes to WndMain as a second-level window. The
        /// field is set to null in every case, so a request is handled only once.
        /// </summary>
        private void OpenWindow()
        { 
            if(!string.IsNullOrEmpty(BeldeVia.Data.Global.OpenWindow))
            {
                if (BeldeVia.Data.Global.OpenWindow.Contains(typeof(WndDailyCopy).Name))
                {
                    Window<WndDailyCopy>.Instance.OpenWindow(BeldeVia.Data.Global.OpenWindow);
                }
                else
                {
                    WndMain.Instance.OpenSecondLvWnd(BeldeVia.Data.Global.OpenWindow);
                }
            }
            BeldeVia.Data.Global.OpenWindow = null;
        }
        /// <summary>
        /// Builds the display unit at mPosition, scales it by 1.4, equips the weapon only when
        /// weaponResId is non-empty, and sets the weapon principle mode. It then adds any
        /// role-specific effect, adjusts the colliders, binds rotation to mCamera, and plays the
        /// show pose and weapon sound. Last, it spawns the gundam.
        /// </summary>
        private void CreateRoleToShow(string resID, string weaponResId = "")
        {
            //参数：类型 阵营 模型ID 位置 角度 等级 星级 出生点ID 是否本地控制 是否成型
            mCurUnit = Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_ShowPlayer, ECampType.EFT_Friend, resID, mPosition, 0f, 1u, 1u, 0u, true, false);
            mCurUnit.UObject.localScale = new Vector3(1.4f, 1.4f, 1.4f);
            if (!string.IsNullOrEmpty(weaponResId))
            {                
                mCurUnit.SwitchWeapon(weaponResId);
            }

            mCurUnit.EquipWeapon.SetPrincipleMode("_MODE_ALL");
            
            // Three resIDs get a looping effect: "6" on the root object, and "11" and "7" on the
            // "Bip001 Head" bone. Each effect is added to the unit's EffectList; other IDs get no
            // effect.
            if (resID.Equals("6"))
            {
				UEffect effect = Singleton<UEffectManager>.Instance.PlayEffect("effect_juese_zistexiao", mCurUnit.UObject.gameObject,true);
                mCurUnit.EffectList.Add(effect);
            }
            else if (resID.Equals("11"))
            {
                Transform effecter = Helper.Find(mCurUnit.UObject, "Bip001 Head");
				UEffect effect = Singleton<UEffectManager>.Instance.PlayEffect("effect_liuzai_zisheng", effecter.gameObject,true);
                mCurUnit.EffectList.Add(effect);
            }
            else if (resID.Equals("7"))
            {
                Transform effecter = Helper.Find(mCurUnit.UObject, "Bip001 Head");
				UEffect effect = Singleton<UEffectManager>.Instance.PlayEffect("effect_sisheng_zisheng", effecter.gameObject,true);
                mCurUnit.EffectList.Add(effect);
            }

            // The collider must be a CapsuleCollider, or the cast yields null. Setting the radius
            // to half the height makes the capsule a sphere; a height of 2 gives a radius of 1.
            CapsuleCollider capsulecollider = mCurUnit.UCollider as CapsuleCollider;
            capsulecollider.radius = capsulecollider.height / 2;
            
            // The CharacterController, if present, is disabled.
            CharacterController charactercontroller = mCurUnit.UObject.gameObject.GetComponent<CharacterController>();
            if (charactercontroller != null)
            {
                charactercontroller.enabled = false;
            }
            // The UArcBall component is added if missing and bound to mCamera on the LocalPlayer,
            // Role and Weapon layers. The UI_EnableRoleArcBall message later switches it on or
            // off.
            UArcBall uArcball = mCurUnit.UObject.gameObject.GetComponent<UArcBall>();
            if (uArcball == null)
            {
                uArcball = mCurUnit.UObject.gameObject.AddComponent<UArcBall>();
            }
            uArcball.Bind(mCamera, LayerMask.GetMask(new string[] { "LocalPlayer", "Role", "Weapon" }));
            mCurUnit.EquipWeapon.PlayShowPose(mCurUnit.GetUnitSex());
            PlayWeaponAudio();
			CreateGundamToShow();
        }

        /// <summary>
        /// Destroys the display unit, returns the gundam to its pool, and hides the platform.
        /// ShowRoleToShow restores all three.
        /// </summary>
        private void HideRoleToShow()
        {
            if (mCurUnit != null)
            {
                Singleton<UnitManager>.Instance.DestroyUnit(mCurUnit);
            }
			if(mGundamObj != null)
			{
				mGundamPool.Unspawn(mGundamObj);
				mGundamObj = null;
				mGundamPool = null;
			}
            if (mRoleShowPlatform != null)
            {
                mRoleShowPlatform.SetActive(false);
            }
        }

        /// <summary>
        /// Rebuilds the character from GameDataManager's current role and weapon rather than from
        /// whatever was shown before hiding.
        /// </summary>
        private void ShowRoleToShow()
        {
            ChangeRoleToShow(Singleton<GameDataManager>.Instance.CurRole.ResID, Singleton<GameDataManager>.Instance.CurWeapon.ResID);
            if(mRoleShowPlatform != null)
            {
                mRoleShowPlatform.SetActive(true);
            }
        }

        /// <summary>
        /// The old unit and gundam are removed before CreateRoleToShow runs, because it assigns new
        /// ones and spawns a fresh gundam. Skipping this step would leave the previous gundam out
        /// of its pool.
        /// </summary>
        private void ChangeRoleToShow(string resId, string weaponResId = "")
        {
            if (mCurUnit != null)
            {
                Singleton<UnitManager>.Instance.DestroyUnit(mCurUnit);
            }
			if(mGundamObj != null)
			{
				mGundamPool.Unspawn(mGundamObj);
				mGundamObj = null;
				mGundamPool = null;
			}
            CreateRoleToShow(resId, weaponResId);
        }

        /// <summary>
        /// Keeps the current unit and only swaps its weapon, then replays the pose and sound. The
        /// gundam is left as it is.
        /// </summary>
        private void ChangeWeaponToShow(string resId)
        {
            if (mCurUnit.UObject != null)
            {
                mCurUnit.SwitchWeapon(resId);
                mCurUnit.EquipWeapon.PlayShowPose(mCurUnit.GetUnitSex());
                PlayWeaponAudio();
            }
        }
		
		/// <summary>
		/// Spawns a gundam only when the unit is a ShowPlayer whose startup strategic prop names a
		/// GundamResID. An empty ID returns without touching the pool fields. The pool is looked up
		/// by the gundam's prefab path.
		/// </summary>
		private void CreateGundamToShow()
		{
			ShowPlayer player = mCurUnit as ShowPlayer;
			if(player == null)
			{
				return;
			}
			StrategicPropDataEntity entity =  new StrategicPropDataEntity(player.Property.StartupStrategicProp);
			if(string.IsNullOrEmpty(entity.GundamResID))
			{
				return;
			}
			GundamDataEntity gundam = new GundamDataEntity(entity.GundamResID);
			if(gundam == null)
			{
				return;
			}
			
			string path = gundam.Perfab;
			mGundamPool = Singleton<ObjectPoolManager>.Instance.GetPool(path);
			mGundamObj = mGundamPool.Spawn(mGundamPos, Quaternion.identity);
            Singleton<AudioManager>.Instance.Play("Audio_JiQiRen_Show", 3);
		}
		
		
        /// <summary>
        /// Picks a sound prefix by weapon type; gloves, swords and any unlisted types leave it
        /// null, so no sound plays. The player's sex adds a suffix; for example, a snipe gun on a
        /// male player plays "Audio_JuJiShow_PlayerMan". A sex that is neither leaves the bare
        /// prefix.
        /// </summary>
        private void PlayWeaponAudio()
        {
            string audioName = null;
            switch (mCurUnit.EquipWeapon.Attrib.WeaponType)
            {
                case WeaponProperty.EWeaponType.EWT_DoubleGun:
                case WeaponProperty.EWeaponType.WET_SpeedDoubleGun:
                    audioName = "Audio_ShuangQiangShow_";
                    break;
                case WeaponProperty.EWeaponType.EWT_FireCannon:
					audioName = "Audio_HuoshenPaoShow_";
                    break;
                case WeaponProperty.EWeaponType.EWT_Gloves:
                    break;
                case WeaponProperty.EWeaponType.EWT_ScatterGun:
					audioName = "Audio_SandanQiangShow_";
                    break;
                case WeaponProperty.EWeaponType.EWT_SnipeGun:
					audioName = "Audio_JuJiShow_";
                    break;
                case WeaponProperty.EWeaponType.EWT_Sword:
                    break;
            }
            if (!string.IsNullOrEmpty(audioName))
            {
                if (mCurUnit.GetUnitSex() == EPlayerSex.EPS_Man)
                {
                    audioName = audioName + "PlayerMan";
                }
                else if (mCurUnit.GetUnitSex() == EPlayerSex.EPS_Woman)
                {
                    audioName = audioName + "PlayerWoman";
                }
                Singleton<AudioManager>.Instance.Play(audioName, 3);
            }
        }
        /// <summary>
        /// Applies the same whole-day test as OpenSign but checks only the slot at SignIndex. When
        /// it passes, the method clears SignInTimeAction so Update stops polling, marks the sign-in
        /// award on WndMain, and resets WndSign's buttons if those windows exist. Otherwise the
        /// flag stays set and the check repeats on the next frame.
        /// </summary>
        private void UpdateSignIn()
        {
            DateTime nowTime = GameTimeManager.Instance.Now;
            DateTime SignDate = DateTime.Parse(Singleton<GameDataManager>.Instance.SignDate);
			if ((nowTime - SignDate).Days >=1)
			{
				if((Singleton<GameDataManager>.Instance.WeekSignStates[Singleton<GameDataManager>.Instance.SignIndex]==0))
				{
					Data.Global.SignInTimeAction =false;
                    if (WndMain.Exist)
                    {
					    WndMain.Instance.SetSignInAward(true, false);
                    }
					if(Window<WndSign>.Exist)
					{
						Window<WndSign>.Instance.ResetButtonState();
					}
				}
			}
        }
    }
}
