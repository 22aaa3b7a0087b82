namespace BeldeVia
{
    // decides how a level ends; the Victory* classes add their own rule on top of this one
    public class GameResult
    {
        private ELevelType mLevelType;
        private float mDelayTime;
        private bool mIsPlaying;

        public GameResult(ELevelType leveltype, GameResultProperty property)
        {
            mLevelType = leveltype;
            mDelayTime = property != null ? property.DelayTime : 0f;
            CurGameResult = EGameResultType.EGRT_Continue;
        }

        public EGameResultType CurGameResult { get; set; }
        public bool IsPlaying { get { return mIsPlaying; } }

        // false while the start delay runs, before the role is out, and when it is dead (the equipment copy's team handles its own deaths)
        public virtual bool Update(float fTick)
        {
            if (!mIsPlaying)
            {
                mDelayTime -= fTick;
                if (mDelayTime > 0f)
                    return false;
                mIsPlaying = true;
            }
            LocalPlayer player = Singleton<UnitManager>.Instance.LocalPlayer;
            if (player == null)
                return false;
            if (player.IsDead && mLevelType != ELevelType.ELT_LSXD)
            {
                CurGameResult = EGameResultType.EGRT_LocalPlayerDead;
                return false;
            }
            return true;
        }

        public virtual void OnDispose()
        {
            HideNextFightPointUI();
            mIsPlaying = false;
        }

        public virtual void ShowNextFightPointUI()
        {
        }

        public virtual void HideNextFightPointUI()
        {
        }

        public virtual void ShowLevelTarget()
        {
        }

        public virtual void ShowFightPointInfo()
        {
        }

        public virtual void HideFightPointInfo()
        {
        }

        // the level is over: the way-marker goes
        public void GameVictory()
        {
            HideNextFightPointUI();
        }

        // wins when a spawner's target is out and dead
        public void TargetIsDead(Unit.EUnitType type, string id)
        {
            if (Singleton<SpawnerManager>.Instance.SpawnUnitDead(type, id))
                CurGameResult = EGameResultType.EGRT_Victory;
        }
    }
}
