/*
 * Drives one level from configuration to settlement. LoadByExcel reads a level table row, sets the
 * level type and its victory settings, then Load parses the level JSON and starts loading the
 * scene asynchronously. InitSpawner turns the stored spawn data into spawners and adds weighted
 * random spawners from the WuJin or levels tables. It then builds the GameResult that matches the
 * level type. BuildUnitHash walks the spawners registered with SpawnerManager and their actions to
 * collect prefabs, effects and sounds, fills object pools from those lists, then empties them.
 * Update is fed a time step, advances time and spawners, reacts to victory, loss or local player
 * death and refreshes the combat timer; GameWin and GameLose send the settle message, and Destroy
 * clears the level's state and spawners.
 */
using System;
using System.Collections.Generic;
using BeldeVia.Deploy;
using BeldeVia.Data;
using BeldeVia.Common;
using UnityEngine;
using Object = UnityEngine.Object;
using BeldeVia.Timer;
using LitJson;
using Action = BeldeVia.Common.Action;

namespace BeldeVia
{
    /// <summary>
    /// Game manager class. create/manage game resources and game core loop.
    /// </summary>
    public sealed class LevelManager : Singleton<LevelManager>
    {
        /// <summary>
        /// Level JSON "SpawnData" array, held from Load until InitSpawner turns it into spawners
        /// and clears it.
        /// </summary>
        private JsonData mSpawnerDatas = null;
        private string mLevelBGM = null;
        /// <summary>
        /// Camera settings read from the first scene entry in Load and exposed read-only through
        /// Zoom, Pitch and Yaw.
        /// </summary>
        private float mZoom = 0f;
        private float mPitch = 0f;
        private float mYaw = 0f;
        /// <summary>
        /// Starts at ELT_None. The LevelType setter replaces mCurGameResultProperty whenever this
        /// changes, and Load reads the type from JSON only while it is still ELT_None.
        /// </summary>
        private ELevelType mLevelType = ELevelType.ELT_None;
        private bool mMonsterRunAway = false;
        private GameResult mGameResult = null;
        /// <summary>
        /// Number of BuildLoopSpawn calls. AddSpawnerOfWuJin adds mRound * 6 to a row's Area to get
        /// its spawner point ID, so Area 2 uses point 2 at round 0 and point 8 after one loop.
        /// </summary>
        private int mRound = 0;
        private List<Deploy.WeaponType> mRestrictWeaponType;
        /// <summary>
        /// Victory settings whose concrete class follows LevelType. LoadByExcel fills it from the
        /// table, or Load fills it from JSON, and InitSpawner hands it to the GameResult.
        /// </summary>
        private GameResultProperty mCurGameResultProperty = new GameResultProperty();
        /// <summary>
        /// Seconds of play, accumulated in Update only while mCanUpdate is true; reset to zero in
        /// InitSpawner.
        /// </summary>
        private float mCurPlayingTime = 0;
        private int mCurIntegral = 0;
        /// <summary>
        /// Largest spawn count passed to UpdateSpawnTimes, tracked only on ELT_Challenge levels and
        /// sent with the settle message.
        /// </summary>
        private int mMaxSpawnTimes = 0;
        private int mCurKills = 0;                          // 怪物淘汰数量
        /// <summary>
        /// Position in the player's PlayerKills milestone list; AddMonsterPoint compares the kill
        /// count only with the entry at this index.
        /// </summary>
        private int mCurKillsIndex = 0;
        /// <summary>
        /// Load fills this from the JSON UnitPrefabNum, PreLoadAll rewrites it per prefab, and
        /// BuildUnitHash creates one pool of each size.
        /// </summary>
        private Dictionary<string, int> mPrefabNumHash = new Dictionary<string, int>();              //Prefab 实例缓冲<名字，数量>
        private List<string> mEffectList = new List<string>();                                        //Effect 实例缓冲
        private Dictionary<string, int> mEffectNum = new Dictionary<string, int>();                 //预加载特效个数
        /// <summary>
        /// Yaw angles that generated unit spawners pick from uniformly; Random.Range with int
        /// bounds excludes the upper bound, so every index from 0 to 5 can be chosen.
        /// </summary>
        private static readonly float[] S_YawList = { 0, 30, 60, 90, 120, 150 };
        /// <summary>
        /// Pool size for effects that carry no count of their own.
        /// </summary>
        private int mEffectDefaultNum = 3;
        /// <summary>
        /// Sound names collected for pooling; BuildUnitHash pools one instance of each.
        /// </summary>
        private List<string> mSoundList = new List<string>();
        /// <summary>
        /// PreHandleDrop merges entries here by monster ID and level, and BuildUnitHash empties the
        /// list at its end.
        /// </summary>
        private List<SpawnMonsterInfo> mSpawnMonsterList = new List<SpawnMonsterInfo>();             //关卡刷怪信息
        /// <summary>
        /// Key of the Outline row, set by LoadByExcel. It is also matched against the levels
        /// table's level column and used in win achievements and analytics.
        /// </summary>
        private int mLevelID;
        /// <summary>
        /// Live count changed by AddLevelMonster; it drives the PropBomb button highlight.
        /// </summary>
        private int mMonsterNum;
        public float Zoom
        {
            get { return mZoom; }
        }
        public float Pitch
        {
            get { return mPitch; }
        }
        public float Yaw
        {
            get { return mYaw; }
        }
        public ELevelType LevelType
        {
            get { return mLevelType; }
            // Assigning the current type does nothing, so the existing property object and its
            // values survive. A new listed type always gets a fresh object of the matching class,
            // while an unlisted type keeps the previous object.
            set
            {
                if (!mLevelType.Equals(value))
                {
                    mLevelType = value;
                    switch (mLevelType)
                    {
                        case ELevelType.ELT_None: mCurGameResultProperty = new GameResultProperty(); break;
                        case ELevelType.ELT_Boss: mCurGameResultProperty = new VictoryBossDeadProperty(); break;
                        case ELevelType.ELT_Common: mCurGameResultProperty = new VictoryTargetDeadProperty(); break;
                        case ELevelType.ELT_Occupy: mCurGameResultProperty = new VictoryOccupySomeTimeProperty(); break;
                        case ELevelType.ELT_Teach: mCurGameResultProperty = new VictoryTargetDeadProperty(); break;
                        case ELevelType.ELT_TuPo: mCurGameResultProperty = new VictoryOfTuPoProperty(); break;
                        case ELevelType.ELT_TuSha: mCurGameResultProperty = new VictoryOfTuShaProperty(); break;
                        case ELevelType.ELT_Challenge: mCurGameResultProperty = new VictoryOfChallengeProperty(); break;
                        case ELevelType.ELT_XunBao: mCurGameResultProperty = new VictoryOfXunBaoProperty(); break;
                        case ELevelType.ELT_WuJin: mCurGameResultProperty = new VictoryTargetDeadProperty(); break;
                        // ELT_ZDBN and ELT_KillMonsterGetSpecialCoin share one property class, as
                        // do ELT_LSXD and ELT_KillBossGetSpecialCoin below; InitSpawner and Update
                        // pair them the same way.
                        case ELevelType.ELT_ZDBN:
                        case ELevelType.ELT_KillMonsterGetSpecialCoin:
                            mCurGameResultProperty = new VictoryOfZhanDouBenNengProperty();
                            break;
                        case ELevelType.ELT_LSXD:
                        case ELevelType.ELT_KillBossGetSpecialCoin:
                            mCurGameResultProperty = new VictoryOfLieShaXingDongProperty();
                            break;
                    }
                }
            }
        }
        public GameResult CurGameResult
        {
            get { return mGameResult; }
        }
        /// <summary>
        /// The setter swaps the whole list; BuildUnitHash clears whichever list is current when it
        /// ends.
        /// </summary>
        public List<SpawnMonsterInfo> SpawnMonsterList
        {
            get { return mSpawnMonsterList; }
            set { mSpawnMonsterList = value; }
        }
        public float CurPlayingTime
        {
            get { return mCurPlayingTime; }
        }
        public int MaxSpawnTimes
        {
            get { return mMaxSpawnTimes; }
        }
        public int CurIntegral
        {
            get { return mCurIntegral; }
            set { mCurIntegral = value; }
        }
        public int CurKills
        {
            get { return mCurKills; }
        }
        /// <summary>
        /// When true, InitSpawner has SpawnerManager add automatic navigation points before the
        /// spawners are built.
        /// </summary>
        public bool MonsterRunAway
        {
            get { return mMonsterRunAway; }
            set { mMonsterRunAway = value; }
        }
        public List<Deploy.WeaponType> RestrictWeaponType
        {
            get { return mRestrictWeaponType; }
            set { mRestrictWeaponType = value; }
        }
        public void Init()
        {
            Singleton<SpawnerManager>.Instance.Init();
        }
        /// <summary>
        /// Fills object pools for the coming level. PreLoadAll first adds everything reachable from
        /// the registered spawners to the collection lists, then each list becomes pools. Every
        /// list, SpawnMonsterList included, is cleared before returning, so anything that reads
        /// them must do so earlier.
        /// </summary>
        public void BuildUnitHash(bool gameplay)
        {
            // LocalPlayer预缓冲
            PreLoadAll();
            // The local player's role is chosen in priority order: the teach role on ELT_Teach
            // levels, then the try-play role when Global.LevelID is 1000 and TryPlayRoleID is set,
            // otherwise the current role. PreLoadAll uses the same order.
            PlayerProperty player;
            if (LevelType == ELevelType.ELT_Teach)
            {
                player = Singleton<PropertyManager>.Instance.GetPlayerProperty(GameDataManager.Instance.TeachRole.ResID);

            }
            else if (Global.LevelID == 1000 && !string.IsNullOrEmpty(Global.TryPlayRoleID))
            {
                player = Singleton<PropertyManager>.Instance.GetPlayerProperty(Global.TryPlayRoleID);
            }
            else
            {
                player = Singleton<PropertyManager>.Instance.GetPlayerProperty(GameDataManager.Instance.CurRole.ResID);
            }
           

            // One pooled instance of the local player's prefab.
            Singleton<ObjectPoolManager>.Instance.GetPool(player.Prefab, 1);

            foreach (var effect in mEffectList)
            {
                // The pool size per effect comes from mEffectNum, which every path in this class
                // that adds to mEffectList writes as well.
                int num = mEffectDefaultNum;
                mEffectNum.TryGetValue(effect, out num);
                Singleton<ObjectPoolManager>.Instance.GetPool(effect, num);
            }
            // 怪物预缓冲
            foreach (var prefab in mPrefabNumHash)
            {
                // The count per prefab is either PreLoadAll's clamped value or the JSON value from
                // Load.
                Singleton<ObjectPoolManager>.Instance.GetPool(prefab.Key, prefab.Value);
            }
            // 声音预加载
            foreach (var sound in mSoundList)
            {
                Singleton<ObjectPoolManager>.Instance.GetPool(sound, 1);
            }
            // Drop boxes, gold, item drops and headshot HUD are pooled only when gameplay is true,
            // at fixed counts.
            if (gameplay)
            {
                Singleton<ObjectPoolManager>.Instance.GetPool("DropBox", 5);
                Singleton<ObjectPoolManager>.Instance.GetPool("DropGold", 10);
                Singleton<ObjectPoolManager>.Instance.GetPool("ItemDrop",3);
                Singleton<ObjectPoolManager>.Instance.GetPool("HUD_HeadShot", 5);
            }

            // 战斗伤害加载
            Singleton<HUDTextManager>.Instance.LoadHUDText(10);

            // Emptied so the next Load and PreLoadAll start from nothing.
            mPrefabNumHash.Clear();
            mEffectList.Clear();
            mEffectNum.Clear();
            mSoundList.Clear();
            mSpawnMonsterList.Clear();
        }
        /// <summary>
        /// Walks every spawner registered with SpawnerManager and collects what its units need:
        /// prefab counts, spawn effects, action groups to preload and monster drop entries. Only
        /// spawners already added to SpawnerManager, such as those InitSpawner registers, are seen.
        /// Counts are then reduced per prefab, and the chosen actions are preloaded.
        /// </summary>
        private void PreLoadAll()
        {
            string playerActionGroup = string.Empty;
            List<string> weaponActionList = new List<string>();
            List<string> monsterActionList = new List<string>();
            // Maps a prefab name to its spawner slots. Each slot key is made from the point key,
            // "_" and the inner key, and holds the summed SpawnNum, so the largest slot can be
            // taken later.
            Dictionary<string, Dictionary<string, int>> monsterNumHash = new Dictionary<string, Dictionary<string, int>>();
            for (var it = Singleton<SpawnerManager>.Instance.SpawnerPointHash.GetEnumerator(); it.MoveNext(); )
            {
                Dictionary<int, List<Spawner>> spawnerHash = it.Current.Value.SpawnerHash;
                for (var it2 = spawnerHash.GetEnumerator(); it2.MoveNext(); )
                {
                    foreach (var spawner in it2.Current.Value)
                    {
                        string unit = null;
                        // Only unit spawners carry prefabs; drop and trigger spawners are skipped.
                        if (ESpawnType.EST_Unit != spawner.CurProperty.SpawnType)
                            continue;
                        SpawnUnitProperty sup = spawner.CurProperty.SpawnProperty as SpawnUnitProperty;
                        switch (sup.UnitType)
                        {
                            // Other players put their action group into the same list as monsters,
                            // so all of their actions are preloaded.
                            case Unit.EUnitType.EUT_Player:
                                {
                                    PlayerProperty player = Singleton<PropertyManager>.Instance.GetPlayerProperty(sup.UnitID);
                                    unit = player.Prefab;
                                    Helper.StringListAdd(monsterActionList, player.ActionGroup);
                                    break;
                                }
                            case Unit.EUnitType.EUT_Monster:
                                {
                                    MonsterProperty monster = Singleton<PropertyManager>.Instance.GetMonsterProperty(sup.UnitID);
                                    unit = monster.Prefab;
                                    Helper.StringListAdd(monsterActionList, monster.ActionGroup);
                                    // Monsters also feed the drop list, merged by ID and level.
                                    PreHandleDrop(sup);
                                    break;
                                }
                            // In this case unit stays null, so the local player gets no prefab
                            // count or spawn effect here; only its weapon actions are collected,
                            // and BuildUnitHash pools its prefab separately.
                            case Unit.EUnitType.EUT_LocalPlayer:
                                {
                                    PlayerProperty localplayer;
                                    if (LevelType == ELevelType.ELT_Teach)
                                    {
                                        localplayer = Singleton<PropertyManager>.Instance.GetPlayerProperty(GameDataManager.Instance.TeachRole.ResID);
                                    }
                                    else if (Global.LevelID == 1000 && !string.IsNullOrEmpty(Global.TryPlayRoleID))
                                    {
                                        localplayer = Singleton<PropertyManager>.Instance.GetPlayerProperty(Global.TryPlayRoleID);
                                    }
                                    else
                                    {
                                        localplayer = Singleton<PropertyManager>.Instance.GetPlayerProperty(GameDataManager.Instance.CurRole.ResID);
                                    }
                                   
                                    // The weapon follows the same priority as the role: the first
                                    // teach weapon, then the try-play weapon on level 1000,
                                    // otherwise the current weapon.
                                    WeaponProperty weapon;
                                    if (LevelType == ELevelType.ELT_Teach)
                                    {
                                        weapon = Singleton<PropertyManager>.Instance.GetWeaponProperty(GameDataManager.Instance.TeachWeapon[0].ResID);
                                    }
                                    else if (Global.LevelID == 1000 && !string.IsNullOrEmpty(Global.TryPlayWeaponID))
                                    {
                                        weapon = Singleton<PropertyManager>.Instance.GetWeaponProperty(Global.TryPlayWeaponID);
                                    }
                                    else
                                    {
                                        weapon = Singleton<PropertyManager>.Instance.GetWeaponProperty(GameDataManager.Instance.CurWeapon.ResID);
                                    }
                                    // The attached weapon comes from the STRATEGIC_PROP entry
                                    // named by the role's StartupStrategicProp; its actions are
                                    // preloaded as well.
                                    WeaponProperty attachWeapon = Singleton<PropertyManager>.Instance.GetWeaponProperty(DataContainer<string, STRATEGIC_PROP>.Instance[localplayer.StartupStrategicProp].WeaponResID);
                                    playerActionGroup = localplayer.ActionGroup;
                                    foreach (var it3 in weapon.ActionList)
                                        weaponActionList.Add(it3);
                                    foreach (var it3 in attachWeapon.ActionList)
                                        weaponActionList.Add(it3);
                                    // "FullScreenBomb" is always added to the local player's
                                    // action names.
                                    weaponActionList.Add("FullScreenBomb");
                                }
                                break;
                        }
                        // A null or empty unit means the local player, or a unit type not handled
                        // above.
                        if (string.IsNullOrEmpty(unit))
                            continue;
                        Helper.StringListAdd(mEffectList, sup.SpawnEffect);
                        Helper.StringDictionaryAdd(mEffectNum, sup.SpawnEffect, mEffectDefaultNum);
                        Dictionary<string, int> spawnerIDHash = null;
                        if (!monsterNumHash.TryGetValue(unit, out spawnerIDHash))
                        {
                            spawnerIDHash = new Dictionary<string, int>();
                            monsterNumHash.Add(unit, spawnerIDHash);
                        }
                        // Key example: point key 3 and inner key 2 give "3_2". Several spawners in
                        // the same slot add their SpawnNum under one key.
                        string key = string.Format("{0}_{1}", it.Current.Key, it2.Current.Key);
                        if (spawnerIDHash.ContainsKey(key))
                            spawnerIDHash[key] += sup.SpawnNum;
                        else
                            spawnerIDHash.Add(key, sup.SpawnNum);
                    }
                }
            }

            // For each prefab, keeps the largest slot count clamped to 1 to 6. Slots {"3_1": 2,
            // "3_2": 9} give 2 and then 6. A single slot of 0 leaves num at 0, because the test 0
            // > 0 fails.
            for (var it = monsterNumHash.GetEnumerator(); it.MoveNext(); )
            {
                int num = 0;
                for (var it2 = it.Current.Value.GetEnumerator(); it2.MoveNext(); )
                {
                    if (it2.Current.Value > num)
                        num = Mathf.Clamp(it2.Current.Value, 1, 6);
                }
                // Overwrites any count Load read for the same prefab from UnitPrefabNum.
                if (mPrefabNumHash.ContainsKey(it.Current.Key))
                    mPrefabNumHash[it.Current.Key] = num;
                else
                    mPrefabNumHash.Add(it.Current.Key, num);
            }
            // For the local player's action group, only the collected weapon action names are
            // preloaded; for groups in monsterActionList every action is. If the player's group is
            // also a monster group and weapon names exist, the first branch wins.
            for (var it = Singleton<PropertyManager>.Instance.ActionHash.GetEnumerator(); it.MoveNext(); )
            {
                if (it.Current.Key == playerActionGroup && weaponActionList.Count > 0)
                {
                    foreach (var it2 in weaponActionList)
                    {
                        Action action;
                        if (it.Current.Value.TryGetValue(it2, out action))
                        {
                            PreHandleAction(action);
                        }
                    }
                }
                else if (monsterActionList.Contains(it.Current.Key))
                {
                    for (var it2 = it.Current.Value.GetEnumerator(); it2.MoveNext(); )
                    {
                        PreHandleAction(it2.Current.Value);
                    }
                }
            }
        }
        /// <summary>
        /// Adds the spawner's count to the entry with the same ID and level, or appends a new
        /// entry. Two spawners of monster "m" at level 3 with SpawnNum 4 and 2 make one entry with
        /// Num 6.
        /// </summary>
        private void PreHandleDrop(SpawnUnitProperty sup)
        {
            foreach (var it in mSpawnMonsterList)
            {
                if (it.ID.Equals(sup.UnitID) && it.Level == sup.Level)
                {
                    it.Num += sup.SpawnNum;
                    return;
                }
            }
            SpawnMonsterInfo smi = new SpawnMonsterInfo();
            smi.ID = sup.UnitID;
            smi.Level = sup.Level;
            smi.Num = sup.SpawnNum;
            mSpawnMonsterList.Add(smi);
        }
        /// <summary>
        /// Collects the effects and sounds named by an action's events and attacks into
        /// mEffectList, mEffectNum and mSoundList.
        /// </summary>
        private void PreHandleAction(Action action)
        {
            // 事件预缓冲
            foreach (var it in action.EventList)
            {
                switch (it.EventType)
                {
                    case EEventType.EET_PlayEffect:
                        {
                            EventPlayEffect epe = it.EventData as EventPlayEffect;
                            // For a random effect event, every candidate in the random list is
                            // pooled.
                            if (epe.UseRandom)
                            {
                                foreach (var it2 in epe.RandomEffectList)
                                {
                                    Helper.StringListAdd(mEffectList, it2);
                                    Helper.StringDictionaryAdd(mEffectNum, it2, mEffectDefaultNum);
                                }
                            }
                            else
                            {
                                Helper.StringListAdd(mEffectList, epe.EffectName);
                                Helper.StringDictionaryAdd(mEffectNum, epe.EffectName, mEffectDefaultNum);
                            }
                        }
                        break;
                    case EEventType.EET_PlaySound:
                        {
                            EventPlaySound eps = it.EventData as EventPlaySound;
                            if (eps.IsUsRandom)
                            {
                                // Random sound names are the prefix plus each index of an
                                // inclusive range: prefix "Hit" with 1 to 3 gives "Hit1", "Hit2"
                                // and "Hit3".
                                for (int j = eps.MinRandomIndex; j <= eps.MaxRandomIndex; j++)
                                {
                                    Helper.StringListAdd(mSoundList, eps.SoundPrefix + j);
                                }
                            }
                            else
                            {
                                Helper.StringListAdd(mSoundList, eps.SoundName);
                            }
                        }
                        break;
                }
            }
            // For each attack, the hit, block and critical effects and both random hit lists use
            // the default pool count.
            foreach (var it in action.AttackList)
            {
                Helper.StringListAdd(mEffectList, it.HitBlockEffect);
                Helper.StringDictionaryAdd(mEffectNum, it.HitBlockEffect, mEffectDefaultNum);
                Helper.StringListAdd(mEffectList, it.HitCriticalEffect);
                Helper.StringDictionaryAdd(mEffectNum, it.HitCriticalEffect, mEffectDefaultNum);
                Helper.StringListAdd(mEffectList, it.HitEffect);
                Helper.StringDictionaryAdd(mEffectNum, it.HitEffect, mEffectDefaultNum);
                foreach (var it2 in it.RandomHitEffectListOne)
                {
                    Helper.StringListAdd(mEffectList, it2);
                    Helper.StringDictionaryAdd(mEffectNum, it2, mEffectDefaultNum);
                }
                foreach (var it2 in it.RandomHitEffectListTwo)
                {
                    Helper.StringListAdd(mEffectList, it2);
                    Helper.StringDictionaryAdd(mEffectNum, it2, mEffectDefaultNum);
                }
                // The entity's own effect is pooled at EmitProperty.Num copies instead of the
                // default.
                if (!string.IsNullOrEmpty(it.EntityProperty.Effect))
                {
                    Helper.StringListAdd(mEffectList, it.EntityProperty.Effect);
                    Helper.StringDictionaryAdd(mEffectNum, it.EntityProperty.Effect, it.EmitProperty.Num);
                }
                string model = string.Empty;
                // Each entity type keeps its model in its own property class, so EntityProperty is
                // cast to the class that matches EntityType. Unlisted types leave model empty, and
                // no model is added.
                switch (it.EntityType)
                {
                    case EEntityType.EET_Physical:
                        { PhysicalEntityProperty pep = it.EntityProperty as PhysicalEntityProperty; model = pep.ModlePrefab; }
                        break;
                    case EEntityType.EET_PhysicalExplosion:
                        { PhysiclaExplosionEnityProperty pep = it.EntityProperty as PhysiclaExplosionEnityProperty; model = pep.ModlePrefab; }
                        break;
                    case EEntityType.EET_Trigger:
                        { TriggerEntityProperty pep = it.EntityProperty as TriggerEntityProperty; model = pep.ModlePrefab; }
                        break;
                    case EEntityType.EET_TriggerScope:
                        { TriggerScopeProperty pep = it.EntityProperty as TriggerScopeProperty; model = pep.ModelPrefab; }
                        break;
                    case EEntityType.EET_CleekAttack:
                        { CleekEntityProperty pep = it.EntityProperty as CleekEntityProperty; model = pep.ModelPrefab; }
                        break;
                    case EEntityType.EET_Bounce:
                        { BounceEntityProperty pep = it.EntityProperty as BounceEntityProperty; model = pep.ModelPrefab; }
                        break;
                }
                // Models go into the effect pools, also sized by EmitProperty.Num.
                if (!string.IsNullOrEmpty(model))
                {
                    Helper.StringListAdd(mEffectList, model);
                    Helper.StringDictionaryAdd(mEffectNum, model, it.EmitProperty.Num);
                }

                // Hit sounds, both random sound lists and the entity's sound all go to mSoundList.
                Helper.StringListAdd(mSoundList, it.HitBlockSound);
                Helper.StringListAdd(mSoundList, it.HitCriticalSound);
                Helper.StringListAdd(mSoundList, it.HitSound);
                foreach (var it2 in it.RandomHitSoundListOne)
                {
                    Helper.StringListAdd(mSoundList, it2);
                }
                foreach (var it2 in it.RandomHitSoundListTwo)
                {
                    Helper.StringListAdd(mSoundList, it2);
                }
                if (!string.IsNullOrEmpty(it.EntityProperty.Sound))
                {
                    Helper.StringListAdd(mSoundList, it.EntityProperty.Sound);
                }
            }
        }
        /// <summary>
        /// 加载关卡
        /// </summary>
        /// <param name="levelname"></param>
        public void Load(string levelname, HelperAsynLoading.DelegateOnLoadFinished callback = null)
        {
            // Reads the config at "GameData/LevelConfig/" plus levelname; Trim strips surrounding
            // whitespace before LitJson parses it. Only the first "Scene" entry is used from here
            // on.
            TextAsset text = Singleton<ResourceManager>.Instance.LoadObject("GameData/LevelConfig/" + levelname, typeof(TextAsset)) as TextAsset;
            JsonData jsonData = JsonMapper.ToObject(text.ToString().Trim());
            JsonData sceneArray = jsonData["Scene"];
            string sceneFileName = sceneArray[0]["SceneName"].ToString();
            // Drops the first 13 and last 6 characters of SceneName: a 25-character value keeps
            // the 6 characters starting at index 13.
            sceneFileName = sceneFileName.Substring(13, sceneFileName.Length - 19);
            mLevelBGM = Helper.GetStringByJson(sceneArray[0]["LevelBGM"]);
            mZoom = Helper.GetFloatByJson(sceneArray[0]["CameraZoom"]);
            mPitch = Helper.GetFloatByJson(sceneArray[0]["CameraPitch"]);
            mYaw = Helper.GetFloatByJson(sceneArray[0]["CameraYaw"]);
            // The type and victory data come from the JSON only when no type is set yet, so values
            // set by LoadByExcel stand.
            if (LevelType.Equals(ELevelType.ELT_None))
            {
                LevelType = (ELevelType)Enum.Parse(typeof(ELevelType), Helper.GetStringByJson(sceneArray[0]["LevelType"]));
                mCurGameResultProperty.Deserialize(sceneArray[0]["GameResultData"]);
            }

            mSpawnerDatas = sceneArray[0]["SpawnData"];

            // 缓冲List hash加载
            JsonData unitPrefabNum = sceneArray[0]["UnitPrefabNum"];
            for (int i = 0; i < unitPrefabNum.Count; i++)
            {
                string PrefabName = Helper.GetStringByJson(unitPrefabNum[i]["PrefabName"]);
                int PrefabNum = Helper.GetIntByJson(unitPrefabNum[i]["PrefabNum"]);
                // Dictionary.Add throws on a repeated PrefabName, including one still left in the
                // hash from earlier.
                mPrefabNumHash.Add(PrefabName, PrefabNum);
            }
            // 缓冲List list加载
            JsonData unitEffect = sceneArray[0]["UnitEffect"][0];
            for (int i = 0; i < unitEffect.Count; i++)
            {
                string str = Helper.GetStringByJson(unitEffect[i]);
                if (!mEffectList.Contains(str))
                {
                    mEffectList.Add(str);
                    Helper.StringDictionaryAdd(mEffectNum, str, mEffectDefaultNum);
                }
            }
            // 刷怪怪物加载
            JsonData sMonster = sceneArray[0]["SpawnMonster"];
            for (int i = 0; i < sMonster.Count; i++)
            {
                SpawnMonsterInfo info = new SpawnMonsterInfo();
                info.ID = Helper.GetStringByJson(sMonster[i]["ID"]);
                info.Level = Helper.GetIntByJson(sMonster[i]["Level"]);
                info.Num = Helper.GetIntByJson(sMonster[i]["Num"]);
                mSpawnMonsterList.Add(info);
            }
            //声音加载
            JsonData unitSound = sceneArray[0]["UnitSound"][0];
            for (int i = 0; i < unitSound.Count; i++)
            {
                string str = Helper.GetStringByJson(unitSound[i]);
                if (!mSoundList.Contains(str))
                {
                    mSoundList.Add(str);
                }
            }
            // The scene load starts last, after all level state is set; callback is passed through
            // to it.
            Singleton<HelperAsynLoading>.Instance.LoadSceneAsyn(sceneFileName, callback, 0.01f);
        }

