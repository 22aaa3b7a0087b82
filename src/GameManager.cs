/*
 * MonoBehaviour that runs the game loop: Awake makes it the static instance, keeps it across scene
 * loads, builds the UI root and camera viewer, initialises the managers and then enters the login
 * state. Each frame Update pumps the network and messages first, then timers, the game state and
 * the remaining managers; LevelManager ticks only in the play, teach and try-play states.
 */
using UnityEngine;

namespace BeldeVia
{
    public class GameManager : MonoBehaviour
    {
        private static GameManager mInstance;

        public static GameManager Instance
        {
            get { return mInstance; }
        }

        private void Awake()
        {
            // Each Awake overwrites mInstance, so Instance returns the GameManager that awoke
            // last.
            mInstance = this;
            DontDestroyOnLoad(gameObject);

            GameObject uiRoot = Singleton<UIManager>.Instance.UIRoot; // creates the UI root and its camera
            // Setting the tag needs a CameraViewer tag defined in the project's tag settings, or
            // Unity throws.
            GameObject viewer = Instantiate(Singleton<ResourceManager>.Instance.LoadGameObject("CameraViewer")) as GameObject;
            viewer.name = "CameraViewer";
            viewer.tag = "CameraViewer";

            Singleton<GameDataManager>.Instance.Init();
            Singleton<AccountDataManager>.Instance.Init();
            Singleton<TeachManeger>.Instance.Init();
            Singleton<DropItemManager>.Instance.Init();
            Singleton<ModelViewer>.Instance.Init();
            Singleton<MultiRoleManager>.Instance.Init();
            Singleton<SpawnerDropManager>.Instance.Init();
            Singleton<PvpManager>.Instance.Init();
            Singleton<PvpResManager>.Instance.Init();
            Singleton<LevelManager>.Instance.Init();

            // The login state is entered only once every manager above has run Init.
            Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_Login);
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            CPackageTransceiver.GameServer.Update();
            Singleton<MsgManager>.Instance.Update();
            Singleton<TimerManager>.Instance.Update(dt);
            GameTimeManager.Instance.Update(dt);
            Singleton<GameStateManager>.Instance.Update(dt);

            Singleton<GameDataManager>.Instance.Update(dt);
            PlayerPowerManager.Instance.Update(dt);
            EGameStateType state = Singleton<GameStateManager>.Instance.CurStateType;
            if (state == EGameStateType.EGST_Play || state == EGameStateType.EGST_Teach || state == EGameStateType.EGST_TryPlay)
            {
                Singleton<LevelManager>.Instance.Update(dt);
            }
            Singleton<PvpManager>.Instance.Update(dt);
            Singleton<PvpResManager>.Instance.Update(dt);
            Singleton<SpawnerDropManager>.Instance.Update(dt);
            Singleton<AudioManager>.Instance.Update(dt);
            Singleton<CameraManager>.Instance.Update(dt);
        }

        private void FixedUpdate()
        {
            Singleton<GameStateManager>.Instance.FixedUpdate(Time.fixedDeltaTime);
        }

        private void LateUpdate()
        {
            Singleton<GameStateManager>.Instance.LateUpdate(Time.deltaTime);
        }

        // per-scene cleanup, called right before a state change that loads another scene
        public void Reset()
        {
            // Puts time back to normal speed so a slowed or paused scene does not carry into the
            // next.
            Time.timeScale = 1f;
            Singleton<TimerManager>.Instance.Clear();
            Singleton<LevelManager>.Instance.Destroy();
            Singleton<PvpManager>.Instance.Destroy();
            Singleton<PvpResManager>.Instance.Destroy();
            Singleton<PvpResManager>.Instance.GetGold = 0;
            Singleton<MultiRoleManager>.Instance.Destroy();
            Singleton<SpawnerDropManager>.Instance.Destroy();
            Singleton<DropThingManager>.Instance.Destroy();
            Singleton<UnitManager>.Instance.Destroy();
        }

        public void GameOver()
        {
            Application.Quit();
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                // Flushes PlayerPrefs on pause, since a paused mobile app can be closed without
                // OnApplicationQuit.
                PlayerPrefs.Save();
            }
        }

        private void OnApplicationQuit()
        {
            // Not part of Reset, so GameDataManager outlives scene changes until quit.
            Singleton<GameDataManager>.Instance.Destroy();
        }
    }
}
