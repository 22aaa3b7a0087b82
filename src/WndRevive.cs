/*
 * Handles the player's death screen and revival. SetPlayer stores the dead unit, its resource id
 * and its position, and plays a death voice; OnShow picks which cost to display. Reviving is tried
 * in order: a free first revive, one relive currency, diamonds, and otherwise a prompt to buy
 * diamonds. Each success path ends in PayReviveSuccess, which revives everyone in LSXD levels or
 * otherwise sends CMD_REVIVE with the stored unit. Going back settles or ends the level in a way
 * chosen by the level type.
 */
using UnityEngine;

namespace BeldeVia
{
    public class WndRevive : Window<WndRevive>
    {
        /// <summary>
        /// Set by SetPlayer and passed in the CMD_REVIVE message; cleared once that message is
        /// built.
        /// </summary>
        Unit mPlayer;
        string mResID;
        Vector3 mPosition;

        UILabel mLabel_TimeS;
        UILabel mLabel_TimeM;
        UILabel mLabel_Score;
        UILabel mLabel_Gold;
        UILabel mLabelcost;

        UILabel mLabel_ReliveCost;
        UILabel mLabel_HaveNum;

        UIWidget mWidget_CostDiamond;
        UIWidget mWidget_CostReliveCurrency;
        UILabel mlabeltip;
        UIWidget mWidgetReliveguide;
        /// <summary>
        /// Diamond price, set in SetReliveCostInfo only when the revive is neither free nor covered
        /// by relive currency. PayRevive's diamond branch reads this stored value.
        /// </summary>
        uint mReliveCost;

        public WndRevive() { }

        public override string PrefabName
        {
            get
            {
                return "WndRevive";
            }
        }