        /// <summary>
        /// 加载关卡
        /// </summary>
        /// <param name="levelid"></param>
        public void LoadByExcel(int levelid, HelperAsynLoading.DelegateOnLoadFinished callback = null)
        {
            // Looks up the Outline row keyed by the level ID as a string; a missing row throws
            // KeyNotFoundException.
            Deploy.Outline outline = DataContainer<string, Deploy.Outline>.Instance.Items[levelid.ToString()];
            // QuestType 1 to 10 maps to a level type, and other values leave the type and property
            // unchanged. Each case sets LevelType first, so the setter places a property of the
            // matching class that the following as-cast relies on. Every case sets MaxReliveTimes
            // to 0.
            switch (outline.QuestType)
            {
                case 1:
                    {
                        LevelType = ELevelType.ELT_TuSha;
                        VictoryOfTuShaProperty prop = mCurGameResultProperty as VictoryOfTuShaProperty;
                        prop.TotalKill = (int)outline.Heads;
                        prop.MaxReliveTimes = 0;
                        prop.DelayTime = outline.DelayTime;
                    }
                    break;
                case 2:
                    {
                        LevelType = ELevelType.ELT_TuPo;
                        VictoryOfTuPoProperty prop = mCurGameResultProperty as VictoryOfTuPoProperty;
                        prop.MaxReliveTimes = 0;
                        // TikTime feeds each type's timed field: TotalTime here, SurvivalTime for
                        // cases 4, 7 and 9, and KillTargetTime for cases 8 and 10.
                        prop.TotalTime = outline.TikTime;
                        prop.DelayTime = outline.DelayTime;
                    }
                    break;
                case 3:
                    {
                        LevelType = ELevelType.ELT_XunBao;
                        VictoryOfXunBaoProperty prop = mCurGameResultProperty as VictoryOfXunBaoProperty;
                        prop.MaxReliveTimes = 0;
                        prop.DelayTime = outline.DelayTime;
                        prop.CollectNum = (int)outline.CollectionNum;
                        prop.CollectionID = outline.CollectionID;
                    }
                    break;
                case 4:
                    {
                        LevelType = ELevelType.ELT_Challenge;
                        VictoryOfChallengeProperty prop = mCurGameResultProperty as VictoryOfChallengeProperty;
                        prop.SurvivalTime = outline.TikTime;
                        prop.DelayTime = outline.DelayTime;
                        prop.MaxReliveTimes = 0;
                    }
                    break;
                case 5:
                    {
                        LevelType = ELevelType.ELT_Boss;
                        VictoryBossDeadProperty prop = mCurGameResultProperty as VictoryBossDeadProperty;
                        prop.TargetID = outline.TargetID;
                        prop.DelayTime = outline.DelayTime;
                        prop.MaxReliveTimes = 0;
               
                    }
                    break;
                case 6:
                    {
                        LevelType = ELevelType.ELT_WuJin;
                        VictoryTargetDeadProperty prop = mCurGameResultProperty as VictoryTargetDeadProperty;
                        prop.DelayTime = outline.DelayTime;
                        prop.MaxReliveTimes = 0;
                        prop.TargetID = outline.TargetID;
                        // The WuJin target type is always a monster.
                        prop.TargetType = Unit.EUnitType.EUT_Monster;
                    }
                    break;
                case 7:
                    {
                        LevelType = ELevelType.ELT_ZDBN;
                        VictoryOfZhanDouBenNengProperty prop = mCurGameResultProperty as VictoryOfZhanDouBenNengProperty;
                        prop.SurvivalTime = outline.TikTime;
                        prop.TotalKill = (int)outline.Heads;
                        prop.DelayTime = outline.DelayTime;
                        prop.MaxReliveTimes = 0;
                    }
                    break;
                case 8:
                    {
                        LevelType = ELevelType.ELT_LSXD;
                        VictoryOfLieShaXingDongProperty prop = mCurGameResultProperty as VictoryOfLieShaXingDongProperty;
                        prop.KillTargetTime = outline.TikTime;
                        prop.TargetID = outline.TargetID;
                        prop.DelayTime = outline.DelayTime;
                        prop.MaxReliveTimes = 0;
                    }
                    break;
                case 9:
                    {
                        // Cases 9 and 10 reuse the property classes of cases 7 and 8 and fill the
                        // same fields.
                        LevelType = ELevelType.ELT_KillMonsterGetSpecialCoin;
                        VictoryOfZhanDouBenNengProperty prop = mCurGameResultProperty as VictoryOfZhanDouBenNengProperty;
                        prop.SurvivalTime = outline.TikTime;
                        prop.TotalKill = (int)outline.Heads;
                        prop.DelayTime = outline.DelayTime;
                        prop.MaxReliveTimes = 0;
                    }
                    break;
                case 10:
                    {
                        LevelType = ELevelType.ELT_KillBossGetSpecialCoin;
                        VictoryOfLieShaXingDongProperty prop = mCurGameResultProperty as VictoryOfLieShaXingDongProperty;
                        prop.KillTargetTime = outline.TikTime;
                        prop.TargetID = outline.TargetID;
                        prop.DelayTime = outline.DelayTime;
                        prop.MaxReliveTimes = 0;
                    }
                    break;
            }
            // Only the exact value 1 turns on runaway mode.
            mMonsterRunAway = outline.MonsterRunAway.Equals(1u);
            mRestrictWeaponType = outline.RestrictWeaponType;
            mLevelID = levelid;
            // Loads the JSON named by the row; LevelType is already set, so Load keeps the victory
            // values set above.
            Load(outline.JsonName, callback);
        }
        /// <summary>
        /// 初始化刷怪
        /// </summary>
        public void InitSpawner()
        {
            // Each SpawnData entry yields one spawner, deserialized from the first element of its
            // "spawner" array.
            List<Spawner> spawnerList = new List<Spawner>();
            for (int i = 0; i < mSpawnerDatas.Count; i++)
            {
                JsonData spawnerArray = mSpawnerDatas[i]["spawner"];
                Spawner spawner = new Spawner();
                spawner.Init();
                spawner.CurProperty.Deserialize(spawnerArray[0]);
                spawnerList.Add(spawner);
            }
            //HACK:当前关卡怪会跑掉，给所有点加上导航点
            if (Singleton<LevelManager>.Instance.MonsterRunAway)
                Singleton<SpawnerManager>.Instance.AddAutoNavPoint();

            // Registers unit spawners and keeps trigger spawners as templates, then adds the
            // table-driven spawners before the air walls are applied.
            BuildStandalone(spawnerList);
            Singleton<SpawnerManager>.Instance.AddAllAirWall();

            //播放关卡背景音乐
            if (mLevelBGM != null)
            {
                // The BGM setting holds comma-separated names, and one is picked uniformly:
                // "a,b,c" plays one of the three. Split returns at least one element, so the check
                // passes for any non-null string.
                string[] strs = mLevelBGM.Split(new char[] { ',' });
                if (strs != null && strs.Length > 0)
                {
                    Singleton<AudioManager>.Instance.Play(strs[UnityEngine.Random.Range(0, strs.Length)], true);
                }
            }

            // DelayTime is set to 0.1 here, so the result object and WndReady.SetDelayTime below
            // get 0.1 rather than the table or JSON value.
            mCurGameResultProperty.DelayTime = 0.1f;
            // For every listed type, the result class matches the property class the LevelType
            // setter chose, so the property passed in has the class the result expects.
            switch (mLevelType)
            {
                case ELevelType.ELT_None: mGameResult = new GameResult(mLevelType, mCurGameResultProperty); break;
                case ELevelType.ELT_Common: mGameResult = new VictoryTargetDead(mLevelType, mCurGameResultProperty); break;
                case ELevelType.ELT_Boss: mGameResult = new VictoryBossDead(mLevelType, mCurGameResultProperty); break;
                case ELevelType.ELT_Occupy: mGameResult = new VictoryOccupySomeTime(mLevelType, mCurGameResultProperty); break;
                case ELevelType.ELT_Challenge: mGameResult = new VictoryOfChallenge(mLevelType, mCurGameResultProperty); break;
                case ELevelType.ELT_Teach: mGameResult = new VictoryTargetDead(mLevelType, mCurGameResultProperty); break;
                case ELevelType.ELT_TuPo: mGameResult = new VictoryOfTuPo(mLevelType, mCurGameResultProperty); break;
                case ELevelType.ELT_TuSha: mGameResult = new VictoryOfTuSha(mLevelType, mCurGameResultProperty); break;
                case ELevelType.ELT_XunBao: mGameResult = new VictoryOfXunBao(mLevelType, mCurGameResultProperty); break;
                case ELevelType.ELT_WuJin: mGameResult = new VictoryTargetDead(mLevelType, mCurGameResultProperty); break;
                case ELevelType.ELT_ZDBN:
                case ELevelType.ELT_KillMonsterGetSpecialCoin:
                    mGameResult = new VictoryOfZhanDouBenNeng(mLevelType, mCurGameResultProperty);
                    break;
                case ELevelType.ELT_LSXD:
                case ELevelType.ELT_KillBossGetSpecialCoin:
                    mGameResult = new VictoryOfLieShaXingDong(mLevelType, mCurGameResultProperty);
                    break;
            }

            // The boss HP bar is closed on any non-boss level.
            if (!mLevelType.Equals(ELevelType.ELT_Boss))
                WndCombat.Instance.CloseBossHp();

            // Spawn data and prefab counts are cleared here and per-level counters reset. Because
            // mPrefabNumHash is emptied, the JSON prefab counts reach only a BuildUnitHash call
            // made before this.
            mSpawnerDatas.Clear();
            mPrefabNumHash.Clear();
            mCurPlayingTime = 0;
            mCurIntegral = 0;
            mMaxSpawnTimes = 0;
            mCurKills = 0;
            mCurKillsIndex = 0;

            // Timer and drop UI are set up for any typed level. Non-teach levels also get the
            // ready delay and the dialogue of the level's Outline row, or an empty list when the
            // row has none.
            if (!(LevelType.Equals(ELevelType.ELT_None)))
            {
                WndCombat.Instance.InitLevelTime();
                WndCombat.Instance.InitDropNum();
                if (!mLevelType.Equals(ELevelType.ELT_Teach))
                {
                    Window<WndReady>.Instance.SetDelayTime(mCurGameResultProperty.DelayTime);
                    Window<WndDialogue>.Instance.SetDialogueInfo(DataContainer<string, Deploy.Outline>.Instance.Items[mLevelID.ToString()].DialogueInfo ?? new List<DialogueInfo>());
                    Window<WndDialogue>.Instance.ShowDialogue(true);
                }
            }
        }

