/*
 * Tracks a regenerating player resource whose current value and last-recovery time are stored in
 * GameDataManager. InitPlayerPower must run first: it sets the flag that lets Update grant points,
 * and it settles any recovery owed since the stored time. Each Update turns elapsed game time into
 * whole points capped at the maximum, restarts the timer and then invokes the DoUpdate callback
 * that windows subscribe to.
 */
using System;
using BeldeVia;

namespace BeldeVia
{
    public sealed class PlayerPowerManager
    {
        private PlayerPowerManager() { }

        private static PlayerPowerManager _instance = null;

        /// <summary>
        /// Created lazily on first access, and the private constructor leaves this as the only way
        /// to get an instance.
        /// </summary>
        public static PlayerPowerManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlayerPowerManager();
                }

                return _instance;
            }
        }

        ~PlayerPowerManager()
        {
        }

        public int PlayerPower
        {
            get
            {
                return Singleton<GameDataManager>.Instance.PlayerPower;
            }
            // Negative values are clamped to 0, but values above PlayerPowerMax are stored as
            // given. When power drops from full to below full, for example from 100 to 95 with a
            // maximum of 100, the time is stamped so recovery starts counting from that moment.
            set
            {
                if (value < 0)
                {
                    value = 0;
                }

                if (value < PlayerPowerMax && this.PlayerPower >= PlayerPowerMax)
                {
                    Singleton<GameDataManager>.Instance.PlayerPowerLastTime = this.GetNowTimeS();
                }

                Singleton<GameDataManager>.Instance.PlayerPower = value;
            }
        }

        private int mPlayerPowerMax = 100;
        public int PlayerPowerMax
        {
            get
            {
                return this.mPlayerPowerMax;
            }
            // Every assignment, even of an unchanged value, sends RefreshPlayerPowerMax, which
            // WndPlayerPower listens for.
            set
            {
                this.mPlayerPowerMax = value;

                Message message = new Message("RefreshPlayerPowerMax");
                Singleton<MsgManager>.Instance.SendMessage(message);
            }
        }

        private int mPlayerPowerVipAdd = 100;
        public int PlayerPowerVipAdd
        {
            get
            {
                return this.mPlayerPowerVipAdd;
            }
            set
            {
                this.mPlayerPowerVipAdd = value;
                // The maximum is rebuilt from the base maximum plus this bonus, so setting the
                // bonus also sends the maximum's refresh message.
                this.PlayerPowerMax = (int)Singleton<GameDataManager>.Instance.PlayerPowerInitMax + this.mPlayerPowerVipAdd;
            }
        }

        int updateTimes = 0;

        private bool IsInitPlayerPower;

        public void Update(float fTick)
        {

            // Nothing regenerates until InitPlayerPower sets this flag, but DoUpdate below is
            // still invoked on every call.
            if (IsInitPlayerPower)
            {
                updateTimes++;
                if (updateTimes > 0)
                {
                    updateTimes = 0;
                    if (PlayerPower < PlayerPowerMax)
                    {
                        if (GetNowTimeS() - Singleton<GameDataManager>.Instance.PlayerPowerLastTime > (int)(Singleton<GameDataManager>.Instance.PlayerPowerRecovery * 1000))
                        {
                            // Whole intervals elapsed: with PlayerPowerRecovery 300 and 650000
                            // since the last stamp, the divisor is 300000 and recovery is 2; the
                            // 50000 remainder is dropped when the stamp is reset to now.
                            int recovery = (int)((GetNowTimeS() - Singleton<GameDataManager>.Instance.PlayerPowerLastTime) / ((int)(Singleton<GameDataManager>.Instance.PlayerPowerRecovery * 1000)));

                            if (recovery > 0)
                            {
                                if (PlayerPower + recovery >= PlayerPowerMax)
                                {
                                    PlayerPower = PlayerPowerMax;
                                }
                                else
                                {
                                    PlayerPower += recovery;
                                }

                                this.ResetPlayerPowerLastTimeToNow();
                            }
                        }
                    }
                }

            }
            DoUpdate();
        }

        public void InitPlayerPower()
        {
            //如果这个属性放在update里面，这个话的是初始化装备的，因为此时可能装备的属性还没有初始化完毕

            IsInitPlayerPower = true;

            // Already full only restarts the timer; a negative stored time fills power to the
            // maximum; otherwise the recovery owed is granted, capped at the maximum.
            if (PlayerPower >= PlayerPowerMax)
            {
                ResetPlayerPowerLastTimeToNow();
            }
            else if (Singleton<GameDataManager>.Instance.PlayerPowerLastTime < 0)
            {

                PlayerPower = PlayerPowerMax;
                //全部回满了
                ResetPlayerPowerLastTimeToNow();

            }
            else
            {
                // A stored time later than the current game time grants nothing and only resets
                // the stamp.
                if (Singleton<GameDataManager>.Instance.PlayerPowerLastTime <= GetNowTimeS())
                {
                    int recovery = (int)((GetNowTimeS() - Singleton<GameDataManager>.Instance.PlayerPowerLastTime) / ((int)(Singleton<GameDataManager>.Instance.PlayerPowerRecovery * 1000)));
                    if (PlayerPower + recovery >= PlayerPowerMax)
                    {
                        PlayerPower = PlayerPowerMax;
                    }
                    else
                    {
                        PlayerPower += recovery;
                    }
                }
                ResetPlayerPowerLastTimeToNow();
            }
        }

        public void ResetPlayerPowerLastTimeToNow()
        {
            Singleton<GameDataManager>.Instance.PlayerPowerLastTime = this.GetNowTimeS();
        }

        public long GetNowTimeS()
        {
            return GameTimeManager.Instance.GameTime;
        }

        public int GivePowerInfo()
        {
            // The hour comes from the device's local clock while the elapsed check uses game time.
            // Returns 1 in the listed hours when more than 14000000 has passed since
            // GivePowerLastTime, 2 in those hours otherwise, and 0 at any other hour.
            int hour = System.DateTime.Now.Hour;
            if (hour == 12
                || hour == 13
                || hour == 18
                || hour == 19)
            {
                if (GameTimeManager.Instance.GameTime - Singleton<GameDataManager>.Instance.GivePowerLastTime > 14000000L)
                {
                    return 1;
                }
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// Starts as an empty lambda so Update can invoke it without a null check.
        /// </summary>
        public System.Action DoUpdate = new System.Action(()=> { });

        /// <summary>
        /// WndPlayerPower shows its supplement button only while power is at or below this value.
        /// </summary>
        public int PlayerPowerLine = 9;
    }
}
