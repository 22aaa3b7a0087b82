/*
 * Shows the defeat screen and hides any existing WndRevive when it opens. The caller passes the
 * result to SetGameResult, which keeps the time and integral, fixes the gold total at 0 and
 * records PlayerExp. Every button returns to the main city. The weapon, role and equipment buttons
 * first set Global.Intensitytype to their category.
 */
using UnityEngine;
using BeldeVia.Data;

namespace BeldeVia
{
    public class WndSettlement_Fail : Window<WndSettlement_Fail>
    {
        //UI

        private UILabel mLabelFailGold;
        private UISprite mSpriteFailExpBar;

        //经验和金币
        private float mCurTime;
        private float mTotalTime;
        private uint mCurGold;
        private uint mTotalGold;
        private uint mCurIntegral;
        private uint mTotalIntegral;
        private uint mExpValBeforeAddExp;

        //3d model system
        private UIViewport modelUIViewport;

        public override string PrefabName
        {
            get { return "WndSettlement_Fail"; }
        }
        protected override bool OnOpen()
        {
            RegisterControl();

            //打开失败界面就关闭复活界面
            if (Window<WndRevive>.Exist)
            {
                Window<WndRevive>.Instance.Hide();
            }
            return base.OnOpen();
        }

        private void RegisterControl()
        {

        }

        /// <summary>
        /// 计算经验
        /// </summary>
        /// <param name="integral">玩家击杀的怪物分数-自己的怪物分数</param>
        /// <param name="gold">奖励金币</param>
        public void SetGameResult(float time, uint integral, uint gold)
        {
            mCurTime = 0f;
            mCurGold = 0;
            mCurIntegral = 0;

            // mTotalGold is set to 0 whatever gold is passed, so a defeat shows no gold reward.
            mTotalTime = time;
            mTotalGold = 0;
            mTotalIntegral = integral;

            // Records experience as it stands when the result arrives.
            mExpValBeforeAddExp = Singleton<GameDataManager>.Instance.PlayerExp;

            //播一次音效
            Singleton<AudioManager>.Instance.Play("Audio_BGM_Win", true);
        }

        /// <summary>
        /// The bar shows CurrentExp / Exp as a plain fraction: 150 of 300 gives 0.5.
        /// </summary>
        private void UpdatePanel()
        {
            mLabelFailGold.text = mTotalGold.ToString();
            mSpriteFailExpBar.fillAmount = (float)Singleton<GameDataManager>.Instance.Player.CurrentExp / (float)Singleton<GameDataManager>.Instance.Player.Exp;
        }

        /// <summary>
        /// Sprite_Continue leaves without touching Global.Intensitytype, so any earlier value stays
        /// in place. The other three buttons overwrite it before leaving.
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            string name = go.name;
            switch (name)
            {
                case "Sprite_Weapon":
                    ClickWeapon();
                    break;
                case "Sprite_Role":
                    ClickRole();
                    break;
                case "Sprite_Equipment":
                    ClickEquip();
                    break;
                case "Sprite_Continue":
                    ClickContinue();
                    break;
                default:
                    break;
            }
        }

        private void ClickEquip()
        {
            Global.Intensitytype = IntensityType.EQUIPMENT;
            BackMainCity();
        }

        private void ClickRole()
        {
            Global.Intensitytype = IntensityType.ROLE;
            BackMainCity();
        }

        private void ClickWeapon()
        {
            Global.Intensitytype = IntensityType.WEAPON;
            BackMainCity();
        }

        private void ClickContinue()
        {
            //直接跳转主城
            BackMainCity();
        }

        /// <summary>
        /// Every button ends here. The message is sent to MsgManager first, and then the window
        /// closes.
        /// </summary>
        private void BackMainCity()
        {
            //跳转大厅，需要发送消息
            Message ent = new Message("CMD_ENTERMAINCITY");
            Singleton<MsgManager>.Instance.SendMessage(ent);
            Close();
        }
    }
}