        ////////////////////////////////////////////////////////////////////////////
        ///// 无尽模式 Begin
        private Dictionary<int, Spawner> mSpawnDynamicHash = new Dictionary<int, Spawner>();
        /// <summary>
        /// LEVEL_WUJIN rows with Loop equal to 1, replayed by BuildLoopSpawn. mSpawnDynamicHash
        /// above holds the level's trigger spawners keyed by SpawnerID, used as position templates
        /// by the table-driven spawners.
        /// </summary>
        private List<LEVEL_WUJIN> mInfiniteList = new List<LEVEL_WUJIN>();
        /// <summary>
        /// Starts another round of looped rows. mRound is raised first, so their point IDs are 6
        /// higher than in the previous round.
        /// </summary>
        public void BuildLoopSpawn()
        {
            mRound++;
            foreach (var it in mInfiniteList)
            {
                AddSpawnerOfWuJin(mSpawnDynamicHash, it);
            }
        }
        /// <summary>
        /// Trigger spawners go to mSpawnDynamicHash keyed by SpawnerID, and a duplicate ID throws;
        /// all other spawners are registered with SpawnerManager. Table-driven spawners are then
        /// added, or teach levels get their default air walls.
        /// </summary>
        public void BuildStandalone(List<Spawner> spawnList)
        {
            foreach (var it in spawnList)
            {
                if (ESpawnType.EST_Trigger == it.CurProperty.SpawnType)
                {
                    mSpawnDynamicHash.Add(it.CurProperty.SpawnerID, it);
                }
                else
                {
                    Singleton<SpawnerManager>.Instance.AddSpawner(it);
                }
            }
            if (LevelType == ELevelType.ELT_WuJin)
            {
                // Every LEVEL_WUJIN row is added once now; rows with Loop equal to 1 are also kept
                // for later rounds.
                var items = DataContainer<string, LEVEL_WUJIN>.Instance.Items;
                for (var it = items.GetEnumerator(); it.MoveNext(); )
                {
                    AddSpawnerOfWuJin(mSpawnDynamicHash, it.Current.Value);
                    if (it.Current.Value.Loop == 1u)
                    {
                        mInfiniteList.Add(it.Current.Value);
                    }
                }
            }
            else if (LevelType != ELevelType.ELT_Teach)
            {
                // Only levels rows whose level column equals mLevelID are used.
                var items = DataContainer<string, levels>.Instance.Items;
                // 刷新剩余刷怪点
                for (var it = items.GetEnumerator(); it.MoveNext(); )
                {
                    if (it.Current.Value.level == mLevelID)
                    {
                        AddSpawnerOfLevels(mSpawnDynamicHash, it.Current.Value);
                    }
                }
            }
            else if (LevelType == ELevelType.ELT_Teach)
            {
                // 教学关墙壁配置
                PrepareDefaultAirWall(spawnList);
            }

        }

