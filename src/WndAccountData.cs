/*
 * Account statistics window with two tabs, statistics and PVP, plus a set of counter labels.
 * OnOpen binds the tab buttons, tab contents and labels. OnShow sends UI_ShowRole, subscribes
 * DoUpdate to the game time manager, fills the counters once and selects the first tab. OnHide
 * sends UI_HideRole and unsubscribes. Only the total game time label keeps refreshing through
 * DoUpdate while the window is shown; the other counters stay as they were at show time.
 */
using UnityEngine;
using BeldeVia;

namespace BeldeVia
{
    public class WndAccountData : Window<WndAccountData>
    {
        /// <summary>
        /// Sizes both arrays below; button i is paired with content widget i.
        /// </summary>
        private const int optionNum = 2;
        SecondaryWndButton[] mSecondaryWndButtons = new SecondaryWndButton[optionNum];
        UIWidget[] mOptionContents = new UIWidget[optionNum];

        UILabel mLabel_TotalGameTime;
        UILabel mLabel_HavePassedLevelNum;
        UILabel mLabel_KilledMonsterNum;
        UILabel mLabel_KilledBossNum;
        UILabel mLabel_DeadTimes;
        UILabel mLabel_MaxHurtValue;

        public WndAccountData()
        {

        }

        public override string PrefabName
        {
            get
            { 
				return "WndAccountData";
            }
        }

        protected override bool OnOpen()
        {
            mSecondaryWndButtons[0] = new SecondaryWndButton(Button("Button_Statistics"), Sprite("Sprite_Statistics"), Label("Label_Statistics"), null, null);
            mOptionContents[0] = UWidget("Widget_Statistics");

            mSecondaryWndButtons[1] = new SecondaryWndButton(Button("Button_PVP"), Sprite("Sprite_PVP"), Label("Label_PVP"), null, null);
            mOptionContents[1] = UWidget("Widget_PVP");

            mLabel_TotalGameTime = Label("Label_TotalGameTime");
            mLabel_HavePassedLevelNum = Label("Label_HavePassedLevelNum");
            mLabel_KilledMonsterNum = Label("Label_KilledMonsterNum");
            mLabel_KilledBossNum = Label("Label_KilledBossNum");
            mLabel_DeadTimes = Label("Label_DeadTimes");
            mLabel_MaxHurtValue = Label("Label_MaxHurtValue");
            return true;
        }

        protected override bool OnShow()
        {
            Message msg = new Message("UI_ShowRole");
            MsgManager.Instance.SendMessage(msg);

            // Removing before adding keeps a repeated show from subscribing DoUpdate twice;
            // removing a handler that is not subscribed has no effect.
            BeldeVia.GameTimeManager.Instance.DoUpdate -= DoUpdate;
            BeldeVia.GameTimeManager.Instance.DoUpdate += DoUpdate;

            mLabel_HavePassedLevelNum.text = GameDataManager.Instance.WaitPassLevelIDIndex.ToString();
            mLabel_KilledMonsterNum.text = GameDataManager.Instance.KilledMonsterNum.ToString();
            mLabel_KilledBossNum.text = GameDataManager.Instance.KilledBossNum.ToString();
            mLabel_DeadTimes.text = GameDataManager.Instance.DeadTimes.ToString();
            mLabel_MaxHurtValue.text = GameDataManager.Instance.MaxHurtValue.ToString();

            // Every show starts on the statistics tab, whatever tab was open before.
            SelecteOption(0);
            return true;
        }
        protected override bool OnHide()
        {
            Message msg = new Message("UI_HideRole");
            MsgManager.Instance.SendMessage(msg);

            BeldeVia.GameTimeManager.Instance.DoUpdate -= DoUpdate;
            return base.OnHide();
        }
        protected override void OnClicked(GameObject go)
        {  
			// The sound plays for every click, including names that match no case.
			AudioManager.Instance.Play("Audio_Button_True",3);
            switch (go.name)
            {
                case "Button_Statistics":
                    SelecteOption(0);
                    break;
                case "Button_PVP":
                    SelecteOption(1);
                    break;
				default:
					break;
            }
        }

        public void SelecteOption(int index)
        {
            // Any out-of-range index falls back to the first tab, for example 5 becomes 0.
            if (index < 0 || index >= optionNum)
            {
                index = 0;
            }

            // Exactly one button is marked selected and only its matching content is active.
            for (int i = 0; i < optionNum; i++)
            {
                mSecondaryWndButtons[i].Select(i == index);
                mOptionContents[i].gameObject.SetActive(i == index);
            }
        }

        public void DoUpdate()
        {
            // Called on each DoUpdate tick from the game time manager while shown.
            mLabel_TotalGameTime.text = BeldeVia.GameTimeManager.Instance.MinuteToTiemType(GameDataManager.Instance.TotalGameTime);

        }
    }
}
