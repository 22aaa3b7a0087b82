/*
 * Runs the resource-PvP lobby game state. Enter registers its message names and loads a scene
 * asynchronously behind a loading window. OnSceneLoadFinished then opens the lobby windows and
 * asks PvpResMainManager to create the role. OnMessage sends commands to a state change or a
 * manager call, and sends UI messages to the showcase helpers. Those helpers destroy and rebuild
 * the displayed player unit in mCurUnit and a pooled companion object held in mGundamObj and
 * mGundamPool. Exit mirrors Enter's registrations and tears down the shown unit, the manager and
 * any open windows; the result handlers at the end update coin and power counts and open result
 * windows.
 */
using System;

namespace BeldeVia
{
    public sealed class PvpResMainState : GameState
    {
   
        /// <summary>
        /// The player unit shown on the display platform. CreateRoleToShow creates it, and it is
        /// passed to UnitManager.DestroyUnit before a replacement is made and again on Exit.
        /// </summary>
        private Unit mCurUnit = null;

        /// <summary>
        /// Fixed world position shared by every showcase unit that CreateRoleToShow spawns.
        /// </summary>
        private static readonly UnityEngine.Vector3 mPosition = new UnityEngine.Vector3(-4.85f, -0.7319881f, -2.79f);

        /// <summary>
        /// Instance spawned from mGundamPool for the player's startup strategic prop. It and its
        /// pool are set together and cleared together, so Unspawn always returns the object to the
        /// pool that produced it.
        /// </summary>
        private UnityEngine.GameObject mGundamObj = null;
        private ObjectPool mGundamPool = null;
        /// <summary>
        /// Spawn position for the pooled companion object, separate from the player's position.
        /// </summary>
        private static readonly UnityEngine.Vector3 mGundamPos = new UnityEngine.Vector3(-4.43f, 0.13f, -4.58f);

        private UnityEngine.GameObject mRoleShowPlatform = null;

        public PvpResMainState() { }

        #region Implementation of GameState

        public EGameStateType StateType
        {
            get { return EGameStateType.EGST_PvpResMainState; }
        }

        public void Init()
        {
            
        }

        /// <summary>
        /// Closes the two lobby windows and tears down the manager; Exit repeats these calls, so
        /// either path leaves them closed.
        /// </summary>
        public void Destroy()
        {
            WndMenu.Instance.Close();
            WndPvpResMain.Instance.Close();
            Singleton<PvpResMainManager>.Instance.Destroy();
        }