        /// <summary>
        /// For each unit spawner, DefaultEnableAirWall entries are added as open (true) and
        /// DefaultDisEnableAirWall entries as closed (false). Each is set on the point with the
        /// spawner's own SpawnerID, at its SpawnAtTimes.
        /// </summary>
        private void PrepareDefaultAirWall(List<Spawner> spawnList)
        {
            foreach (var it in spawnList)
            {
                if (it.CurProperty.SpawnType.Equals(ESpawnType.EST_Unit))
                {

                    int spawnerID = it.CurProperty.SpawnerID;
                    int round = (it.CurProperty.SpawnProperty as SpawnUnitProperty).SpawnAtTimes;
                    var listEnable = it.CurProperty.DefaultEnableAirWall;
                    foreach (var it2 in listEnable)
                    {
                        Singleton<SpawnerManager>.Instance.GetSpawnerPointByID(spawnerID).AddObstructAirWall(round, it2, true);
                    }
                    var listDisable = it.CurProperty.DefaultDisEnableAirWall;
                    foreach (var it2 in listDisable)
                    {
                        Singleton<SpawnerManager>.Instance.GetSpawnerPointByID(spawnerID).AddObstructAirWall(round, it2, false);
                    }
                }
            }
        }

        /// <summary>
        /// Turns one LEVEL_WUJIN row into spawners: Count weighted draws of spawn position and
        /// monster, merged per pair, plus an optional weapon drop. All of them are registered on
        /// point Area + mRound * 6, together with the row's air walls and area trigger.
        /// </summary>
        private void AddSpawnerOfWuJin(Dictionary<int, Spawner> hash, LEVEL_WUJIN item)
        {
            uint spawnWeightAllCount = 0;
            uint monsterWeightAllCount = 0;
            Dictionary<string, Spawner> spawnerHash = new Dictionary<string, Spawner>();

            // Weight totals for GetIndex; when a total is zero, every draw picks index 0.
            foreach (var it in item.SpawnWeightList) spawnWeightAllCount += it;
            foreach (var it in item.MonsterWeightList) monsterWeightAllCount += it;

            // Example: Count 3 drawing (10, "m1"), (10, "m1") and (11, "m2") yields two spawners,
            // one with SpawnNum 2 and one with 1.
            for (int i = 0; i < item.Count; i++)
            {
                Spawner spawner = null;

                // SpawnList entries are converted to int and must be keys of hash, the trigger
                // templates, or the lookups below throw.
                int nowSpawnID = Convert.ToInt32(item.SpawnList[GetIndex(item.SpawnWeightList, spawnWeightAllCount)]);
                string nowMonsterID = item.MonsterList[GetIndex(item.MonsterWeightList, monsterWeightAllCount)];
                string KeyStr = string.Format("{0}_{1}", nowSpawnID, nowMonsterID);
                if (!spawnerHash.TryGetValue(KeyStr, out spawner))
                {
                    spawner = new Spawner();
                    spawner.Init();
                    spawner.CurProperty.SpawnerID = nowSpawnID;
                    spawner.CurProperty.SpawnType = ESpawnType.EST_Unit;
                    var spawnUnitProperty = spawner.CurProperty.SpawnProperty as SpawnUnitProperty;
                    // 1 makes a friendly local-player unit and 2 an enemy monster; other values
                    // leave UnitType and UnitCamp as they were.
                    switch (item.SpawnType)
                    {
                        // 友军
                        case 1:
                            {
                                spawnUnitProperty.UnitType = Unit.EUnitType.EUT_LocalPlayer;
                                spawnUnitProperty.UnitCamp = ECampType.EFT_Friend;
                                break;
                            }
                        // 敌人
                        case 2:
                            {
                                spawnUnitProperty.UnitType = Unit.EUnitType.EUT_Monster;
                                spawnUnitProperty.UnitCamp = ECampType.EFT_Enemy;
                                break;
                            }
                    }
                    spawnUnitProperty.UnitID = nowMonsterID;
                    spawnUnitProperty.Level = (int)item.Level;
                    spawnUnitProperty.SpawnAtTimes = (int)item.Round;
                    // Table intervals are in milliseconds: 1500 becomes 1.5 seconds.
                    spawnUnitProperty.LastTimesInterval = item.LastInterval * 0.001f;
                    spawnUnitProperty.SpawnNum = 1;
                    spawnUnitProperty.SpawnPersistentTime = 0f;
                    spawnUnitProperty.SpawnInterval = item.Interval * 0.001f;
                    spawnUnitProperty.UseDirWithPlayer = true;
                    spawnUnitProperty.Yaw = S_YawList[UnityEngine.Random.Range(0, S_YawList.Length)];
                    // Position, shown area, spawn area and colour are copied from the trigger
                    // template with this ID.
                    spawnUnitProperty.SpawnPosition = hash[nowSpawnID].CurProperty.SpawnProperty.SpawnPosition;
                    spawnUnitProperty.ShowArea = hash[nowSpawnID].CurProperty.SpawnProperty.ShowArea;
                    spawnUnitProperty.SpawnArea = hash[nowSpawnID].CurProperty.SpawnProperty.SpawnArea;
                    spawnUnitProperty.AreaColor = hash[nowSpawnID].CurProperty.SpawnProperty.AreaColor;

                    spawnerHash.Add(KeyStr, spawner);
                }
                else
                {
                    var spawnUnitProperty = spawner.CurProperty.SpawnProperty as SpawnUnitProperty;
                    ++spawnUnitProperty.SpawnNum;
                }
            }

            // The drop position comes from its own weighted draw, separate from the unit draws.
            if (item.DropWeapon.Count > 0)
            {
                int nowSpawnID = Convert.ToInt32(item.SpawnList[GetIndex(item.SpawnWeightList, spawnWeightAllCount)]);
                Spawner spawner = null;
                spawner = new Spawner();
                spawner.Init();
                // The row's point ID; nowSpawnID above is used only to copy positions.
                spawner.CurProperty.SpawnerID = (int)item.Area + mRound * 6;
                spawner.CurProperty.SpawnType = ESpawnType.EST_DropObject;
                var spawnDrop = spawner.CurProperty.SpawnProperty as SpawnerDropProperty;
                spawnDrop.DropObjectType = EDropObjectType.EDOT_Weapon;
                spawnDrop.DropObjectID.AddRange(item.DropWeapon);
                spawnDrop.SpawnAtTimes = (int)item.Round;
                spawnDrop.LastTimeInterval = item.LastInterval * 0.001f;
                spawnDrop.SpawnTime = 0f;
                spawnDrop.TargetType = Unit.EUnitType.EUT_LocalPlayer;
                spawnDrop.SpawnPosition = hash[nowSpawnID].CurProperty.SpawnProperty.SpawnPosition;
                spawnDrop.ShowArea = hash[nowSpawnID].CurProperty.SpawnProperty.ShowArea;
                spawnDrop.SpawnArea = hash[nowSpawnID].CurProperty.SpawnProperty.SpawnArea;
                spawnDrop.AreaColor = hash[nowSpawnID].CurProperty.SpawnProperty.AreaColor;

                Singleton<SpawnerManager>.Instance.AddSpawner(spawner);
            }
            foreach (var it in spawnerHash)
            {
                var temp = it.Value;
                // Replaces the per-draw ID with the row's point ID before registering.
                temp.CurProperty.SpawnerID = (int)item.Area + mRound * 6; 
                Singleton<SpawnerManager>.Instance.AddSpawner(temp);
            }
            // Air walls and the area trigger are attached to the same point and timed by the row's
            // Round.
            for (int i = 0; i < item.AirWallOpen.Count; i++)
            {
                Singleton<SpawnerManager>.Instance.GetSpawnerPointByID((int)item.Area + mRound * 6).AddObstructAirWall((int)item.Round, item.AirWallOpen[i], true);
            }
            for (int i = 0; i < item.AirWallClose.Count; i++)
            {
                Singleton<SpawnerManager>.Instance.GetSpawnerPointByID((int)item.Area + mRound * 6).AddObstructAirWall((int)item.Round, item.AirWallClose[i], false);
            }
            if (!string.IsNullOrEmpty(item.AreaTrigger))
            {
                Singleton<SpawnerManager>.Instance.GetSpawnerPointByID((int)item.Area + mRound * 6).AddAreaTrigger((int)item.Round, item.AreaTrigger);
            }
        }