        public void SetPlayer(Unit player, string resID, Vector3 pos)
        {
            mPlayer = player;
            mResID = resID;
            mPosition = pos;

            // A unit of any other sex plays no sound.
            if (mPlayer.GetUnitSex() == EPlayerSex.EPS_Man)
            {
                Singleton<AudioManager>.Instance.Play("Audio_Man_Dead", 1);
            }
            else if (mPlayer.GetUnitSex() == EPlayerSex.EPS_Woman)
            {
                Singleton<AudioManager>.Instance.Play("Audio_Woman_Dead", 1);
            }
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Back":
                    {
                        // Endless levels settle the run as a win with the current time, score and
                        // maximum spawn count.
                        if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_WuJin)
                        {
                            Message settleAccounts = new Message("CMD_SETTLEACCOUNT");
                            settleAccounts.AddArg("Win", true);
                            settleAccounts.AddArg("Time", Singleton<LevelManager>.Instance.CurPlayingTime);
                            settleAccounts.AddArg("Integral", Singleton<LevelManager>.Instance.CurIntegral);
                            settleAccounts.AddArg("MaxSpawnTimes", Singleton<LevelManager>.Instance.MaxSpawnTimes);
                            Singleton<MsgManager>.Instance.SendMessage(settleAccounts);
                        }
                        else if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_Teach)
                        {
                            // Teaching levels give up and return to the main city, the same steps
                            // as BackMainCity.
                            BeldeVia.Data.Global.GiveUp = true;
                            Message RetunToBigWorld = new Message("CMD_ENTERMAINCITY");
                            Singleton<MsgManager>.Instance.SendMessage(RetunToBigWorld);
                            DataStatisticOperator.EndMission(BeldeVia.Data.Global.LevelID.ToString(), true, "dead");
                        }
                        else if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_LSXD)
                        {
                            // LSXD levels only mark the current game result as a loss.
                            Singleton<LevelManager>.Instance.CurGameResult.CurGameResult = EGameResultType.EGRT_Lose;
                        }
                        else if (DataContainer<string, Deploy.Outline>.Instance.Items[BeldeVia.Data.Global.LevelID.ToString()].loseweapons != 0)
                        {
                            // Other levels open the weapon recommendation window when the level's
                            // Outline entry, keyed by LevelID as a string, has a nonzero
                            // loseweapons value. Otherwise they open the fail settlement window.
                            Window<WndRecommendWeapon>.Instance.Open(true);
                        }
                        else
                        {
                            Window<WndSettlement_Fail>.Instance.Open(true);
                        }
                        // The revive window hides in every branch of Button_Back.
                        Hide();
                        break;
                    }
                case "Button_Relive":
                    {
                        PayRevive();
                        break;
                    }
                default:
                    break;
            }
        }

        void BackMainCity()
        {
            BeldeVia.Data.Global.GiveUp = true;
            Message RetunToBigWorld = new Message("CMD_ENTERMAINCITY");
            Singleton<MsgManager>.Instance.SendMessage(RetunToBigWorld);
            DataStatisticOperator.EndMission(BeldeVia.Data.Global.LevelID.ToString(), true, "dead");
        }

        protected override bool OnClose()
        {
            mPlayer = null;
            mResID = null;
            mLabel_TimeS = null;
            mLabel_TimeM = null;
            mLabel_Score = null;
            mLabel_Gold = null;
            mLabel_ReliveCost = null;
            mLabel_HaveNum = null;
            mWidget_CostDiamond = null;
            mWidget_CostReliveCurrency = null;
            return true;
        }

        protected override bool OnOpen()
        {
            mLabel_TimeS = Label("Label_TimeS");
            mLabel_TimeM = Label("Label_TimeM");
            mLabel_Score = Label("Label_Score");
            mLabel_Gold = Label("Label_Gold");
            mlabeltip = Label("Label_tip");
            mLabel_ReliveCost = Label("Label_CostNum");
            mLabelcost = Label("Label_cost");
            mWidgetReliveguide = UWidget("Widget_Dialogue");
            mLabel_HaveNum = Label("Label_HaveNum");
            mWidget_CostDiamond = UWidget("Widget_CostDiamond");
            mWidget_CostReliveCurrency = UWidget("Widget_CostReliveCurrency");
            return true;
        }

        protected override bool OnShow()
        {
            // The displayed cost is chosen again on each show.
            SetReliveCostInfo();
            return true;
        }

        void PayRevive()
        {
            // Read before FirstRevive is checked, but used only when the revive is not the free
            // first one.
            int reliveCurrencys = GameDataManager.Instance.GetReliveCurrencys();

            // The order matters: free first revive, then relive currency, then diamonds, then the
            // purchase prompt.
            if (GameDataManager.Instance.FirstRevive())
            {
                PayReviveSuccess();
            }
            else if (reliveCurrencys > 0)
            {
                // Spends one relive currency by adding minus one.
                GameDataManager.Instance.AddReliveCurrency(-1);
                PayReviveSuccess();
            }
            else if (mReliveCost <= GameDataManager.Instance.PlayerDiamond)
            {
                // CostDiamond gets PayReviveSuccess and PayRevive itself as its two callbacks.
                GameDataManager.Instance.CostDiamond(mReliveCost, PayReviveSuccess, new System.Action(PayRevive), null, null);
            }
            else
            {
                // If the prompt box already exists it is shown again rather than opened. Both
                // paths set the same panel: the confirm handler registers PurchaseSuccess with the
                // billing manager before starting the zs_1 purchase, and the other two handlers
                // only hide the box.
                if (Window<WndPromptBox>.Exist == false)
                {
                    Window<WndPromptBox>.Instance.Open(true);
                    Window<WndPromptBox>.Instance.SettingPanel(string.Empty,
                        Localization.Get("1000027"),
                        () =>
                        {
                            CmBillingManager.billingSucceed = this.PurchaseSuccess;
                            CmBillingManager.Billing("zs_1", false);
                            Window<WndPromptBox>.Instance.Hide();
                        },
                        () => { Window<WndPromptBox>.Instance.Hide(); },
                        () => { Window<WndPromptBox>.Instance.Hide(); },
                        Localization.Get("1040011"),
                        Localization.Get("1250025"));
                }
                else
                {
                    Window<WndPromptBox>.Instance.Show();
                    Window<WndPromptBox>.Instance.SettingPanel(string.Empty,
                        Localization.Get("1000027"),
                        () =>
                        {
                            CmBillingManager.billingSucceed = this.PurchaseSuccess;
                            CmBillingManager.Billing("zs_1", false);
                            Window<WndPromptBox>.Instance.Hide();
                        },
                        () => { Window<WndPromptBox>.Instance.Hide(); },
                        () => { Window<WndPromptBox>.Instance.Hide(); },
                        Localization.Get("1040011"),
                        Localization.Get("1250025"));
                }
            }
        }

        /// <summary>
        /// Runs when the billing manager reports success, because PayRevive's prompt registers it
        /// as billingSucceed. It adjusts diamonds and then revives.
        /// </summary>
        private void PurchaseSuccess()
        {
            GameDataManager.Instance.AddDiamond(20);
            GameDataManager.Instance.AddDiamond(0u - mReliveCost);
            PayReviveSuccess();
        }

        public void PayReviveSuccess()
        {
            // ReliveSuccess is called before either revive path.
            GameDataManager.Instance.ReliveSuccess();
            if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_LSXD)
            {
                // LSXD levels revive all roles through MultiRoleManager instead of sending
                // CMD_REVIVE.
                MultiRoleManager.Instance.ReliveAll();
            }
            else
            {
                Message revive = new Message("CMD_REVIVE");
                revive.AddArg("Unit", mPlayer);
                // The message keeps the unit; the window drops its own reference right after
                // adding it.
                mPlayer = null;
                revive.AddArg("ResID", mResID);
                revive.AddArg("Position", mPosition);
                Singleton<MsgManager>.Instance.SendMessage(revive);
            }
            Hide();
        }

        private void SetReliveCostInfo()
        {
            // The FirstDead preference makes the revive guide appear only on the first death
            // recorded in PlayerPrefs; the flag is set to 1 at once.
            if (PlayerPrefs.GetInt("FirstDead", 0) == 0)
            {
                mWidgetReliveguide.gameObject.SetActive(true);
                PlayerPrefs.SetInt("FirstDead", 1);
            }
            else
            {
                mWidgetReliveguide.gameObject.SetActive(false);
            }

            int reliveCurrencys = GameDataManager.Instance.GetReliveCurrencys();
            // Both cost widgets start hidden; at most one is shown below, and neither is shown on
            // the free first revive.
            mWidget_CostDiamond.gameObject.SetActive(false);
            mWidget_CostReliveCurrency.gameObject.SetActive(false);
            if (!GameDataManager.Instance.FirstRevive())
            {
                mlabeltip.text = string.Empty;
                if (reliveCurrencys > 0)
                {
                    mWidget_CostReliveCurrency.gameObject.SetActive(true);
                    // For example, 3 relive currencies display as X3.
                    mLabel_HaveNum.text = "X" + reliveCurrencys;
                }
                else
                {
                    mWidget_CostDiamond.gameObject.SetActive(true);
                    mReliveCost = GameDataManager.Instance.GetReliveCost();
                    mLabel_ReliveCost.text = mReliveCost.ToString();
                }
            }
            else
            {
                // On the free first revive, a tip replaces the cost text.
                mlabeltip.text = Localization.Get("1420002");
                mLabelcost.text = string.Empty;
            }
        }
    }
}