        public void Enter()
        {
            // Each name registered here is unregistered in Exit with the same OnMessage delegate,
            // so the two lists must stay in step or the handler keeps receiving messages after the
            // state is left.
            Singleton<MsgManager>.Instance.Register("CMD_STARTPVPRES", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_ENTERMAINCITY", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_PVPRESVICTORY", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_PVPRESFAIL", OnMessage);

            Singleton<MsgManager>.Instance.Register("CMD_SELECTROLE", OnMessage);

            Singleton<MsgManager>.Instance.Register("UI_ChangeRole", OnMessage);
            Singleton<MsgManager>.Instance.Register("UI_ChangeWeapon", OnMessage);
            Singleton<MsgManager>.Instance.Register("UI_HideRole", OnMessage);
            Singleton<MsgManager>.Instance.Register("UI_ShowRole", OnMessage);


            // The loading window opens before the scene load starts and closes only at the end of
            // OnSceneLoadFinished, so it covers the whole load and window setup.
            Window<WndLoading>.Instance.SetRollTip(true);
            Window<WndLoading>.Instance.Open(true);
            Singleton<HelperAsynLoading>.Instance.LoadSceneAsyn("Map_PVP02", OnSceneLoadFinished, 0.01f);
        }

        public void Exit()
        {
            Singleton<MsgManager>.Instance.Unregister("CMD_STARTPVPRES", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_ENTERMAINCITY", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_PVPRESVICTORY", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_PVPRESFAIL", OnMessage);

            Singleton<MsgManager>.Instance.Unregister("CMD_SELECTROLE", OnMessage);

            Singleton<MsgManager>.Instance.Unregister("UI_ChangeRole", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("UI_ChangeWeapon", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("UI_HideRole", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("UI_ShowRole", OnMessage);

            // The showcase unit is removed before the manager is destroyed, and the optional
            // windows below are closed only when their Exist check passes.
            if (mCurUnit != null)
            {
                Singleton<UnitManager>.Instance.DestroyUnit(mCurUnit);
            }
            Singleton<PvpResMainManager>.Instance.Destroy();

            WndMenu.Instance.Close();
            WndPvpResMain.Instance.Close();
            if (WndAttackRoleInfo.Exist)
                WndAttackRoleInfo.Instance.Close();
            if (Window<WndPVPResRecord>.Exist)
                Window<WndPVPResRecord>.Instance.Close();
            if (Window<WndPvpResLeaderBoard>.Exist)
                Window<WndPvpResLeaderBoard>.Instance.Close();
            if (WndPvpResRoleInfo.Exist)
                WndPvpResRoleInfo.Instance.Close();
            if (Window<WndResourceBattle>.Exist)
                Window<WndResourceBattle>.Instance.Close();
        }

        /// <summary>
        /// Ticks the async loader first, then units, drops and the manager; optional windows are
        /// ticked only when they exist, and WndResourceBattle only when it is also visible.
        /// </summary>
        public void Update(float fTick)
        {
            Singleton<HelperAsynLoading>.Instance.Update(fTick);
            Singleton<UnitManager>.Instance.Update(fTick);

            Singleton<DropThingManager>.Instance.Update(fTick);
            Singleton<PvpResMainManager>.Instance.Update(fTick);

            Window<WndStoreHome>.Instance.Update(fTick);

            WndMenu.Instance.Update(fTick);
            if (Window<WndGetGoods>.Exist)
                Window<WndGetGoods>.Instance.Update(fTick);
            if (Window<WndPlayerUpgrade>.Exist)
                Window<WndPlayerUpgrade>.Instance.Update(fTick);

            if (Window<WndResourceBattle>.Exist && Window<WndResourceBattle>.Instance.IsVisible)
                Window<WndResourceBattle>.Instance.Update(fTick);
        }

        public void FixedUpdate(float fTick)
        {
         
        }

        public void LateUpdate(float fTick)
        {
            Singleton<UnitManager>.Instance.LateUpdate(fTick);
        }

        /// <summary>
        /// Dispatches on the message name. CMD_STARTPVPRES, CMD_PVPRESVICTORY and CMD_PVPRESFAIL
        /// are registered but have no case here, so this state ignores them.
        /// </summary>
        public void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                case "CMD_ENTERMAINCITY":
                    // Reset runs before ChangeState, so the main city state starts from reset game
                    // data.
                    GameManager.Instance.Reset();
                    Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_MainCity);
                    break;
                case "CMD_SELECTROLE":
                    {
                       
                        // Arguments are read with "as", so a missing or non-string argument
                        // becomes null and that null is passed on.
                        string id = msg.GetArg("ResID") as string;
                        Singleton<PvpResMainManager>.Instance.SelectedRole(id);
                        break;
                    }
                case "UI_ChangeRole":
                    {
                        string id = msg.GetArg("ID") as string;
                        string weaponId = msg.GetArg("WeaponID") as string;
                        ChangeRoleToShow(id, weaponId);
                        break;
                    }
                case "UI_ChangeWeapon":
                    {
                        string id = msg.GetArg("ID") as string;
                        ChangeWeaponToShow(id);
                        break;
                    }
                case "UI_HideRole":
                    {
                        HideRoleToShow();
                        break;
                    }
                case "UI_ShowRole":
                    {
                        ShowRoleToShow();
                        break;
                    }
            }
        }

        /// <summary>
        /// Removes both the shown unit and the pooled object without creating replacements;
        /// UI_ShowRole later rebuilds them from the current role and weapon.
        /// </summary>
        private void HideRoleToShow()
        {
            if (mCurUnit != null)
            {
                Singleton<UnitManager>.Instance.DestroyUnit(mCurUnit);
            }

            // mGundamPool is only ever set together with mGundamObj, so checking the object is
            // enough before Unspawn, and clearing both stops a second Unspawn of the same object.
            if (mGundamObj != null)
            {
                mGundamPool.Unspawn(mGundamObj);
                mGundamObj = null;
                mGundamPool = null;
            }
        }

        /// <summary>
        /// Rebuilds the showcase from GameDataManager's current role and weapon resource IDs.
        /// </summary>
        private void ShowRoleToShow()
        {
            ChangeRoleToShow(Singleton<GameDataManager>.Instance.CurRole.ResID, Singleton<GameDataManager>.Instance.CurWeapon.ResID);
        }

        /// <summary>
        /// Does the same teardown as HideRoleToShow, then creates afresh; the empty default for
        /// weaponResId makes CreateRoleToShow skip the weapon switch.
        /// </summary>
        private void ChangeRoleToShow(string resId, string weaponResId = "")
        {
            if (mCurUnit != null)
            {
                Singleton<UnitManager>.Instance.DestroyUnit(mCurUnit);
            }

            if (mGundamObj != null)
            {
                mGundamPool.Unspawn(mGundamObj);
                mGundamObj = null;
                mGundamPool = null;
            }

            CreateRoleToShow(resId, weaponResId);
        }

        /// <summary>
        /// Swaps only the weapon on the existing unit, then replays the show pose for the unit's
        /// sex and plays the matching weapon sound; nothing happens when the unit has no UObject.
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
        /// Builds the showcase in a fixed order: create the unit at mPosition, scale it, switch the
        /// weapon if one is given, add per-role effects, adjust physics, bind drag rotation, play
        /// the pose and sound, and spawn the companion object.
        /// </summary>
        private void CreateRoleToShow(string resID,string weaponResId = "")
        {
            // create player
            mCurUnit = Singleton<UnitManager>.Instance.CreateUnit(
                Unit.EUnitType.EUT_ShowPlayer,
                ECampType.EFT_Friend,
                resID,
                mPosition,
                0.0f
            );

            // A uniform 1.4 scale enlarges the displayed unit; the collider adjustment further
            // down runs after this.
            mCurUnit.UObject.localScale = new UnityEngine.Vector3(1.4f, 1.4f, 1.4f);

            // switch weapon
			if(!string.IsNullOrEmpty(weaponResId))
            	mCurUnit.SwitchWeapon(weaponResId);

            // This runs after any weapon switch, so the mode is applied to the weapon that is
            // actually equipped.
            mCurUnit.EquipWeapon.SetPrincipleMode("_MODE_ALL");

            // Resource IDs "6", "11" and "7" get an extra effect, recorded in the unit's
            // EffectList. For "11" and "7" the effect is attached to the object found by the name
            // "Bip001 Head", so that name must exist in the model or root is null.
            if (resID.Equals("6"))
            {
                UEffect effext = Singleton<UEffectManager>.Instance.PlayEffect("effect_juese_zistexiao", mCurUnit.UObject.gameObject, true, true);
                mCurUnit.EffectList.Add(effext);
            }
            else if(resID.Equals("11"))
            {
                UnityEngine.Transform root = mCurUnit.UObject.Find("Bip001 Head", true);
                UEffect effext2 = Singleton<UEffectManager>.Instance.PlayEffect("effect_liuzai_zisheng", root.gameObject, true, true);
                mCurUnit.EffectList.Add(effext2);
            }
            else if (resID.Equals("7"))
            {
                UnityEngine.Transform root = mCurUnit.UObject.Find("Bip001 Head", true);
                UEffect effext2 = Singleton<UEffectManager>.Instance.PlayEffect("effect_sisheng_zisheng", root.gameObject, true, true);
                mCurUnit.EffectList.Add(effext2);
            }

            // disable collider
            UnityEngine.CapsuleCollider collider = mCurUnit.UCollider as UnityEngine.CapsuleCollider;
            // Sets the radius to half the height, which turns the capsule into a sphere; for
            // example, a height of 2 gives a radius of 1. The cast expects UCollider to be a
            // CapsuleCollider.
            collider.radius = collider.height / 2f;
            var charController = mCurUnit.UObject.gameObject.GetComponent<UnityEngine.CharacterController>();
            if (charController != null)
            {
                // A CharacterController is optional on the object; when one exists it is switched
                // off for the display unit.
                charController.enabled = false;
            }

            // Adds UArcBall only when the object lacks one, so exactly one component is bound. It
            // is bound to the role-info window's camera, the three named layers and Y-axis
            // rotation, with 0.5f and 0.9f passed as given.
            UArcBall arcBall = mCurUnit.UObject.gameObject.GetComponent<UArcBall>();
            if (arcBall == null)
            {
                arcBall = mCurUnit.UObject.gameObject.AddComponent<UArcBall>();
            }
            arcBall.Bind(
              WndPvpResRoleInfo.Instance.ViewCamera,
              UnityEngine.LayerMask.GetMask("LocalPlayer", "Role", "Weapon"),
              UArcBall.ERotateType.ERT_Y,
              0.5f,
              0.9f
          );

            // play wait pose
            mCurUnit.EquipWeapon.PlayShowPose(mCurUnit.GetUnitSex());
            PlayWeaponAudio();

            // Runs last because it reads mCurUnit, which must already be the new unit.
            CreateGundamToShow();
        }

        /// <summary>
        /// Spawns a companion only for ShowPlayer units whose startup strategic prop has a
        /// non-empty GundamResID. Otherwise mGundamObj and mGundamPool stay null, which the
        /// teardown checks rely on.
        /// </summary>
        private void CreateGundamToShow()
        {
            ShowPlayer player = mCurUnit as ShowPlayer;

            if (player == null)
                return;

            var curStrategicProp = new StrategicPropDataEntity(player.Property.StartupStrategicProp);
            if (string.IsNullOrEmpty(curStrategicProp.GundamResID))
                return;

            var gundamInfo = new GundamDataEntity(curStrategicProp.GundamResID);
            if (gundamInfo == null)
                return;

            var perfab = gundamInfo.Perfab;

            // Gets the pool for the prefab and spawns at mGundamPos with no rotation; both fields
            // are kept so teardown can return the object to this same pool.
            mGundamPool = Singleton<ObjectPoolManager>.Instance.GetPool(perfab, 0);
            mGundamObj = mGundamPool.Spawn(mGundamPos, UnityEngine.Quaternion.identity, true);

            Singleton<AudioManager>.Instance.Play("Audio_JiQiRen_Show", (int)EAudioType.EAT_Cockpit);
        }

        /// <summary>
        /// Builds a sound name from a weapon-type prefix plus a sex suffix. For example,
        /// EWT_SnipeGun with EPS_Man gives "Audio_JuJiShow_PlayerMan". Gloves, swords and any
        /// unlisted type leave the name null, and then nothing plays.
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
                case WeaponProperty.EWeaponType.EWT_ScatterGun:
                    audioName = "Audio_SandanQiangShow_";
                    break;
                case WeaponProperty.EWeaponType.EWT_SnipeGun:
                    audioName = "Audio_JuJiShow_";
                    break;
                case WeaponProperty.EWeaponType.EWT_Gloves:
                case WeaponProperty.EWeaponType.EWT_Sword:
                default:
                    break;
            }

            if (!string.IsNullOrEmpty(audioName))
            {
                // A sex other than man or woman adds no suffix, so the name with only the prefix
                // is played.
                if (mCurUnit.GetUnitSex() == EPlayerSex.EPS_Man)
                {
                    audioName += "PlayerMan";
                }
                else if (mCurUnit.GetUnitSex() == EPlayerSex.EPS_Woman)
                {
                    audioName += "PlayerWoman";
                }

                Singleton<AudioManager>.Instance.Play(audioName, (int)EAudioType.EAT_Cockpit);
            }

        }