        /// <summary>
        /// Works like AddSpawnerOfWuJin for one levels row, without the round offset. It also
        /// treats SpawnType 3 as an enemy with a BaoXiang drop, adds a target-point trigger when
        /// TargetArea is positive, and adds runaway points.
        /// </summary>
        private void AddSpawnerOfLevels(Dictionary<int, Spawner> hash, levels item)
        {
            uint spawnWeightAllCount = 0;
            uint monsterWeightAllCount = 0;
            Dictionary<string, Spawner> spawnerHash = new Dictionary<string, Spawner>();

            foreach (var it in item.SpawnWeightList) spawnWeightAllCount += it;
            foreach (var it in item.MonsterWeightList) monsterWeightAllCount += it;

            for (int i = 0; i < item.Count; i++)
            {
                Spawner spawner = null;

                int nowSpawnID = Convert.ToInt32(item.SpawnList[GetIndex(item.SpawnWeightList, spawnWeightAllCount)]);
                string nowMonsterID = item.MonsterList[GetIndex(item.MonsterWeightList, monsterWeightAllCount)];
                string KeyStr = string.Format("{0}_{1}", nowSpawnID, nowMonsterID);
                if (!spawnerHash.TryGetValue(KeyStr, out spawner))
                {
                    // Spawners here come from SpawnerManager.CreateSpawner instead of new
                    // Spawner() plus Init.
                    spawner = Singleton<SpawnerManager>.Instance.CreateSpawner();
                    spawner.CurProperty.SpawnerID = nowSpawnID;
                    spawner.CurProperty.SpawnType = ESpawnType.EST_Unit;
                    var spawnUnitProperty = spawner.CurProperty.SpawnProperty as SpawnUnitProperty;
                    switch (item.SpawnType)
                    {
                        // 友军
                        case 1:
                            {
                                spawnUnitProperty.UnitType = Unit.EUnitType.EUT_LocalPlayer;
                                spawnUnitProperty.UnitCamp = ECampType.EFT_Friend;
                                break;
                            }
                        // 敌人
                        case 2:
                        case 3:
                            {
                                spawnUnitProperty.UnitType = Unit.EUnitType.EUT_Monster;
                                spawnUnitProperty.UnitCamp = ECampType.EFT_Enemy;
                                break;
                            }
                    }
                    spawnUnitProperty.UnitID = nowMonsterID;
                    spawnUnitProperty.Level = (int)item.Level;
                    spawnUnitProperty.SpawnAtTimes = (int)item.Round;
                    spawnUnitProperty.LastTimesInterval = item.LastInterval * 0.001f;
                    spawnUnitProperty.SpawnNum = 1;
                    spawnUnitProperty.SpawnPersistentTime = 0f;
                    spawnUnitProperty.SpawnInterval = item.Interval * 0.001f;
                    spawnUnitProperty.UseDirWithPlayer = true;
                    spawnUnitProperty.Yaw = S_YawList[UnityEngine.Random.Range(0, S_YawList.Length)];
                    spawnUnitProperty.SpawnPosition = hash[nowSpawnID].CurProperty.SpawnProperty.SpawnPosition;
                    spawnUnitProperty.ShowArea = hash[nowSpawnID].CurProperty.SpawnProperty.ShowArea;
                    spawnUnitProperty.SpawnArea = hash[nowSpawnID].CurProperty.SpawnProperty.SpawnArea;
                    spawnUnitProperty.AreaColor = hash[nowSpawnID].CurProperty.SpawnProperty.AreaColor;

                    spawnerHash.Add(KeyStr, spawner);
                }
                else
                {
                    var spawnUnitProperty = spawner.CurProperty.SpawnProperty as SpawnUnitProperty;
                    ++spawnUnitProperty.SpawnNum;
                }
            }

            if (item.DropWeapon.Count > 0)
            {
                int nowSpawnID = Convert.ToInt32(item.SpawnList[GetIndex(item.SpawnWeightList, spawnWeightAllCount)]);
                Spawner spawner = Singleton<SpawnerManager>.Instance.CreateSpawner();
                spawner.CurProperty.SpawnerID = (int)item.Area;
                spawner.CurProperty.SpawnType = ESpawnType.EST_DropObject;
                var spawnDrop = spawner.CurProperty.SpawnProperty as SpawnerDropProperty;
                // 2 gives a weapon drop and 3 an EDOT_BaoXiang drop; other values keep the default
                // DropObjectType.
                switch (item.SpawnType)
                {
                    case 2: spawnDrop.DropObjectType = EDropObjectType.EDOT_Weapon; break;
                    case 3: spawnDrop.DropObjectType = EDropObjectType.EDOT_BaoXiang; break;
                }



                spawnDrop.DropObjectID.AddRange(item.DropWeapon);
                spawnDrop.SpawnAtTimes = (int)item.Round;
                spawnDrop.LastTimeInterval = item.LastInterval * 0.001f;
                spawnDrop.SpawnTime = 0f;
                spawnDrop.TargetType = Unit.EUnitType.EUT_LocalPlayer;
                spawnDrop.SpawnPosition = hash[nowSpawnID].CurProperty.SpawnProperty.SpawnPosition;
                spawnDrop.ShowArea = hash[nowSpawnID].CurProperty.SpawnProperty.ShowArea;
                spawnDrop.SpawnArea = hash[nowSpawnID].CurProperty.SpawnProperty.SpawnArea;
                spawnDrop.AreaColor = hash[nowSpawnID].CurProperty.SpawnProperty.AreaColor;

                Singleton<SpawnerManager>.Instance.AddSpawner(spawner);
            }

            // A positive TargetArea adds an ESTT_TUPO_TARGETPOINT trigger with that radius. It is
            // placed at the template of the first SpawnList entry, not a weighted one.
            if (item.TargetArea > 0)
            {
                Spawner spawner = Singleton<SpawnerManager>.Instance.CreateSpawner();
                int SpawnID = Convert.ToInt32(item.SpawnList[0]);
                spawner.CurProperty.SpawnerID = (int)item.Area;
                spawner.CurProperty.SpawnType = ESpawnType.EST_Trigger;
                var trigger = spawner.CurProperty.SpawnProperty as SpawnTriggerProperty;
                trigger.SpawnTriggerType = ESpawnTriggerType.ESTT_TUPO_TARGETPOINT;
                var triggerProp = trigger.Property as TuPoTargetPointProperty;
                triggerProp.TriggerRadius = item.TargetArea;
                trigger.SpawnPosition = hash[SpawnID].CurProperty.SpawnProperty.SpawnPosition;
                trigger.ShowArea = hash[SpawnID].CurProperty.SpawnProperty.ShowArea;
                trigger.SpawnArea = hash[SpawnID].CurProperty.SpawnProperty.SpawnArea;
                trigger.AreaColor = hash[SpawnID].CurProperty.SpawnProperty.AreaColor;

                Singleton<SpawnerManager>.Instance.AddSpawner(spawner);
            }

            foreach (var it in spawnerHash)
            {
                var temp = it.Value;
                temp.CurProperty.SpawnerID = (int)item.Area;
                Singleton<SpawnerManager>.Instance.AddSpawner(temp);
            }

            for (int i = 0; i < item.AirWallOpen.Count; i++)
            {
                Singleton<SpawnerManager>.Instance.GetSpawnerPointByID((int)item.Area).AddObstructAirWall((int)item.Round, item.AirWallOpen[i], true);
            }
            for (int i = 0; i < item.AirWallClose.Count; i++)
            {
                Singleton<SpawnerManager>.Instance.GetSpawnerPointByID((int)item.Area).AddObstructAirWall((int)item.Round, item.AirWallClose[i], false);
            }
            // Each entry names a point as "RunAwayPoint_" plus the entry: entry 3 becomes
            // "RunAwayPoint_3".
            for (int i = 0; i < item.RunAwayModeRandowPointList.Count; i++)
            {
                Singleton<SpawnerManager>.Instance.GetSpawnerPointByID((int)item.Area).AddRunAwayPoint((int)item.Round, "RunAwayPoint_" + item.RunAwayModeRandowPointList[i]);
            }
            if (!string.IsNullOrEmpty(item.AreaTrigger))
            {
                Singleton<SpawnerManager>.Instance.GetSpawnerPointByID((int)item.Area).AddAreaTrigger((int)item.Round, item.AreaTrigger);
            }
        }

