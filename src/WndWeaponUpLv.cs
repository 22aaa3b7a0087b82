/*
 * Weapon upgrade screen. It shows current and next values for four upgrade options, lets the
 * player pick one, pays for an upgrade through `GameDataManager`, and displays a rotatable 3D
 * model of the weapon taken from an object pool. `WndWeaponUpLv` keeps a lazily created static
 * instance, and each `WeaponUpLvProject` reaches back through it to set the shared price label,
 * upgrade button, max-level sprite and level marks. `OnOpen` must have looked up the widgets
 * before `InitWeaponUpLvInfo` fills them and selects the first option. A successful upgrade
 * refreshes that option's row, redraws the selection, opens a success window and counts
 * achievements and a daily task. When the weapon is the arena defense weapon, it also sends the
 * new levels to the server.
 */
using System;
using UnityEngine;


namespace BeldeVia
{
    public class WndWeaponUpLv : WindowT
    {
        /// <summary>
        /// These act as identifiers. `WeaponUpLvProject` compares its stored name against these
        /// entries, so their order must match option indices 0 to 3, which the button names and
        /// selection switches also use.
        /// </summary>
        public static string[] ProjectNames = new string[4] { "Increase Damage", "Increase Distance", "Increase Ammo", "Increase DOTDMG" };
        /// <summary>
        /// A digit is appended at use: 1 for the unselected icon and 2 for the selected one.
        /// </summary>
        public static string[] WeaponUpLvTypeIcons_Names = new string[4] { "ui_weapon_role_uplv_dy_", "ui_weapon_role_uplv_qg_", "ui_weapon_role_uplv_dj_", "ui_weapon_role_uplv_qk_" };
        /// <summary>
        /// Sprite for a level mark that has been reached; `UpLvMark_2` is for one not yet reached.
        /// </summary>
        public static string UpLvMark_1 = "ui_wls_point";
        public static string UpLvMark_2 = "ui_wls_point_0";
        public override string PrefabName { get { return "WndWeaponUpLv"; } }

        /// <summary>
        /// Pool that spawned `mUObject`. The model goes back to this pool on close or before a new
        /// model is spawned.
        /// </summary>
        private ObjectPool mPool;
        private GameObject mUObject;

        /// <summary>
        /// One entry per upgrade option, filled in `OnOpen`.
        /// </summary>
        private WeaponUpLvProject[] mWeaponUpLvProjects = new WeaponUpLvProject[4];