        /// <summary>
        /// A unit is created and UnitManager.Destroy is called before any window opens.
        /// PvpResMainManager.CreateRole runs only after the camera is bound, and the loading window
        /// closes last.
        /// </summary>
        private void OnSceneLoadFinished()
        {
            Singleton<UnitManager>.Instance.CreateUnit(
                Unit.EUnitType.EUT_Monster,
                ECampType.EFT_Enemy,
                "1",
                UnityEngine.Vector3.zero,
                180.0f
            );

            Singleton<UnitManager>.Instance.Destroy();

            WndMenu.Instance.Open(true);
            WndPvpResMain.Instance.Open(true);
       
            // These windows are opened with false, unlike the two above, and the Exist guards open
            // some of them only if they do not exist yet.
            Window<WndLevel>.Instance.Open(false);
            if (!WndLevelReady.Exist)
                WndLevelReady.Instance.Open(false);
            Window<WndDailyCopy>.Instance.Open(false);
            if (!Window<WndPromptBox>.Exist)
                Window<WndPromptBox>.Instance.Open(false);
            WndEquipDetail.Instance.Open(false);
            WndEquipment.Instance.Open(false);
            Window<WndStoreHome>.Instance.Open(false);
            if (!WndAccount.Exist)
                WndAccount.Instance.Open(false);
       
            if (!Window<WndGetGoods>.Exist)
                Window<WndGetGoods>.Instance.Open(false);
            if (!Window<WndPlayerUpgrade>.Exist)
                Window<WndPlayerUpgrade>.Instance.Open(false);
      

            Singleton<InputManager>.Instance.BindGameCamera();
            Singleton<PvpResMainManager>.Instance.CreateRole();

            Window<WndLoading>.Instance.Close();
        }