        /// <summary>
        /// Weighted pick: draws an int in [0, max) and returns the first index whose running weight
        /// sum exceeds it. With weights [2, 5, 3] and max 10, a draw of 4 passes 2, stops at 7 and
        /// returns 1. If no index matches, as with zero weights, the result is 0.
        /// </summary>
        private int GetIndex(List<uint> list, uint max)
        {
            int result = 0;
            uint add = 0;
            // Random.Range on ints excludes the upper bound; max is cast to int first.
            uint nowWeight = (uint)UnityEngine.Random.Range(0, (int)max);
            for (int i = 0; i < list.Count; i++)
            {
                add += list[i];
                if (nowWeight < add)
                {
                    result = i;
                    break;
                }
            }
            return result;
        }
        ///// 无尽模式 End
        ////////
        /// <summary>
        /// 关卡脚本主循环
        /// </summary>
        /// <param name="fTick"></param>
        public void Update(float fTick)
        {
            // A Lose state seen at the start of a step is handled once, because mCanUpdate is
            // cleared and this branch cannot run again.
            if (mGameResult != null && mGameResult.CurGameResult.Equals(EGameResultType.EGRT_Lose) && mCanUpdate)
            {
                mCanUpdate = false;
                Singleton<InputManager>.Instance.EnableJoystick = false;

                GameLose();
            }
            else if (mGameResult != null && mGameResult.CurGameResult.Equals(EGameResultType.EGRT_Continue))
            {
                // While paused by SetCanUpdate(false), play time and spawners stop, but the result
                // object is still updated.
                if (mCanUpdate)
                {
                    mCurPlayingTime += fTick;
                    Singleton<SpawnerManager>.Instance.Update(fTick);
                }
                mGameResult.Update(fTick);
                // The switch sees the state the result object set in this step. The victory and
                // local-player-death handling therefore runs in that step only, because later
                // steps no longer enter this branch.
                switch (mGameResult.CurGameResult)
                {
                    case EGameResultType.EGRT_Victory:
                        {
                            LocalPlayer localPlayer = Singleton<UnitManager>.Instance.LocalPlayer;
                            // The player becomes invulnerable and input is locked before the
                            // dialogue closes.
                            localPlayer.ActionStatus.IsGod = true;
                            Singleton<InputManager>.Instance.EnableJoystick = false;
                            Window<WndDialogue>.Instance.ShowDialogue(false, delegate ()
                            {
                                Window<WndVictory>.Instance.PlayAnim();

                                if(Singleton<AudioManager>.Instance.BgmSource != null)
                                {
                                    // Music drops to 0.3 volume and returns to full after 9.273
                                    // seconds; GameWin runs 3 seconds after the completion sound
                                    // is started.
                                    Singleton<AudioManager>.Instance.BgmSource.volume = 0.3f;
                                    Singleton<TimerManager>.Instance.AddTimer(9.273f, false, 0, delegate (object[] param)
                                    {
                                        Singleton<AudioManager>.Instance.BgmSource.volume = 1f;
                                    });
                                }
                              
                                Singleton<AudioManager>.Instance.Play("Audio_Mission_Complete", 3);
                                Singleton<TimerManager>.Instance.AddTimer(3f, false, 0, GameWin);
                            });
                            // Runs once ShowDialogue returns, not inside its callback.
                            localPlayer.VictoryFeatures(true);
                        }
                        break;
                    case EGameResultType.EGRT_Lose:
                        {
                            LocalPlayer localPlayer = Singleton<UnitManager>.Instance.LocalPlayer;
                            localPlayer.ActionStatus.IsGod = true;
                            Singleton<InputManager>.Instance.EnableJoystick = false;
                            GameLose();
                        }
                        break;
                    case EGameResultType.EGRT_LocalPlayerDead:
                        {
                            // Only sends CMD_DEAD; the level keeps running.
                            LocalPlaterDead();
                        }
                        break;
                }

                // Timed types count down from limit + 1 - elapsed; when 10 seconds or less remain
                // the text turns red and the tweens start. Other types count elapsed time up in
                // white. With SurvivalTime 120 and 111 seconds elapsed, 9 seconds remain, so the
                // red text shows FormatTime(10).
                if (WndCombat.Exist)
                {
                    if (LevelType == ELevelType.ELT_Challenge)
                    {
                        VictoryOfChallengeProperty prop = mCurGameResultProperty as VictoryOfChallengeProperty;
                        if (prop.SurvivalTime - mCurPlayingTime <= 10)
                        {
                            UIHelper.SetUITime(WndCombat.Instance.LabelMinutes, WndCombat.Instance.LabelSeconds, Helper.FormatTime(prop.SurvivalTime + 1f - mCurPlayingTime), "[ff0000]", "[ff0000]");

                            // Tweens start only when not already running, so they are not
                            // restarted every step.
                            if (!WndCombat.Instance.TS_Minutes.enabled)
                                WndCombat.Instance.TS_Minutes.PlayForward();
                            if (!WndCombat.Instance.TS_Seconds.enabled)
                                WndCombat.Instance.TS_Seconds.PlayForward();
                        }
                        else
                            UIHelper.SetUITime(WndCombat.Instance.LabelMinutes, WndCombat.Instance.LabelSeconds, Helper.FormatTime(prop.SurvivalTime + 1f - mCurPlayingTime), "[ffffff]", "[ffffff]");
                    }
                    else if (LevelType == ELevelType.ELT_ZDBN || LevelType == ELevelType.ELT_KillMonsterGetSpecialCoin)
                    {
                        VictoryOfZhanDouBenNengProperty prop = mCurGameResultProperty as VictoryOfZhanDouBenNengProperty;
                        if (prop.SurvivalTime - mCurPlayingTime <= 10)
                        {
                            UIHelper.SetUITime(WndCombat.Instance.LabelMinutes, WndCombat.Instance.LabelSeconds, Helper.FormatTime(prop.SurvivalTime + 1f - mCurPlayingTime), "[ff0000]", "[ff0000]");

                            if (!WndCombat.Instance.TS_Minutes.enabled)
                                WndCombat.Instance.TS_Minutes.PlayForward();
                            if (!WndCombat.Instance.TS_Seconds.enabled)
                                WndCombat.Instance.TS_Seconds.PlayForward();
                        }
                        else
                            UIHelper.SetUITime(WndCombat.Instance.LabelMinutes, WndCombat.Instance.LabelSeconds, Helper.FormatTime(prop.SurvivalTime + 1f - mCurPlayingTime), "[ffffff]", "[ffffff]");
                    }
                    else if (LevelType == ELevelType.ELT_LSXD || LevelType == ELevelType.ELT_KillBossGetSpecialCoin)
                    {
                        VictoryOfLieShaXingDongProperty prop = mCurGameResultProperty as VictoryOfLieShaXingDongProperty;
                        if (prop.KillTargetTime - mCurPlayingTime <= 10)
                        {
                            UIHelper.SetUITime(WndCombat.Instance.LabelMinutes, WndCombat.Instance.LabelSeconds, Helper.FormatTime(prop.KillTargetTime + 1f - mCurPlayingTime), "[ff0000]", "[ff0000]");

                            if (!WndCombat.Instance.TS_Minutes.enabled)
                                WndCombat.Instance.TS_Minutes.PlayForward();
                            if (!WndCombat.Instance.TS_Seconds.enabled)
                                WndCombat.Instance.TS_Seconds.PlayForward();
                        }
                        else
                            UIHelper.SetUITime(WndCombat.Instance.LabelMinutes, WndCombat.Instance.LabelSeconds, Helper.FormatTime(prop.KillTargetTime + 1f - mCurPlayingTime), "[ffffff]", "[ffffff]");
                    }
                    else
                    {
                        UIHelper.SetUITime(WndCombat.Instance.LabelMinutes, WndCombat.Instance.LabelSeconds, Helper.FormatTime(mCurPlayingTime), "[ffffff]", "[ffffff]");
                    }
                }
            }
        }

