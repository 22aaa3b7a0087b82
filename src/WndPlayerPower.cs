/*
 * Shows the player's current and maximum power, countdowns to the next point and to a full refill,
 * and a button that buys a full refill with diamonds. OnOpen looks up its labels, registers for
 * the two refresh messages and subscribes to PlayerPowerManager.DoUpdate so the countdowns are
 * redrawn on each manager update; OnClose undoes both. A refill goes through
 * GameDataManager.CostDiamond, whose callback reports the gained amount and then fills power.
 */
using UnityEngine;
using BeldeVia;

namespace BeldeVia
{
    public class WndPlayerPower : Window<WndPlayerPower>
    {
        private UILabel mLabelPlayerPower;
        private UILabel mLabelSupplementCost;

        private UIButton mButtonSupplement = null;

        private UILabel mLabelPlayerPowerAddOne;
        private UILabel mLabelPlayerPowerAddAll;

        public override string PrefabName { get { return "WndPlayerPower"; } }

        protected override bool OnOpen()
        {
            this.mLabelSupplementCost = this.Label("Label_SupplementCost");
            if (mLabelSupplementCost != null)
            {
                // The cost label is set once here and is not updated by later messages.
                mLabelSupplementCost.text = Singleton<GameDataManager>.Instance.PlayerPowerCost.ToString();
            }
            this.mLabelPlayerPower = this.Label("Label_PlayerPower");
            this.mButtonSupplement = this.UButton("Button_Supplement");

            Singleton<MsgManager>.Instance.Register("RefreshPlayerPower", this.OnMessage);
            Singleton<MsgManager>.Instance.Register("RefreshPlayerPowerMax", this.OnMessage);

            this.RefreshPlayerPower();

            this.mLabelPlayerPowerAddOne = this.Label("Label_PlayerPowerAddOne");
            this.mLabelPlayerPowerAddAll = this.Label("Label_PlayerPowerAddAll");

            // Removing before adding keeps a single subscription if the window is opened again
            // without being closed.
            PlayerPowerManager.Instance.DoUpdate -= DoUpdate;
            PlayerPowerManager.Instance.DoUpdate += DoUpdate;

            return base.OnOpen();
        }

        protected override bool OnClose()
        {
            Singleton<MsgManager>.Instance.Unregister("RefreshPlayerPower", this.OnMessage);
            Singleton<MsgManager>.Instance.Unregister("RefreshPlayerPowerMax", this.OnMessage);

            // Without this the manager would keep calling into the closed window on every update.
            PlayerPowerManager.Instance.DoUpdate -= DoUpdate;
            return base.OnClose();
        }

        protected override void OnClicked(GameObject go)
        {
            // The click sound plays for every clicked object, including ones with no case below.
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", AudioManager.AudioType.Audio_Sound_UI);

            string name = go.name;
            switch (name)
            {
                case "Button_Return":

                    this.Close();

                    break;

                case "Button_Supplement":
                    ///补充体力限制
                    if (PlayerPowerManager.Instance.PlayerPower < PlayerPowerManager.Instance.PlayerPowerMax)
                    {
                        //扣钻消费
                        if (Singleton<GameDataManager>.Instance.PlayerDiamond - Singleton<GameDataManager>.Instance.PlayerPowerCost >= 0)
                        {
                            // A refill goes ahead only while power is below the maximum and the
                            // diamond balance covers PlayerPowerCost; otherwise the click does
                            // nothing beyond the sound. Power itself changes only in the
                            // PurchaseSuccess callback.
                            Singleton<GameDataManager>.Instance.CostDiamond(Singleton<GameDataManager>.Instance.PlayerPowerCost, this.PurchaseSuccess);
                        }
                        else
                        {
                        }
                    }
                    else
                    {
                    }
                    break;
                default:
                    break;
            }
        }

        void PurchaseSuccess()
        {
            // The gained amount must be computed before power is set to the maximum, or it would
            // always be 0; with power 40 of 100 it reports 60.
            Window<WndGetGoods>.Instance.Push("3", PlayerPowerManager.Instance.PlayerPowerMax - PlayerPowerManager.Instance.PlayerPower);
            PlayerPowerManager.Instance.PlayerPower = PlayerPowerManager.Instance.PlayerPowerMax;
        }

        //消息函数
        public void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                // Both messages lead to the same redraw because the label shows current and
                // maximum together.
                case "RefreshPlayerPowerMax":
                case "RefreshPlayerPower":
                    this.RefreshPlayerPower();
                    break;
                default:
                    break;
            }
        }

        public void RefreshPlayerPower()
        {
            if (this.mLabelPlayerPower != null)
            {
                this.mLabelPlayerPower.text = PlayerPowerManager.Instance.PlayerPower.ToString()
                    + "/"
                    + PlayerPowerManager.Instance.PlayerPowerMax.ToString();
            }

            if (mButtonSupplement != null)
            {
                // With the default line of 9, power 10 hides the button even though OnClicked
                // would still allow a refill.
                if (PlayerPowerManager.Instance.PlayerPower <= PlayerPowerManager.Instance.PlayerPowerLine)
                {
                    mButtonSupplement.gameObject.SetActive(true);
                }
                else
                {
                    mButtonSupplement.gameObject.SetActive(false);
                }
            }
        }
        public void DoUpdate()
        {
            if (PlayerPowerManager.Instance.PlayerPower < PlayerPowerManager.Instance.PlayerPowerMax)
            {
                // Seconds until the next point: PlayerPowerRecovery minus elapsed game time
                // divided by 1000. With recovery 300 and 125000 elapsed this gives 300 - 125 =
                // 175.
                int recovery = (int)(Singleton<GameDataManager>.Instance.PlayerPowerRecovery)
                            - (int)((GameTimeManager.Instance.GameTime - Singleton<GameDataManager>.Instance.PlayerPowerLastTime)) / 1000;

                if (mLabelPlayerPowerAddOne != null)
                {
                    mLabelPlayerPowerAddOne.text = GameTimeManager.Instance.SecondToTiemType(recovery);
                }
                if (mLabelPlayerPowerAddAll != null)
                {
                    // Adds one full interval per missing point to the current countdown: with 175
                    // left, recovery 300 and power 98 of 100, this shows 175 + 300 * 2 = 775.
                    mLabelPlayerPowerAddAll.text = GameTimeManager.Instance.SecondToTiemType(recovery + (int)(Singleton<GameDataManager>.Instance.PlayerPowerRecovery) * (PlayerPowerManager.Instance.PlayerPowerMax - PlayerPowerManager.Instance.PlayerPower));

                }
            }
            else
            {
                // At or above the maximum both countdowns show zero.
                if (mLabelPlayerPowerAddOne != null)
                {
                    mLabelPlayerPowerAddOne.text = GameTimeManager.Instance.SecondToTiemType(0);
                }
                if (mLabelPlayerPowerAddAll != null)
                {
                    mLabelPlayerPowerAddAll.text = GameTimeManager.Instance.SecondToTiemType(0);
                }
            }
        }
    }
}