        /// <summary>
        /// Builds the window object on first access and also stores it in the inherited
        /// `msInstance`.
        /// </summary>
        new public static WndWeaponUpLv Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new WndWeaponUpLv();
                    mInstance.msInstance = mInstance;
                }
                return mInstance;
            }
        }

        public static bool Exist
        {
            // True only when an instance exists and its window object has been created.
            get { return mInstance != null && mInstance.WndObject != null; }
        }

        public static void NewbieCourseInit()
        {
            // Publishes this window, creating it if needed, as the base class's current instance.
            WindowT.Instance = Instance;
        }

        protected override void SetInstanceNull()
        {
            // Clears the static so the next `Instance` access builds a new window.
            mInstance = null;

            base.SetInstanceNull();
        }

        private static WndWeaponUpLv mInstance;

        private WeaponDataEntity mWeaponData;

        public WeaponDataEntity WeaponData { get { return mWeaponData; } }

        private UISprite mSprite_Quality;
        private UILabel mLabel_Name;

        private UILabel mLabel_UplvProject;
        private UILabel mLabel_Damage;
        private UILabel mLabel_NextDamage;
        private UILabel mLabel_Distance;
        private UILabel mLabel_NextDistance;
        private UILabel mLabel_Ammo;
        private UILabel mLabel_NextAmmo;
        private UILabel mLabel_DOTDMG;
        private UILabel mLabel_NextDOTDMG;
        private UILabel mLabel_FireRate;

        private UISprite mSprite_DamageUp;
        private UISprite mSprite_DistanceUp;
        private UISprite mSprite_AmmoUp;
        private UISprite mSprite_DOTDMGUp;

        /// <summary>
        /// The option currently highlighted. Switching options first deselects it.
        /// </summary>
        private WeaponUpLvProject mCurSeletProject;
        private UIGrid mGrid_UpLVProject;

        /// <summary>
        /// Ten marks, so a level count above ten is shown as ten.
        /// </summary>
        private UISprite[] mSpriteMarks = new UISprite[10];
        public UILabel Label_UplvProject { get { return mLabel_UplvProject; } }
        public UISprite[] SpriteMarks { get { return mSpriteMarks; } }

        private UIButton mButton_UpLv;
        private UILabel mLabel_Price;
        private UISprite mSprite_PriceIcon;
        private UILabel mLabel_UpLv;
        private UISprite mSprite_LvMax;
        public UIButton Button_UpLv { get { return mButton_UpLv; } }
        public UILabel Label_Price { get { return mLabel_Price; } }
        public UISprite Sprite_PriceIcon { get { return mSprite_PriceIcon; } }
        public UILabel Label_UpLv { get { return mLabel_UpLv; } }
        public UISprite Sprite_LvMax { get { return mSprite_LvMax; } }

        /// <summary>
        /// The option sent with the upgrade request. `UpLvSucceed` uses it to choose which stat row
        /// to refresh.
        /// </summary>
        private WeaponDataEntity.EWeaponUplvOption mCurWeaponUplvOption;

        protected override bool OnOpen()
        {
            mSprite_Quality = Sprite("Sprite_Quality");
            mLabel_Name = Label("Label_Name");

            mLabel_UplvProject = Label("Label_UplvProject");
            mLabel_Damage = Label("Label_Damage");
            mLabel_NextDamage = Label("Label_NextDamage");
            mLabel_Distance = Label("Label_Distance");
            mLabel_NextDistance = Label("Label_NextDistance");
            mLabel_Ammo = Label("Label_Ammo");
            mLabel_NextAmmo = Label("Label_NextAmmo");
            mLabel_DOTDMG = Label("Label_DOTDMG");
            mLabel_NextDOTDMG = Label("Label_NextDOTDMG");
            mLabel_FireRate = Label("Label_FireRate");

            mSprite_DamageUp = Sprite("Sprite_DamageUp");
            mSprite_DistanceUp = Sprite("Sprite_DistanceUp");
            mSprite_AmmoUp = Sprite("Sprite_AmmoUp");
            mSprite_DOTDMGUp = Sprite("Sprite_DOTDMGUp");

            // Option i takes the widgets whose names end in "#i", plus `ProjectNames[i]` and icon
            // prefix i.
            for (int i = 0; i < mWeaponUpLvProjects.Length; ++i)
            {
                mWeaponUpLvProjects[i] = new WeaponUpLvProject(
                    Sprite("Sprite_DataSelect#" + i),
                    Sprite("Sprite_Icon#" + i),
                    Sprite("Sprite_UpLvFloor#" + i),
                    Button("Button_UpLvProject#" + i),
                    Label("Label_UpLvName#" + i),
                    ProjectNames[i], WeaponUpLvTypeIcons_Names[i]);
            }

            mGrid_UpLVProject = Grid("Grid_UpLVProject");

            for (int i = 0; i < mSpriteMarks.Length; ++i)
            {
                mSpriteMarks[i] = Sprite("Sprite_Mark#" + i);
            }

            mButton_UpLv = UButton("Button_UpLv");
            mLabel_Price = Label("Label_Price");
            mSprite_PriceIcon = Sprite("Sprite_PriceIcon");
            mLabel_UpLv = Label("Label_UpLv");
            mSprite_LvMax = Sprite("Sprite_LvMax");

            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                // Shows the list and info windows again, then closes this one, which returns the
                // model to its pool through `OnClose`.
                case "Button_Return":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", (int)BeldeVia.Deploy.EAudioPlayType.EAPT_VOICE);
                    WndWeaponList.Instance.Show();
                    WndWeaponInfo.Instance.Show();
                    Close();
                    break;
                // Each option button's "#i" suffix maps to option index i.
                case "Button_UpLvProject#0":
                    SelectWeaponUpLvProject(0);
                    break;
                case "Button_UpLvProject#1":
                    SelectWeaponUpLvProject(1);
                    break;
                case "Button_UpLvProject#2":
                    SelectWeaponUpLvProject(2);
                    break;
                case "Button_UpLvProject#3":
                    SelectWeaponUpLvProject(3);
                    break;
                case "Button_UpLv":
                    UpLvSelectedProject();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Fills every row from the weapon data. Damage is the sum of base attack and the fire, ice
        /// and thunder attacks, so 100 + 10 + 0 + 5 shows "115". Each "next" value is shown with
        /// its up arrow only when a next step exists; otherwise the label is blanked and the arrow
        /// hidden.
        /// </summary>
        public void InitWeaponUpLvInfo(WeaponDataEntity wde)
        {
            mWeaponData = wde;

            mSprite_Quality.spriteName = WndWeaponInfo.WeaponQuality[wde.QualityValue];
            mLabel_Name.text = Localization.Get(wde.Name);

            mLabel_Damage.text = (wde.CurrentAttackValue + wde.FireAttack + wde.IceAttack + wde.ThunderAttack).ToString();
            mLabel_Distance.text = wde.CurrentShootDistValue + "M";
            // A weapon whose `MagazineBullets` is zero shows a localized text instead of
            // "bullets/max".
            mLabel_Ammo.text = wde.MagazineBullets == 0 ? Localization.Get("1080010") : wde.MagazineBullets + "/" + wde.CurrentMaxMagazineNumLvValue;
            // The buff name comes from the BUFF table keyed by the buff id.
            mLabel_DOTDMG.text = Localization.Get(DataContainer<string, BeldeVia.Deploy.BUFF>.Instance[wde.CurrentBuffValue].Name);
            mLabel_FireRate.text = Localization.Get(wde.ShootSpeed);

            if (wde.NextAttackValue > 0)
            {
                mLabel_NextDamage.text = (wde.NextAttackValue + wde.FireAttack + wde.IceAttack + wde.ThunderAttack).ToString();
                mSprite_DamageUp.gameObject.SetActive(true);
            }
            else
            {
                mLabel_NextDamage.text = string.Empty;
                mSprite_DamageUp.gameObject.SetActive(false);
            }
            if (wde.NextShootDistValue > 0)
            {
                mLabel_NextDistance.text = wde.NextShootDistValue + "M";
                mSprite_DistanceUp.gameObject.SetActive(true);
            }
            else
            {
                mLabel_NextDistance.text = string.Empty;
                mSprite_DistanceUp.gameObject.SetActive(false);
            }
            if (wde.NextMaxMagazineNumLvValue > 0)
            {
                mLabel_NextAmmo.text = wde.MagazineBullets == 0 ? Localization.Get("1080010") : wde.MagazineBullets + "/" + wde.NextMaxMagazineNumLvValue;
                mSprite_AmmoUp.gameObject.SetActive(true);
            }
            else
            {
                mLabel_NextAmmo.text = string.Empty;
                mSprite_AmmoUp.gameObject.SetActive(false);
            }
            // A next buff id of "0" counts as no next buff.
            if (wde.NextBuffValue != "0")
            {
                mLabel_NextDOTDMG.text = Localization.Get(DataContainer<string, BeldeVia.Deploy.BUFF>.Instance[wde.NextBuffValue].Name);
                mSprite_DOTDMGUp.gameObject.SetActive(true);
            }
            else
            {
                mLabel_NextDOTDMG.text = string.Empty;
                mSprite_DOTDMGUp.gameObject.SetActive(false);
            }

            // Resets every option to the unselected look. Near weapons get their own option set.
            for (int i = 0; i < mWeaponUpLvProjects.Length; ++i)
            {
                mWeaponUpLvProjects[i].InitProject(wde.Type == BeldeVia.Deploy.WeaponType.EWT_Near ? true : false);
            }
            // Re-lays out the grid because `InitProject` may have deactivated the distance and
            // ammo buttons for a near weapon.
            mGrid_UpLVProject.enabled = true;
            mGrid_UpLVProject.Reposition();

            // Attack is the default option. Levels go in minus one, just as
            // `SelectWeaponUpLvProject` passes them.
            mCurSeletProject = mWeaponUpLvProjects[0];
            mCurSeletProject.SelectProject(
                true, mWeaponData.IsMaxLevel(WeaponDataEntity.EWeaponUplvOption.EWO_Attack),
                mWeaponData.CurrentAttackCost, (int)wde.CurrentAttackLv - 1, (int)wde.MaxAttackLv - 1);
            mCurWeaponUplvOption = WeaponDataEntity.EWeaponUplvOption.EWO_Attack;
            // Kept in step with `mCurWeaponUplvOption`, so a success after init refreshes the
            // attack option.
            mCurWeaponUplvOptionIndex = 0;

            CreateModel(wde);
        }

        protected override bool OnHide()
        {
            // The model lives outside the UI hierarchy, so it is hidden and shown along with the
            // window.
            if (mUObject != null)
            {
                mUObject.SetActive(false);
            }
            return true;
        }

        protected override bool OnShow()
        {
            if (mUObject != null)
            {
                mUObject.SetActive(true);
            }
            return true;
        }

        /// <summary>
        /// Returns the model to the pool and drops the reference. `mPool` itself is kept.
        /// </summary>
        protected override bool OnClose()
        {
            if (mPool != null)
            {
                mPool.Unspawn(mUObject);
                mUObject = null;
            }
            return true;
        }

        /// <summary>
        /// Returns any previous model to its pool before spawning from the pool for this weapon's
        /// prefab plus "_Show". Position and scale come from the weapon's show settings; the
        /// rotation is fixed.
        /// </summary>
        private void CreateModel(WeaponDataEntity wde)
        {
            WeaponProperty p = Singleton<PropertyManager>.Instance.GetWeaponProperty(wde.ResID);
            if (mPool != null)
                mPool.Unspawn(mUObject);
            mPool = Singleton<ObjectPoolManager>.Instance.GetPool(p.Prefab + "_Show", 0);
            mUObject = mPool.Spawn(true);
            mUObject.transform.position = new Vector3(wde.ShowPos.X, wde.ShowPos.Y, wde.ShowPos.Z);
            mUObject.transform.rotation = Quaternion.Euler(0.0004127995f, -25.1539f, -10.32596f);
            mUObject.transform.localScale = new Vector3(wde.ShowScale.X, wde.ShowScale.Y, wde.ShowScale.Z);

            // A pooled object may come back still carrying these components, so the collider and
            // `UArcBall` are added only when missing. Then it is bound to the weapon camera and
            // "Weapon" layer, turning about Y.
            UArcBall uArcBall = mUObject.GetComponent<UArcBall>();
            if (uArcBall == null)
            {
                SphereCollider collider = mUObject.AddComponent<SphereCollider>();
                collider.radius = 2f;
                uArcBall = mUObject.AddComponent<UArcBall>();
                uArcBall.Bind(WndWeapon.Instance.SCamera, LayerMask.GetMask(new string[1] { "Weapon" }), UArcBall.ERotateType.ERT_Y, 0.5f, 0.9f);
            }
        }

        /// <summary>
        /// Index 0 is attack, 1 shoot distance, 2 magazine size and 3 buff. It reads that option's
        /// current and max level (each minus one), max-level flag and cost, then records the option
        /// for the next upgrade request. It is also called after a successful upgrade to redraw
        /// with the new level and cost.
        /// </summary>
        private void SelectWeaponUpLvProject(int index)
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", (int)BeldeVia.Deploy.EAudioPlayType.EAPT_VOICE);

            mCurWeaponUplvOptionIndex = index;

            int num = 0;
            int maxNum = 0;
            bool maxLv = false;
            uint price = 0;
            switch (index)
            {
                case 0:
                    num = (int)mWeaponData.CurrentAttackLv - 1;
                    maxNum = (int)mWeaponData.MaxAttackLv - 1;
                    maxLv = mWeaponData.IsMaxLevel(WeaponDataEntity.EWeaponUplvOption.EWO_Attack);
                    price = mWeaponData.CurrentAttackCost;
                    mCurWeaponUplvOption = WeaponDataEntity.EWeaponUplvOption.EWO_Attack;
                    break;
                case 1:
                    num = (int)mWeaponData.CurrentShootDistLv - 1;
                    maxNum = (int)mWeaponData.MaxShootDistLv - 1;
                    maxLv = mWeaponData.IsMaxLevel(WeaponDataEntity.EWeaponUplvOption.EWO_ShootDist);
                    price = mWeaponData.CurrentShootDistCost;
                    mCurWeaponUplvOption = WeaponDataEntity.EWeaponUplvOption.EWO_ShootDist;
                    break;
                case 2:
                    num = (int)mWeaponData.CurrentMaxMagazineNumLv - 1;
                    maxNum = (int)mWeaponData.MaxMaxMagazineNumLv - 1;
                    maxLv = mWeaponData.IsMaxLevel(WeaponDataEntity.EWeaponUplvOption.EWO_MaxMagazineNum);
                    price = mWeaponData.CurrentMaxMagazineNumCost;
                    mCurWeaponUplvOption = WeaponDataEntity.EWeaponUplvOption.EWO_MaxMagazineNum;
                    break;
                case 3:
                    num = (int)mWeaponData.CurrentBuffLv - 1;
                    maxNum = (int)mWeaponData.MaxBuffLv - 1;
                    maxLv = mWeaponData.IsMaxLevel(WeaponDataEntity.EWeaponUplvOption.EWO_Buff);
                    price = mWeaponData.CurrentBuffCost;
                    mCurWeaponUplvOption = WeaponDataEntity.EWeaponUplvOption.EWO_Buff;
                    break;
            }
            // Only a different option is deselected. A deselect call writes the shared labels with
            // its defaults, and the select call after it overwrites them, so this order matters.
            if (mCurSeletProject != mWeaponUpLvProjects[index])
            {
                mCurSeletProject.SelectProject(false);
                mCurSeletProject = mWeaponUpLvProjects[index];
            }
            mCurSeletProject.SelectProject(true, maxLv, price, num, maxNum);
        }

        private void UpLvSelectedProject()
        {
            RequestUpLvWeaponSucceed();
        }

        /// <summary>
        /// The cost sent is read back from the price label that `SelectProject` last wrote. The
        /// label must hold the digits of a uint, because `Convert.ToUInt32` throws on anything
        /// else.
        /// </summary>
        private void RequestUpLvWeaponSucceed()
        {
            Singleton<GameDataManager>.Instance.UpLvWeapon(mWeaponData, mCurWeaponUplvOption, Convert.ToUInt32(mLabel_Price.text), UpLvSucceed, UpLvFailed);
        }

        /// <summary>
        /// Runs after the upgrade has been applied to `mWeaponData`, and refreshes only the current
        /// and next values of the upgraded option.
        /// </summary>
        private void UpLvSucceed()
        {
            Singleton<AudioManager>.Instance.Play("Audio_ShowBox_GetGoods", (int)BeldeVia.Deploy.EAudioPlayType.EAPT_VOICE);

            float progress = 0;
            switch (mCurWeaponUplvOption)
            {
                case WeaponDataEntity.EWeaponUplvOption.EWO_Attack:
                    mLabel_Damage.text = (mWeaponData.CurrentAttackValue + mWeaponData.FireAttack + mWeaponData.IceAttack + mWeaponData.ThunderAttack).ToString();
                    if (mWeaponData.NextAttackValue > 0)
                    {
                        mLabel_NextDamage.text = (mWeaponData.NextAttackValue + mWeaponData.FireAttack + mWeaponData.IceAttack + mWeaponData.ThunderAttack).ToString();
                        mSprite_DamageUp.gameObject.SetActive(true);
                    }
                    else
                    {
                        mLabel_NextDamage.text = string.Empty;
                        mSprite_DamageUp.gameObject.SetActive(false);
                    }
                    progress = mWeaponData.GetCurUplvProjectProgress(WeaponDataEntity.EWeaponUplvOption.EWO_Attack);
                    break;
                case WeaponDataEntity.EWeaponUplvOption.EWO_ShootDist:
                    mLabel_Distance.text = mWeaponData.CurrentShootDistValue + "M";
                    if (mWeaponData.NextShootDistValue > 0)
                    {
                        mLabel_NextDistance.text = mWeaponData.NextShootDistValue + "M";
                        mSprite_DistanceUp.gameObject.SetActive(true);
                    }
                    else
                    {
                        mLabel_NextDistance.text = string.Empty;
                        mSprite_DistanceUp.gameObject.SetActive(false);
                    }
                    progress = mWeaponData.GetCurUplvProjectProgress(WeaponDataEntity.EWeaponUplvOption.EWO_ShootDist);
                    break;
                case WeaponDataEntity.EWeaponUplvOption.EWO_MaxMagazineNum:
                    mLabel_Ammo.text = mWeaponData.MagazineBullets == 0 ? Localization.Get("1080010") : mWeaponData.MagazineBullets + "/" + mWeaponData.CurrentMaxMagazineNumLvValue;
                    if (mWeaponData.NextMaxMagazineNumLvValue > 0)
                    {
                        mLabel_NextAmmo.text = mWeaponData.MagazineBullets == 0 ? Localization.Get("1080010") : mWeaponData.MagazineBullets + "/" + mWeaponData.NextMaxMagazineNumLvValue;
                        mSprite_AmmoUp.gameObject.SetActive(true);
                    }
                    else
                    {
                        mLabel_NextAmmo.text = string.Empty;
                        mSprite_AmmoUp.gameObject.SetActive(false);
                    }
                    progress = mWeaponData.GetCurUplvProjectProgress(WeaponDataEntity.EWeaponUplvOption.EWO_MaxMagazineNum);
                    break;
                case WeaponDataEntity.EWeaponUplvOption.EWO_Buff:
                    mLabel_DOTDMG.text = Localization.Get(DataContainer<string, BeldeVia.Deploy.BUFF>.Instance[mWeaponData.CurrentBuffValue].Name);
                    if (mWeaponData.NextBuffValue != "0")
                    {
                        mLabel_NextDOTDMG.text = Localization.Get(DataContainer<string, BeldeVia.Deploy.BUFF>.Instance[mWeaponData.NextBuffValue].Name);
                        mSprite_DOTDMGUp.gameObject.SetActive(true);
                    }
                    else
                    {
                        mLabel_NextDOTDMG.text = string.Empty;
                        mSprite_DOTDMGUp.gameObject.SetActive(false);
                    }
                    progress = mWeaponData.GetCurUplvProjectProgress(WeaponDataEntity.EWeaponUplvOption.EWO_Buff);
                    break;
                default:
                    break;
            }
            // Same index as before, so nothing is deselected. The option is redrawn with its new
            // level, cost and marks.
            SelectWeaponUpLvProject(mCurWeaponUplvOptionIndex);
            ShowWeaponLevelupSuccess(mCurWeaponUplvOptionIndex);
            // Both achievements and the daily task are counted by one per successful upgrade.
            Singleton<GameDataManager>.Instance.UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_FirstUpWeapon, 1);
            Singleton<GameDataManager>.Instance.UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_UpWeapon, 1);
            Singleton<GameDataManager>.Instance.AddDailyTask(BeldeVia.ETaskType.ETT_UpRoleOrWeapon, 1);

            //更新竞技场数据
            if (Singleton<GameDataManager>.Instance.DefendWeaponId == mWeaponData.ResID && Singleton<GameDataManager>.Instance.PvpRank > 0)
            {
                //判断
                if (Singleton<AccountDataManager>.Instance.CheckGameServerConnected() == false)
                {
                    // Without a game server connection the arena data is not sent. The local
                    // updates above have already happened.
                    return;
                }

                PB.item_role role_item;
                PB.item_weapon weapon_item;
                //根据resid查找当前角色的对象信息（等级、当前激活技能、已装备技能等）
                RoleDataEntity _role_data = Singleton<GameDataManager>.Instance.GetRoleById(Singleton<GameDataManager>.Instance.DefendRoleId);

                // Role `lv` is sent as "roleLevel-skillLevel", and `equip` as the string form of
                // that role's equipped entries.
                role_item = new PB.item_role();
                role_item.id = Helper.ConvertStringToByteArrayForProtocolBuffer(_role_data.ResID);
                role_item.lv = Helper.ConvertStringToByteArrayForProtocolBuffer(_role_data.CurrentRoleLevel + "-" + _role_data.CurrentSkillLevel);
                role_item.equip = Helper.ConvertStringToByteArrayForProtocolBuffer(Singleton<AccountDataManagerHelper>.Instance.CurEquipToString(Singleton<GameDataManager>.Instance.CurEquiped[_role_data.ResID]));//多个出战技能

                weapon_item = new PB.item_weapon();
                weapon_item.id = Helper.ConvertStringToByteArrayForProtocolBuffer(mWeaponData.ResID);
                // The four levels are joined in the order attack, magazine, shoot distance, buff:
                // levels 3, 1, 2, 1 give "3-1-2-1".
                weapon_item.lv = Helper.ConvertStringToByteArrayForProtocolBuffer(mWeaponData.CurrentAttackLv + "-" + mWeaponData.CurrentMaxMagazineNumLv + "-" + mWeaponData.CurrentShootDistLv + "-" + mWeaponData.CurrentBuffLv);
                weapon_item.get = true;


                // Sends name, country and player growth level together with the two items. The
                // remaining arguments are 0 and null.
                Singleton<AccountDataManagerHelper>.Instance.UpDatePvpData(Singleton<GameDataManager>.Instance.PlayerName, Singleton<GameDataManager>.Instance.CountryName, (int)Singleton<GameDataManager>.Instance.Player.ID__PLAYER_GROWTH_LV, 0, role_item, weapon_item, null);
            }
        }

        /// <summary>
        /// Index 0 to 3 of the selected option, kept in step with `mCurWeaponUplvOption`.
        /// </summary>
        private int mCurWeaponUplvOptionIndex;

        /// <summary>
        /// Uses the same level mapping as `SelectWeaponUpLvProject`, both minus one. The success
        /// window is opened before it receives the two values.
        /// </summary>
        private void ShowWeaponLevelupSuccess(int index)
        {
            int num = 0;
            int maxnum = 0;
            switch (index)
            {
                case 0:
                    num = (int)mWeaponData.CurrentAttackLv - 1;
                    maxnum = (int)mWeaponData.MaxAttackLv - 1;
                    break;
                case 1:
                    num = (int)mWeaponData.CurrentShootDistLv - 1;
                    maxnum = (int)mWeaponData.MaxShootDistLv - 1;
                    break;
                case 2:
                    num = (int)mWeaponData.CurrentMaxMagazineNumLv - 1;
                    maxnum = (int)mWeaponData.MaxMaxMagazineNumLv - 1;
                    break;
                case 3:
                    num = (int)mWeaponData.CurrentBuffLv - 1;
                    maxnum = (int)mWeaponData.MaxBuffLv - 1;
                    break;
                default:
                    break;
            }

            Window<WndWeaponLevelSuccess>.Instance.OpenAndShow();
            Window<WndWeaponLevelSuccess>.Instance.Show(num, maxnum);
        }

        private void UpLvFailed()
        {
            // Continue switches the store to its gold tab when the store window exists, then
            // closes the prompt.
            Action onContinueEvent = () =>
            {
                if (Window<WndDiamondGoldStore>.Exist)
                {
                    Window<WndDiamondGoldStore>.Instance.SetShowType(EStoreGoodsType.Gold);
                }
                Window<WndPromptBox>.Instance.Hide();
            };
            Action onCancelEvent = () =>
            {
                Window<WndPromptBox>.Instance.Hide();
            };
            // The cancel action is passed for both the cancel and the third callback, so each of
            // them just hides the prompt.
            Window<WndPromptBox>.Instance.SettingPanel(Localization.Get("1040016"), Localization.Get("1040017"), onContinueEvent, onCancelEvent, onCancelEvent, Localization.Get("1250024"), Localization.Get("1250025"));
            Window<WndPromptBox>.Instance.Show();
        }
    }

    /// <summary>
    /// One upgrade option button: its highlight, icon, background and name label. It identifies
    /// itself by comparing `mProjectName` with `WndWeaponUpLv.ProjectNames`.
    /// </summary>
    public class WeaponUpLvProject
    {
        private UISprite mSprite_DataSelect;
        private UISprite mIcon;
        private UISprite mSprite_UpLvFloor;
        private BoxCollider mButton_Collider;
        private string mProjectName;
        private string mIconPrefix;
        private UILabel mLabel_Name;

        public WeaponUpLvProject(UISprite dataSelect, UISprite icon, UISprite upLvFloor, BoxCollider collider, UILabel labelname, string name, string prefix)
        {
            mSprite_DataSelect = dataSelect;
            mIcon = icon;
            mSprite_UpLvFloor = upLvFloor;
            mButton_Collider = collider;
            mProjectName = name;
            mIconPrefix = prefix;
            mLabel_Name = labelname;
        }

        /// <summary>
        /// Resets to the unselected look with a background width of 180. For a near weapon,
        /// `UILocalize` is turned off so the label keeps the text set here. The distance and ammo
        /// buttons are hidden, and attack and buff get other names and icon prefixes. Other weapons
        /// get `UILocalize` turned back on.
        /// </summary>
        public void InitProject(bool isNearWeapon)
        {
            mSprite_DataSelect.gameObject.SetActive(false);
            mSprite_UpLvFloor.spriteName = ItemWeapon.ItemBackgroundPicture_NoSelected;
            mSprite_UpLvFloor.width = 180;
            if (isNearWeapon)
            {
                mLabel_Name.GetComponent<UILocalize>().enabled = false;
                if (mProjectName == WndWeaponUpLv.ProjectNames[1] || mProjectName == WndWeaponUpLv.ProjectNames[2])
                {
                    mButton_Collider.gameObject.SetActive(false);
                }
                else if (mProjectName == WndWeaponUpLv.ProjectNames[0])
                {
                    mLabel_Name.text = Localization.Get("1080021");
                    mIconPrefix = "ui_weapon_role_uplv_jzsh_";
                }
                else
                {
                    mLabel_Name.text = Localization.Get("1080022");
                    mIconPrefix = "ui_weapon_role_uplv_jzjn_";
                }
            }
            else
                mLabel_Name.GetComponent<UILocalize>().enabled = true;
            mIcon.spriteName = mIconPrefix + 1;
        }

        /// <summary>
        /// When selected, the icon ends in 2, the background is 200 wide, and the collider is
        /// disabled so clicking the chosen option again does nothing. Unselected restores 180 and
        /// icon 1. In both cases it also rewrites the shared heading, button and price on the
        /// window.
        /// </summary>
        public void SelectProject(bool select, bool isMaxLv = false, uint price = 0, int num = 0, int maxNum = 0)
        {
            mSprite_DataSelect.gameObject.SetActive(select);
            if (select)
            {
                mIcon.spriteName = mIconPrefix + 2;
                mSprite_UpLvFloor.spriteName = ItemWeapon.ItemBackgroundPicture_IsSelected;
                mSprite_UpLvFloor.width = 200;
            }
            else
            {
                mIcon.spriteName = mIconPrefix + 1;
                mSprite_UpLvFloor.spriteName = ItemWeapon.ItemBackgroundPicture_NoSelected;
                mSprite_UpLvFloor.width = 180;
            }
            mButton_Collider.enabled = !select;

            // Option 0 has its own heading; the other three share one.
            if (mProjectName == WndWeaponUpLv.ProjectNames[0])
            {
                WndWeaponUpLv.Instance.Label_UplvProject.text = Localization.Get("1080017");
            }
            else
            {
                WndWeaponUpLv.Instance.Label_UplvProject.text = Localization.Get("1080020");
            }

            // At max level the upgrade button is hidden and the max-level sprite shown instead,
            // and the price label is left unchanged.
            if (isMaxLv)
            {
                WndWeaponUpLv.Instance.Button_UpLv.gameObject.SetActive(false);
                WndWeaponUpLv.Instance.Sprite_LvMax.gameObject.SetActive(true);
            }
            else
            {
                WndWeaponUpLv.Instance.Button_UpLv.gameObject.SetActive(true);
                WndWeaponUpLv.Instance.Label_Price.text = price.ToString();
                WndWeaponUpLv.Instance.Sprite_PriceIcon.gameObject.SetActive(true);
                WndWeaponUpLv.Instance.Label_UpLv.text = Localization.Get("1040010");
                WndWeaponUpLv.Instance.Sprite_LvMax.gameObject.SetActive(false);
            }
            // Levels arrive already minus one and lose one more here. With current level 3 and max
            // 5, it receives 2 and 4, which become 1 and 3: marks 0 to 3 are shown, marks 0 and 1
            // are filled, and marks 4 to 9 are hidden.
            num -= 1;
            maxNum -= 1;
            for (int i = 0; i < WndWeaponUpLv.Instance.SpriteMarks.Length; ++i)
            {
                if (i > maxNum)
                {
                    WndWeaponUpLv.Instance.SpriteMarks[i].gameObject.SetActive(false);
                }
                else
                {
                    WndWeaponUpLv.Instance.SpriteMarks[i].gameObject.SetActive(true);
                    if (i <= num)
                    {
                        WndWeaponUpLv.Instance.SpriteMarks[i].spriteName = WndWeaponUpLv.UpLvMark_1;
                    }
                    else
                    {
                        WndWeaponUpLv.Instance.SpriteMarks[i].spriteName = WndWeaponUpLv.UpLvMark_2;
                    }
                    // Resizes the sprite to its image after the sprite name may have changed.
                    WndWeaponUpLv.Instance.SpriteMarks[i].MakePixelPerfect();
                }
            }
        }
    }
}