        /// <summary>
        /// Needs a GameResult, which exists only after InitSpawner.
        /// </summary>
        public void SetCurGameResult(EGameResultType type)
        {
            mGameResult.CurGameResult = type;
        }
        /// <summary>
        /// Disposes the result object, clears the collections and counters, destroys the template
        /// trigger spawners and tears down SpawnerManager. LevelType, mCurPlayingTime and
        /// mMaxSpawnTimes are left as they are; InitSpawner resets the latter two.
        /// </summary>
        public void Destroy()
        {
            if (mSpawnerDatas != null)
                mSpawnerDatas.Clear();
            // 引擎特定对象释放
            if (mGameResult != null)
            {
                mGameResult.OnDispose();
                mGameResult = null;
            }

            mCurIntegral = 0;
          
            mRound = 0;

            mCurKills = 0;
            mCurKillsIndex = 0;
            
            mPrefabNumHash.Clear();
            mEffectList.Clear();
            mEffectNum.Clear();
            mSoundList.Clear();
            mSpawnMonsterList.Clear();
            mInfiniteList.Clear();
            // Turns updates back on so the next level starts unpaused.
            mCanUpdate = true;

            foreach (var it in mSpawnDynamicHash)
            {
                it.Value.Destroy();
            }
            mSpawnDynamicHash.Clear();

            Singleton<SpawnerManager>.Instance.Destroy();
        }