        #endregion

        public void GameWin(params object[] obj)
        {
        }

        private void GameLose()
        {
        }

        /// <summary>
        /// Opens the victory window without applying any award or rank change.
        /// </summary>
        private void WinPvpEndError()
        {
            Window<WndPvpVictory>.Instance.Open(true);
        }

        private void LosePvpEndError()
        {
            Window<WndPvpFailing>.Instance.Show();
        }

        /// <summary>
        /// Adds the success award as coins, deducts PvpPower, opens the victory window and then
        /// works out the rank gain. A lower number is a better rank here: with selfRank 50 and
        /// EnemyRank 20, upRank is 30 and selfRank becomes 20. If the player already ranks at or
        /// above the enemy, upRank stays 0 and selfRank is unchanged.
        /// </summary>
        private void WinPvpEndSucceed(PB.HC_PVP_END ret)
        {
            Singleton<GameDataManager>.Instance.AddPvpCoin((uint)Singleton<GameDataManager>.Instance.PvpSucceedAward);
            PlayerPowerManager.Instance.PlayerPower -= Singleton<GameDataManager>.Instance.PvpPower;

            Window<WndPvpVictory>.Instance.Open(true);

            //战斗结束后的排名处理
 
            int selfRank = Singleton<GameDataManager>.Instance.PvpRank;

            int upRank = 0;
            if (selfRank > Singleton<PvpManager>.Instance.EnemyRank)
            {
                upRank = selfRank - Singleton<PvpManager>.Instance.EnemyRank;
                selfRank = Singleton<PvpManager>.Instance.EnemyRank;
            }

            Window<WndPvpVictory>.Instance.Init(Singleton<GameDataManager>.Instance.MaxPvpRank, selfRank, upRank, Singleton<GameDataManager>.Instance.PvpSucceedAward);
        }

