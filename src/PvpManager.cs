/*
 * Runs a one-on-one PVP match between the local player and an AI opponent, and preloads the assets
 * their weapons and skills need. CreateParticipator spawns both units and leaves the AI inactive.
 * BeforehandLoad reads those units for their skill actions, so it must run after
 * CreateParticipator to include them. BeforehandLoad walks every action of both players, tallies
 * effects, sounds and models into three count dictionaries, and requests one object pool per name
 * sized by its tally. StartFighting activates the AI and starts the timer that Update advances
 * each tick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PB;
using BeldeVia.Deploy;
using Action = BeldeVia.Common.Action;

namespace BeldeVia
{
	/// <summary>
	/// Holds the spawn layout and camera values as public statics, plus per-match state: the two
	/// player units, the elapsed fight time and the asset tallies built by BeforehandLoad.
	/// </summary>
	public sealed class PvpManager : Singleton<PvpManager>
	{
		#region  常量

		// 玩家坐标位置 
		public static Vector3 LocalPlayerPos = new Vector3( -30.0f, 0.0f, 25.0f );                

		// ai坐标位置
		public static Vector3 AiPlayerPos = new Vector3( 35.0f, 0.0f, 21.0f );                

		// 玩家朝向 
		public static float LocalPlayerYaw = 90.0f;            

		// ai朝向 
		public static float AiPlayerYaw = -90.0f;

        // 摄像机距离
        public static float Zoom = 19.3f;					// 摄像机距离

        // 俯仰角度
        public static float Pitch = 41.7f;					// 俯仰角度

        // 偏航角度  
        public static float Yaw = -137.6f;					// 偏航角度
		
		// 玩家动作组
		public static readonly string LocalPlayerActionGroup = "player1";

		// Ai玩家动作组
        public static readonly string AiPlayerActionGroup = "playerai1";
		#endregion

		#region 内部方法

		/// <summary>
		/// 判断pvp角色是否已经创建
		/// </summary>
        public bool ParticipatorIsCreated
        {
			// CreateParticipator sets this to true at its start and back to false at its end, and
			// Init and Destroy also clear it, so it reads true only while creation is running.
			get { return mParticipatorIsCreated; }
        }

		/// <summary>
		/// 获取Pvp战斗信息
		/// </summary>
		public item_combat PvpCombat
		{
			// Returns the single item_combat instance created with this manager; neither Init nor
			// Destroy replaces it.
			get { return mPvpCombat; }
		}

		/// <summary>
		/// 竞技场表现时敌人排名
		/// </summary>
        public int EnemyRank
		{
			get { return mEnemyRank; }
			set { mEnemyRank = value; }
		}

		/// <summary>
		/// 初始化
		/// </summary>
        public void Init()
        {
			// 设置数据
			mStarPvp = false;
			// Together with the cleared start flag above, this leaves Update idle and the creation
			// flag false until the next CreateParticipator or StartFighting.
			mParticipatorIsCreated = false;
		}

		/// <summary>
		/// 销毁
		/// </summary>
        public void Destroy()
        {
			// 设置数据
			mStarPvp = false;
			mParticipatorIsCreated = false;
			// Nulling these references makes the skill lookups in BeforehandLoad skip both players
			// until CreateParticipator runs again; the units themselves are not destroyed here.
			mLocalPlayer = null;
			mAiPlayer = null;
		}

		/// <summary>
		/// 执行Update
		/// </summary>
		public void Update(float fTick)
		{	

			// 当PVP未开始时，执行立即返回
			if (!mStarPvp)
			{
				// Update stops here until StartFighting sets the start flag. After that it adds
				// each fTick to the fight time and writes the formatted total to the combat
				// window's minute and second labels in white. The shown time therefore counts from
				// the zero that StartFighting sets.
				return;
			}

			// 累计战斗时间
			mFightingTime += fTick;

			// 设置UI计时
			UIHelper.SetUITime(
				WndCombat.Instance.LabelMinutes,
				WndCombat.Instance.LabelSeconds,
				Helper.FormatTime(mFightingTime),
				"[ffffff]",
				"[ffffff]"
				);

		}
		#endregion

		#region 接口方法

		/// <summary>
		/// 创建参战角色
		/// </summary>
		public void CreateParticipator()
		{

			// 标记正在创建角色
			mParticipatorIsCreated = true;

			// 获取玩家数据
			RoleDataEntity entity = Singleton<GameDataManager>.Instance.CurRole;

			// 创建玩家
            UnitManager um = Singleton<UnitManager>.Instance;
			// The local player uses the current role's ResID in the friendly camp at
			// LocalPlayerPos with yaw 90. The AI below uses the PVP role's ID in the enemy camp at
			// AiPlayerPos with yaw -90. The AI is then switched off so it cannot act until
			// StartFighting turns it on.
			mLocalPlayer = um.CreateUnit(
				Unit.EUnitType.EUT_LocalPlayer,
				ECampType.EFT_Friend,
				entity.ResID,
				LocalPlayerPos,
				LocalPlayerYaw,
				1,
				1,
				0,
				true,
				false
				) as LocalPlayer;

			// 创建AI玩家
			mAiPlayer = um.CreateUnit(
				Unit.EUnitType.EUT_AiPlayer,
				ECampType.EFT_Enemy,
				Singleton<GameDataManager>.Instance.PvpRole.ID,
				AiPlayerPos,
				AiPlayerYaw,
				1,
				1,
				0,
				true,
				false
				) as AiPlayer;
						
			// 默认停止Ai玩家
			mAiPlayer.IsActive = false;

			// 标记创建结束
			mParticipatorIsCreated = false;

		}

		/// <summary>
		/// 准备战斗界面
		/// </summary>
		public void PrepareFighting()
		{
		
			// 角色设置输入状态
			Singleton<InputManager>.Instance.EnableJoystick = false;

			// 初始化战斗UI的关卡时间
			WndCombat.Instance.InitLevelTime();

			// 初始化掉落数量
			WndCombat.Instance.InitDropNum();

            // The joystick is already disabled and the combat window's level time and drop count
            // are reset before the ready window gets its delay of 3 and is shown.
            Window<WndReady>.Instance.SetDelayTime(3f);

			// 显示准备界面
            Window<WndReady>.Instance.Show();

		}

		/// <summary>
		/// 开始战斗
		/// </summary>
		public void StartFighting()
		{

			// 设置状态
			mStarPvp = true;

			// 设置Ai打击
			Singleton<UnitManager>.Instance.AiPlayer.IsActive = true;

			// 设置战斗时间
			mFightingTime = 0.0f;
		}
		#endregion


        #region 资源预加载

        /// <summary>
        /// 预加载资源
        /// </summary>
        public void BeforehandLoad()
        {
            
            // The lists stay separate because each one is resolved against its own action group,
            // player1 or playerai1.
            List<string> localPlayerWeaponList = new List<string>();
            List<string> AiPlayerWeaponList = new List<string>();

            // 获取动作列表
            GetActionToBeLoaded(localPlayerWeaponList, AiPlayerWeaponList);
            // 预加载动作资源
            HandleActionToBeLoaded(LocalPlayerActionGroup, localPlayerWeaponList);
            // Both calls add into the same three tally dictionaries, so an asset used by both
            // players gets the sum of both counts.
            HandleActionToBeLoaded(AiPlayerActionGroup, AiPlayerWeaponList);

            // 实例化特效
            foreach (var item in mEffectLoadDictionary)
            {
                // Each key becomes a pool request sized by its tally; for example, an effect
                // reached by two play-effect events and nothing else requests a pool of 2. This
                // method never clears the dictionaries, so a second call requests counts
                // accumulated over both calls.
                Singleton<ObjectPoolManager>.Instance.GetPool(item.Key, item.Value);
            }

            // 实例化音效
            foreach (var item in mSoundLoadDictionary)
            {
                Singleton<ObjectPoolManager>.Instance.GetPool(item.Key, item.Value);
            }

            // 实例化模型
            foreach (var item in mModelLoadDictionary)
            {
                Singleton<ObjectPoolManager>.Instance.GetPool(item.Key, item.Value);
            }
        }

        /// <summary>
        /// 字典添加
        /// </summary>
        private void DictionaryAdd(Dictionary<string, int> dictionary, string key, int num)
        {
            // Null or empty names are skipped, so asset fields left blank add nothing.
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            // A missing key starts at num and an existing key grows by it; adding "fx" with 1
            // twice leaves a count of 2.
            if (!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, num);
            }
            else
            {
                dictionary[key] += num;
            }
        }

        /// <summary>
        /// 获取本地玩家待加载的武器
        /// </summary>
        private void GetLocalPlayerActionToBeLoaded(List<string> actionList, WeaponDataEntity entity)
        {
            // A null weapon slot contributes no actions. Otherwise every action of that weapon's
            // property is appended, duplicates included, and each duplicate is tallied again
            // later.
            if (entity != null)
            {
                WeaponProperty weaponProperty = Singleton<PropertyManager>.Instance.GetWeaponProperty(entity.ResID);
                actionList.AddRange(weaponProperty.ActionList);
            }
        }

        /// <summary>
        /// 获取Ai玩家待加载的武器
        /// </summary>
        private void GetAiPlayerActionToBeLoaded(List<string> actionList, NetworkWeaponData data)
        {
            // AI weapons are checked with Exist instead of a null test and are looked up by ID
            // rather than by ResID.
            if (data.Exist)
            {
                WeaponProperty weaponProperty = Singleton<PropertyManager>.Instance.GetWeaponProperty(data.ID);
                actionList.AddRange(weaponProperty.ActionList);
            }
        }

        /// <summary>
        /// 获取本地玩家技能
        /// </summary>
        private void GetLocalPlayerSkillActionToBeLoaded(List<string> actionList)
        {
            // The player exists only after CreateParticipator; before that, or after Destroy, the
            // skill actions are left out of the preload.
            if (mLocalPlayer == null)
            {
                return;
            }

            // The skill weapon is found through the player's startup strategic prop. That key
            // selects a STRATEGIC_PROP entry whose WeaponResID names the weapon property that
            // holds the actions.
            WeaponProperty weaponProperty = Singleton<PropertyManager>.Instance.GetWeaponProperty(DataContainer<string, STRATEGIC_PROP>.Instance[mLocalPlayer.Property.StartupStrategicProp].WeaponResID);
            actionList.AddRange(weaponProperty.ActionList);
        }

        /// <summary>
        /// 获取Ai玩家技能
        /// </summary>
        private void GetAiPlayerSkillActionToBeLoaded(List<string> actionList)
        {
            if (mAiPlayer == null)
            {
                return;
            }

            // Unlike the local player's, the AI's startup prop is read from the player property
            // looked up by its Property.ID, not from the unit's Property directly.
            string strategicPropID = Singleton<PropertyManager>.Instance.GetPlayerProperty(mAiPlayer.Property.ID).StartupStrategicProp;
            string weaponResID = DataContainer<string, STRATEGIC_PROP>.Instance[strategicPropID].WeaponResID;
            WeaponProperty weaponProperty = Singleton<PropertyManager>.Instance.GetWeaponProperty( weaponResID );

            actionList.AddRange(weaponProperty.ActionList);
        }

        /// <summary>
        /// 获取待加载的动作列表
        /// </summary>
        private void GetActionToBeLoaded(List<string> localPlayerWeaponActionList, List<string> aiPlayerWeaponActionList)
        {
            #region 本地玩家动作列表
            // Local slots are read in speed, scope, snipe, near order. The order only affects list
            // order, not the tallies.
            GetLocalPlayerActionToBeLoaded(localPlayerWeaponActionList, Singleton<GameDataManager>.Instance.CurSpeedWeapon);
            GetLocalPlayerActionToBeLoaded(localPlayerWeaponActionList, Singleton<GameDataManager>.Instance.CurScopeWeapon);
            GetLocalPlayerActionToBeLoaded(localPlayerWeaponActionList, Singleton<GameDataManager>.Instance.CurSnipeWeapon);
            GetLocalPlayerActionToBeLoaded(localPlayerWeaponActionList, Singleton<GameDataManager>.Instance.CurNearWeapon);
            GetLocalPlayerSkillActionToBeLoaded(localPlayerWeaponActionList);
            #endregion

            #region Ai玩家动作列表

            // AI weapons come from the PVP opponent's slots, in a different order from the local
            // ones, which again leaves the totals unchanged.
            GetAiPlayerActionToBeLoaded(aiPlayerWeaponActionList, Singleton<GameDataManager>.Instance.PvpSnipeWeapon);
            GetAiPlayerActionToBeLoaded(aiPlayerWeaponActionList, Singleton<GameDataManager>.Instance.PvpScopeWeapon);
            GetAiPlayerActionToBeLoaded(aiPlayerWeaponActionList, Singleton<GameDataManager>.Instance.PvpSpeedWeapon);
            GetAiPlayerActionToBeLoaded(aiPlayerWeaponActionList, Singleton<GameDataManager>.Instance.PvpNearWeapon);
            GetAiPlayerSkillActionToBeLoaded(aiPlayerWeaponActionList);
            #endregion

        }

        /// <summary>
        /// 处理动作预加载
        /// </summary>
        private void HandleActionToBeLoaded(string actionGroup, List<string> actionList)
        {

            // Each name is resolved within the given group; names with no action there are skipped
            // without logging.
            foreach (string actionName in actionList)
            {
                Action action = Singleton<PropertyManager>.Instance.GetActionNoLog(actionGroup, actionName);
                if (action == null)
                    continue;

                foreach (var item in action.EventList)
                {
                    // Only play-effect, play-sound and create-unit events feed the tallies; every
                    // other event type is ignored.
                    switch (item.EventType)
                    {
                        case EEventType.EET_PlayEffect:
                            EventPlayEffect eventPlayEffect = item.EventData as EventPlayEffect;
                            // A random effect may play any entry of its list, so each candidate is
                            // counted once.
                            if (eventPlayEffect.UseRandom)
                            {
                                foreach (string effectName in eventPlayEffect.RandomEffectList)
                                {
                                    DictionaryAdd(mEffectLoadDictionary, effectName, 1);
                                }
                            }
                            else
                            {
                                DictionaryAdd(mEffectLoadDictionary, eventPlayEffect.EffectName, 1);
                            }
                            break;

                        case EEventType.EET_PlaySound:
                            EventPlaySound eventPlaySound = item.EventData as EventPlaySound;
                            if (eventPlaySound.IsUsRandom)
                            {
                                // Random sounds are named by prefix plus index over an inclusive
                                // range. Prefix "hit_" with indices 1 to 3 adds hit_1, hit_2 and
                                // hit_3 once each. A minimum above the maximum adds nothing.
                                for (int i = eventPlaySound.MinRandomIndex; i <= eventPlaySound.MaxRandomIndex; i++)
                                {
                                    DictionaryAdd(mSoundLoadDictionary, eventPlaySound.SoundPrefix + i, 1);
                                }
                            }
                            else
                            {
                                DictionaryAdd(mSoundLoadDictionary, eventPlaySound.SoundName, 1);
                            }
                            break;

                        case (EEventType.EET_CreateUnit):
                            EventCreateUnit createUnit = item.EventData as EventCreateUnit;
                            // A create-unit event spawns Num units, so its appear effect, its
                            // creation model and the monster's prefab each get Num added.
                            DictionaryAdd(mEffectLoadDictionary, createUnit.AppearEffect, createUnit.Num);
                            DictionaryAdd(mModelLoadDictionary, createUnit.ModeOfCreate, createUnit.Num);

                            MonsterProperty monsterProperty = Singleton<PropertyManager>.Instance.GetMonsterProperty(createUnit.ID);
                            DictionaryAdd(mModelLoadDictionary, monsterProperty.Prefab, createUnit.Num);

                            break;
                    }
                }

                // Each attack entry adds its hit effects and hit sounds at the default counts. Its
                // emitted entity's effect and model are added at EmitProperty.Num instead.
                foreach (var attackInfo in action.AttackList)
                {
                    // 添加特效
                    Helper.StringDictionaryAdd(mEffectLoadDictionary, attackInfo.HitBlockEffect, mEffectDefaultNum);
                    Helper.StringDictionaryAdd(mEffectLoadDictionary, attackInfo.HitCriticalEffect, mEffectDefaultNum);
                    Helper.StringDictionaryAdd(mEffectLoadDictionary, attackInfo.HitEffect, mEffectDefaultNum);
                    DictionaryAdd(mEffectLoadDictionary, attackInfo.HitBlockEffect, 1);

                    foreach (string effect in attackInfo.RandomHitEffectListOne)
                    {
                        Helper.StringDictionaryAdd(mEffectLoadDictionary, effect, mEffectDefaultNum);
                    }

                    foreach (string effect in attackInfo.RandomHitEffectListTwo)
                    {
                        Helper.StringDictionaryAdd(mEffectLoadDictionary, effect, mEffectDefaultNum);
                    }

                    // The entity effect scales with the emit count; an attack emitting 5 entities
                    // adds 5 for that effect.
                    if (!string.IsNullOrEmpty(attackInfo.EntityProperty.Effect))
                    {
                        Helper.StringDictionaryAdd(mEffectLoadDictionary, attackInfo.EntityProperty.Effect, attackInfo.EmitProperty.Num);
                    }

                    // 添加模型
                    string modelPrefab = string.Empty;
                    // Each entity type keeps its model under its own property class. Any type not
                    // listed leaves modelPrefab empty, so no model is added.
                    switch (attackInfo.EntityType)
                    {
                        case EEntityType.EET_Physical:
                            PhysicalEntityProperty physicalEntityProperty = attackInfo.EntityProperty as PhysicalEntityProperty;
                            modelPrefab = physicalEntityProperty.ModlePrefab;
                            break;

                        case EEntityType.EET_PhysicalExplosion:
                            PhysiclaExplosionEnityProperty physiclaExplosionEnityProperty = attackInfo.EntityProperty as PhysiclaExplosionEnityProperty;
                            modelPrefab = physiclaExplosionEnityProperty.ModlePrefab;
                            break;

                        case EEntityType.EET_Trigger:
                            TriggerEntityProperty triggerEntityProperty = attackInfo.EntityProperty as TriggerEntityProperty;
                            modelPrefab = triggerEntityProperty.ModlePrefab;
                            break;

                        case EEntityType.EET_TriggerScope:
                            TriggerScopeProperty triggerScopeProperty = attackInfo.EntityProperty as TriggerScopeProperty;
                            modelPrefab = triggerScopeProperty.ModelPrefab;
                            break;

                        case EEntityType.EET_CleekAttack:
                            CleekEntityProperty cleekEntityProperty = attackInfo.EntityProperty as CleekEntityProperty;
                            modelPrefab = cleekEntityProperty.ModelPrefab;
                            break;

                        case EEntityType.EET_Bounce:
                            BounceEntityProperty bounceEntityProperty = attackInfo.EntityProperty as BounceEntityProperty;
                            modelPrefab = bounceEntityProperty.ModelPrefab;
                            break;
                    }

                    if (!string.IsNullOrEmpty(modelPrefab))
                    {
                        Helper.StringDictionaryAdd(mModelLoadDictionary, modelPrefab, attackInfo.EmitProperty.Num);
                    }

                    // 添加声音
                    Helper.StringDictionaryAdd(mSoundLoadDictionary, attackInfo.HitBlockSound, mSoundDefaultNum);
                    Helper.StringDictionaryAdd(mSoundLoadDictionary, attackInfo.HitCriticalSound, mSoundDefaultNum);
                    Helper.StringDictionaryAdd(mSoundLoadDictionary, attackInfo.HitSound, mSoundDefaultNum);

                    foreach (string sound in attackInfo.RandomHitSoundListOne)
                    {
                        Helper.StringDictionaryAdd(mSoundLoadDictionary, sound, mSoundDefaultNum);
                    }

                    foreach (string sound in attackInfo.RandomHitSoundListTwo)
                    {
                        Helper.StringDictionaryAdd(mSoundLoadDictionary, sound, mSoundDefaultNum);
                    }

                    if (!string.IsNullOrEmpty(attackInfo.EntityProperty.Sound))
                    {
                        Helper.StringDictionaryAdd(mSoundLoadDictionary, attackInfo.EntityProperty.Sound, mSoundDefaultNum);
                    }
                }
            }
        }

        #region 字段
        /// <summary>
        /// Name-to-count tallies filled by HandleActionToBeLoaded and turned into pool sizes by
        /// BeforehandLoad.
        /// </summary>
        private Dictionary<string, int> mEffectLoadDictionary = new Dictionary<string, int>();
        private Dictionary<string, int> mSoundLoadDictionary = new Dictionary<string, int>();
        private Dictionary<string, int> mModelLoadDictionary = new Dictionary<string, int>();

        // 默认的资源数量
        private int mEffectDefaultNum = 3;
        /// <summary>
        /// With the effect default above, these are the counts each attack adds per hit effect (3)
        /// and per hit sound (2).
        /// </summary>
        private int mSoundDefaultNum = 2;
        #endregion 
        #endregion

        #region 字段
		// 开始标志
		private bool mStarPvp;
		private bool mParticipatorIsCreated;							// 创建完标志
    
		/// <summary>
		/// Set by CreateParticipator and read by the skill preload. StartFighting activates the
		/// unit manager's AiPlayer rather than this field.
		/// </summary>
		private LocalPlayer mLocalPlayer;                               // 本地玩家
        private AiPlayer mAiPlayer;                                     // AI玩家
        /// <summary>
        /// Reset to zero by StartFighting and increased by Update while the match runs.
        /// </summary>
        private float mFightingTime;									// 战斗时间
        private item_combat mPvpCombat = new item_combat();				// 战斗信息
		private int mEnemyRank;											// 敌人排名（排行榜表现时使用）
		#endregion
   
    }
}