        /// <summary>
        /// Called with a kill's points. It adds the score and one kill, advances the WuJin tasks,
        /// refreshes the TuSha tip, and shows a prompt when the kill count reaches the next
        /// PlayerKills milestone.
        /// </summary>
        public void AddMonsterPoint(int point)
        {
            mCurIntegral += point;
            if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_WuJin)
            {
                Singleton<GameDataManager>.Instance.MonsterTask.CurrentDegree++;
                Singleton<GameDataManager>.Instance.IntegralTask.CurrentDegree += (uint)point;
            }
            ++mCurKills;

            if (mGameResult is VictoryOfTuSha)
            {
                VictoryOfTuSha result = mGameResult as VictoryOfTuSha;
                result.ShowTip();
            }

            // Only the next milestone is compared, so PlayerKills must be in rising order. With
            // [10, 50], prompts come at the 10th and 50th kills; because mCurKills grows by one,
            // each rising milestone is met exactly.
            if (mCurKillsIndex < GameDataManager.Instance.Player.PlayerKills.Count
                && mCurKills == GameDataManager.Instance.Player.PlayerKills[mCurKillsIndex])
            {
                WndCombat.Instance.SendPromptMassage(CPromptMsg.EPMType.EPM_MonsterKill, GameDataManager.Instance.Player.PlayerKills[mCurKillsIndex] + Localization.Get("1260001"));
                ++mCurKillsIndex;
            }
        }

        /// <summary>
        /// Keeps the largest times seen on ELT_Challenge levels for settlement. On Global.LevelID 5
        /// it also starts newbie course 701 when times reaches 3 while the course flag is below
        /// 701.
        /// </summary>
        public void UpdateSpawnTimes(int times)
        {
            if ((LevelType == ELevelType.ELT_Challenge) && (mMaxSpawnTimes < times))
                mMaxSpawnTimes = times;

            if (GameDataManager.Instance.NewbieCourseFlagData < 701)
            {
                if (Global.LevelID == 5)
                {
                    if (times == 3 && GameDataManager.Instance.NewbieCourseFlagData < 701)
                        NewbieCourseManager.Instance.ExecuteCourseByID(701);
                }
            }
        }            

        /// <summary>
        /// Settles a win: sends CMD_SETTLEACCOUNT with Win true plus time, score and max spawn
        /// count, closes the reload window, and updates the player and the teach step. It then
        /// unlocks rewards and records achievements by level type. Update schedules it on a timer
        /// after victory.
        /// </summary>
        public void GameWin(params object[] obj)
        {
            Singleton<AudioManager>.Instance.Play("Audio_Account", 1);
            Message msg = new Message("CMD_SETTLEACCOUNT");
            msg.AddArg("Win", true);
            msg.AddArg("Time", mCurPlayingTime);
            msg.AddArg("Integral", mCurIntegral);
            msg.AddArg("MaxSpawnTimes", mMaxSpawnTimes);
            Singleton<MsgManager>.Instance.SendMessage(msg);

            if (Window<WndWeaponReload>.Exist)
                Window<WndWeaponReload>.Instance.Close();

            Singleton<UnitManager>.Instance.LocalPlayer.OnGameVictory();   // 游戏胜利，更新玩家数据
            EndTeachStep();
            UnLockData();
            // 成就
            Singleton<GameDataManager>.Instance.UnLockGoogleAchievement("3", mLevelID);
            Singleton<GameDataManager>.Instance.UnLockGoogleAchievement("25", mCurKills);

            Singleton<GameDataManager>.Instance.UnLockLoaclAchievement(LocalAchievementType.LAT_KillMonster, mCurKills);
            // ELT_WuJin sends its score to the leaderboard, and ELT_ZDBN and ELT_LSXD unlock their
            // own local achievement. None and Teach add nothing. Every other type, including both
            // SpecialCoin types, advances the level's grow task, logs an analytics event and adds
            // a level-complete achievement.
            switch (mLevelType)
            {
                case ELevelType.ELT_WuJin:
                    {
                        Singleton<GameDataManager>.Instance.UnLockGoogleAchievement("6", mCurIntegral);

                        Singleton<GPSManager>.Instance.SendScoreToLeaderboard(mCurIntegral);
                    }
                    break;
                case ELevelType.ELT_ZDBN:
                    {
                        Singleton<GameDataManager>.Instance.UnLockLoaclAchievement(LocalAchievementType.LAT_FirstDiamondLevel, 1);
                    }
                    break;
                case ELevelType.ELT_LSXD:
                    {
                        Singleton<GameDataManager>.Instance.UnLockLoaclAchievement(LocalAchievementType.LAT_FirstEquipmentLevel, 1);
                    }
                    break;
                case ELevelType.ELT_None: break;
                case ELevelType.ELT_Teach: break;
                default:
                    {
                        //增长目标进度
                        Singleton<GameDataManager>.Instance.IncrementAssignLevelGrowUpTask(mLevelID);
                        // The event label is "Level_GameWin_0" plus the ID: level 12 gives
                        // "Level_GameWin_012".
                        GoogleAnalyticsV4.getInstance().LogEvent("GameWin", "Level_GameWin_0"+mLevelID.ToString(),
                    "WinLevelID", mLevelID);
                        Singleton<GameDataManager>.Instance.UnLockLoaclAchievement(LocalAchievementType.LAT_AccomplishLevel, 1);
                    }
                    break;
            }
        }

        /// <summary>
        /// Death only notifies listeners through CMD_DEAD.
        /// </summary>
        private void LocalPlaterDead(params object[] obj)
        {
            Message msg = new Message("CMD_DEAD");
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }

        /// <summary>
        /// Sends the same settle message as GameWin with Win false, without unlocks or
        /// achievements.
        /// </summary>
        private void GameLose(params object[] obj)
        {
            Singleton<AudioManager>.Instance.Play("Audio_Account", 1);
            Message msg = new Message("CMD_SETTLEACCOUNT");
            msg.AddArg("Win", false);
            msg.AddArg("Time", mCurPlayingTime);
            msg.AddArg("Integral", mCurIntegral);
            msg.AddArg("MaxSpawnTimes", mMaxSpawnTimes);
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }

        /// <summary>
        /// On the first clear of the next pending level (Global.LevelID equal to
        /// WaitPassLevelIDIndex + 1), the row's reward weapons and roles are unlocked and marked
        /// new. UnLockLevel runs on every win.
        /// </summary>
        private void UnLockData()
        {
            if (Global.LevelID == GameDataManager.Instance.WaitPassLevelIDIndex + 1)
            {
                Deploy.Outline item = DataContainer<string, Outline>.Instance.Items[Global.LevelID.ToString()];
                foreach (var it in item.OverLevelWeapons)
                {
                    GameDataManager.Instance.UnLockWeapon(it, 1);
                    GameDataManager.Instance.SetNewRoleOrWeaponMark(GameDataManager.NewMarkType.NewWeapon, it, true);
                }
                foreach (var it in item.OverLevelRoles)
                {
                    GameDataManager.Instance.UnLockRole(it, 1);
                    GameDataManager.Instance.SetNewRoleOrWeaponMark(GameDataManager.NewMarkType.NewRole, it, true);
                }
            }

            GameDataManager.Instance.UnLockLevel();
        }

        //完成教学关特定教学流程
        private void EndTeachStep()
        {
            // A teach step ends only on the first clear of the next pending level, and only for
            // the listed level IDs.
            if (Global.LevelID != GameDataManager.Instance.WaitPassLevelIDIndex + 1)
                return;

            switch (Global.LevelID)
            {
                case 1:
                case 2:
                case 4:
                case 5:
                case 6:
                case 9:
                case 10:
                case 15:
                    Singleton<TeachManeger>.Instance.SendStepEndMsg();
                    break;
            }
        }
        /// <summary>
        /// Pauses or resumes Update's timer and spawners; Destroy sets it back to true.
        /// </summary>
        public void SetCanUpdate(bool val)
        {
            mCanUpdate = val;
        }
        /// <summary>
        /// Keeps a running count of live monsters from signed changes, and logs the count when it
        /// goes negative. Above 15 the PropBomb button is highlighted, and at 15 or below the
        /// highlight is removed; each change is made only when the current state differs. Teach
        /// levels still count but never touch the button.
        /// </summary>
        public void AddLevelMonster(int add)
        {
            mMonsterNum += add;
            if (mMonsterNum < 0)
                Debug.Log(mMonsterNum);
            if (LevelType == ELevelType.ELT_Teach)
                return;

            if (mMonsterNum > 15 && WndCombat.Exist && !WndCombat.Instance.PropButtonHappenEffect("PropBomb"))
                WndCombat.Instance.ActivePropButtonEffect("PropBomb", true);
            if (mMonsterNum <= 15 && WndCombat.Exist && WndCombat.Instance.PropButtonHappenEffect("PropBomb"))
                WndCombat.Instance.ActivePropButtonEffect("PropBomb", false);

        }

        /// <summary>
        /// Gate for Update, cleared by the one-time lose handling or by SetCanUpdate.
        /// </summary>
        private bool mCanUpdate = true;
    }
}
