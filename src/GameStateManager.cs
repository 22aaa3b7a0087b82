/*
 * Holds one instance of each registered game state, all created in the constructor, and switches
 * between them: the old state exits, the new one becomes current, runs Init only the first time it
 * is entered, then Enter. The tick methods forward to the current state and do nothing before the
 * first ChangeState.
 */
using System.Collections.Generic;

namespace BeldeVia
{
    public class GameStateManager : Singleton<GameStateManager>
    {
        private Dictionary<EGameStateType, GameState> mStates = new Dictionary<EGameStateType, GameState>();
        private HashSet<EGameStateType> mInited = new HashSet<EGameStateType>();
        private GameState mCurState;
        private EGameStateType mCurStateType;

        public GameStateManager()
        {
            mStates[EGameStateType.EGST_Login] = new LoginState();
            mStates[EGameStateType.EGST_MainCity] = new MainCityState();
            mStates[EGameStateType.EGST_Play] = new PlayState();
            mStates[EGameStateType.EGST_Teach] = new TeachState();
            mStates[EGameStateType.EGST_Skip] = new SkipState();
            mStates[EGameStateType.EGST_TryPlay] = new TryPlayState();
            mStates[EGameStateType.EGST_PvpState] = new PvpState();
            mStates[EGameStateType.EGST_PvpResState] = new PvpResState();
            mStates[EGameStateType.EGST_PvpResMainState] = new PvpResMainState();
        }

        public GameState CurState
        {
            get { return mCurState; }
        }

        public EGameStateType CurStateType
        {
            get { return mCurStateType; }
        }

        public void ChangeState(EGameStateType type)
        {
            // An unregistered type throws KeyNotFoundException here, before the current state is
            // exited.
            GameState next = mStates[type];
            if (mCurState != null)
            {
                mCurState.Exit();
            }
            // Current state and type are set before Init and Enter, so code inside them already
            // sees the new CurStateType.
            mCurState = next;
            mCurStateType = type;
            // Re-entering the current state calls its Exit and Enter again but not Init.
            if (mInited.Add(type))
            {
                next.Init();
            }
            next.Enter();
        }

        public void Update(float fTick)
        {
            if (mCurState != null)
            {
                mCurState.Update(fTick);
            }
        }

        public void FixedUpdate(float fTick)
        {
            if (mCurState != null)
            {
                mCurState.FixedUpdate(fTick);
            }
        }

        public void LateUpdate(float fTick)
        {
            if (mCurState != null)
            {
                mCurState.LateUpdate(fTick);
            }
        }
    }
}
