/*
 * Sets up an endless-mode daily-copy window with no controls or state of its own; its only logic
 * is the begin button. That button checks the weapon selection, the start cost and the challenge
 * count, then starts a fixed level. Showing or hiding the window sends the same role messages as
 * the diamond window.
 */
using BeldeVia.Deploy;
using UnityEngine;

namespace BeldeVia
{
    public class WndDailyCopyOfEndlessMode : BaseDailyCopyDetail<WndDailyCopyOfEndlessMode>
    {

        public WndDailyCopyOfEndlessMode()
        {
            
        }

        public override string PrefabName
        {
            get { return "WndDailyCopyOfEndlessMode"; }
        }

        protected override bool OnOpen()
        {
            return base.OnOpen();
        }

        protected override bool OnClose()
        {
            return base.OnClose();
        }

        protected override void OnClicked(GameObject go)
        {
            base.OnClicked(go);
        }

        protected override void RegisterControl()
        {
            
        }

        protected override void InitPanel()
        {
            
        }

        protected override void OnWeaponTypeButtonClick(WeaponType type, bool weaponChangeSuccess)
        {
        }

        /// <summary>
        /// Same order as the diamond window, but with no level unlock check; the cost comes from
        /// the base class's data.
        /// </summary>
        protected override void OnBeginButtonClick()
        {
            if (!WeaponHaveBeenSelected())
            {
                return;
            }

            // The consuming type is converted through int into EDailyCopyStartConsumingType before
            // the cost check.
            if (!CheckHaveEnoughConsumerGoods((EDailyCopyStartConsumingType)(int)data.StartConsumingType, data.StartConsumingQuantity))
            {
                return;
            }

            //这句一定放在最后一行 因为之前的检测都不成功
            if (!Singleton<GameDataManager>.Instance.ChallengeDailyCopy(data.ID))
            {
                ShowPurchaseTimesPromptBox();
                return;
            }

            //首先跳转到游戏主界面找到对应的 LevelId 与副本类型，进入游戏
            int levelIdOfCurrentDailyCopy = 999;
            uint diamondCopyId = 0;
            EDailyCopyTaskType dailyCopyTaskType = EDailyCopyTaskType.WJMS;
            StartGameByLevelId(levelIdOfCurrentDailyCopy, diamondCopyId, dailyCopyTaskType);
        }

        protected override void ReleaseAll()
        {
            
        }

        public override void Update(float fTick)
        {
            
        }

        /// <summary>
        /// Sends UI_ShowRole before the base show runs.
        /// </summary>
        protected override bool OnShow()
        {
            Message msg = new Message("UI_ShowRole");
            Singleton<MsgManager>.Instance.SendMessage(msg);
            return base.OnShow();
        }

        protected override bool OnHide()
        {
            Message msg = new Message("UI_HideRole");
            Singleton<MsgManager>.Instance.SendMessage(msg);
            
            return base.OnHide();
        }

        /// <summary>
        /// 无尽模式开始按钮
        /// </summary>
        public UIButton GetNewbieCourseUIButton_Begin()
        {
            // Looks the button up through the window's shared instance rather than through this
            // object.
            return Window<WndDailyCopyOfEndlessMode>.Instance.UButton("Button_Begin");
        }
    }
}