        /// <summary>
        /// Adds the failure award instead of the success award but deducts the same PvpPower.
        /// </summary>
        private void LosePvpEndSucceed(PB.HC_PVP_END ret)
        {
            Singleton<GameDataManager>.Instance.AddPvpCoin((uint)Singleton<GameDataManager>.Instance.PvpFaildAward);
            PlayerPowerManager.Instance.PlayerPower -= Singleton<GameDataManager>.Instance.PvpPower;

            Window<WndPvpFailing>.Instance.Show();
        }

        /// <summary>
        /// Makes the same coin and power updates as WinPvpEndSucceed, but only shows the victory
        /// window, with no rank calculation.
        /// </summary>
        private void WinGetPvpAwardSucceed(PB.HC_UPDATE_BASE_ATTR ret)
        {
            Singleton<GameDataManager>.Instance.AddPvpCoin((uint)Singleton<GameDataManager>.Instance.PvpSucceedAward);
            PlayerPowerManager.Instance.PlayerPower -= Singleton<GameDataManager>.Instance.PvpPower;

            Window<WndPvpVictory>.Instance.Show();
        }

        private void LoseGetPvpAwardSucceed(PB.HC_UPDATE_BASE_ATTR ret)
        {
            Singleton<GameDataManager>.Instance.AddPvpCoin((uint)Singleton<GameDataManager>.Instance.PvpFaildAward);
            PlayerPowerManager.Instance.PlayerPower -= Singleton<GameDataManager>.Instance.PvpPower;

            Window<WndPvpFailing>.Instance.Show();
        }
    }
}
