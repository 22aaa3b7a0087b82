/*
 * Acts as a transition state. It opens the loading window and loads the main city scene. Once
 * loading finishes, it switches to either the play state or the main city state, chosen by the
 * static EnterPlayStata flag. Update drives the async loader, and Exit closes the loading window.
 */
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 战斗过度游戏状态
    /// </summary>
    public sealed class SkipState : GameState
    {
        /// <summary>
        /// 是否进进入战斗阶段,否则进入主城
        /// </summary>
        public static bool EnterPlayStata = false;
        /// <summary>
        /// 状态类型
        /// </summary>
        public EGameStateType StateType
        {
            get
            {
                return EGameStateType.EGST_Skip;
            }
        }

        public void Init()
        {

        }

        public void Destroy()
        {
            
        }

        public void Enter()
        {
            Window<WndLoading>.Instance.Open(true);
            Singleton<HelperAsynLoading>.Instance.LoadSceneAsyn("MainCity", OnSceneLoadFinished, 0.01f);
        }

        public void Exit()
        {
            Window<WndLoading>.Instance.Close();
        }

        public void Update(float fTick)
        {
            Singleton<HelperAsynLoading>.Instance.Update(fTick);
        }

        public void FixedUpdate(float fTick)
        {

        }

        public void LateUpdate(float fTick)
        {

        }

        public void OnMessage(Message msg)
        {

        }

        private void OnSceneLoadFinished() 
        { 
            // The flag is read when loading finishes, not when the state is entered. It is never
            // reset here, so whatever value was set last decides every later pass through this
            // state.
            if (EnterPlayStata)
            {

                Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_Play);
                DataStatisticOperator.StartMission(Data.Global.LevelID.ToString());
            }
            else
            {
                Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_MainCity);
            }
        }
    }
}
