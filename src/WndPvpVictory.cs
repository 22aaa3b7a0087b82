/*
 * Shows the result screen for standard PvP, with the same reveal pattern: widgets are looked up on
 * show and stay hidden until the Sprite_Victory tween ends. Init fills the best rank, current
 * rank, rank gain and award labels. Continue stores WndPvpMain in Data.Global.OpenWindow and then
 * sends CMD_ENTERMAINCITY.
 */
using UnityEngine;
namespace BeldeVia
{
    public class WndPvpVictory : Window<WndPvpVictory>
    {

        private UIWidget mWidget_Content;
        private UILabel mLabel_MaxRank;
        private UILabel mLabel_CurRank;
        private UISprite mSprite_Icon;
        private UILabel mLabel_UpRank;
        private UILabel mLabel_Award;
        private UIButton mButton_Continue;
        public WndPvpVictory()
        {
        }

        public override string PrefabName
        {
            get
            {
                return "WndPvpVictory";
            }
        }
        protected override bool OnShow()
        {
            // Lookups happen here, so Init only works after the window has been shown.
            WndCombat.Instance.Hide();
            mWidget_Content = UWidget("Widget_Content");
            mLabel_MaxRank=Label("Label_MaxRank");
            mLabel_CurRank = Label("Label_CurRank");
            mLabel_UpRank = Label("Label_UpRank");
            mLabel_Award = Label("Label_Award");
            mSprite_Icon = Sprite("Sprite_Icon");
            mButton_Continue=UButton("Button_Continue");
            mWidget_Content.gameObject.SetActive(false);
            mButton_Continue.gameObject.SetActive(false);
            return true;
        }
        protected override void OnTweenFinished(GameObject go, UITweener tween)
        {
            switch (go.name)
            {
                // The result content and Continue button are revealed only when the victory tween
                // finishes.
                case "Sprite_Victory":
                    mWidget_Content.gameObject.SetActive(true);
                    mButton_Continue.gameObject.SetActive(true);
                    break;
            }
        }
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Continue":
                    // The target window name is set before the message is sent, so whatever
                    // handles CMD_ENTERMAINCITY can read it.
                    Data.Global.OpenWindow = "WndPvpMain";
                    Message message = new Message("CMD_ENTERMAINCITY");
                    MsgManager.Instance.SendMessage(message);
                    break;
            }
        }
        public void Init(int maxRank, int curRank,int upRank,int award)
        {
            mLabel_MaxRank.text = maxRank.ToString();
            mLabel_CurRank.text = curRank.ToString();
            // Only gains are displayed; a zero or negative change hides the icon and blanks the
            // label. Unlike the resource-mode screen, this Init neither saves to PlayerPrefs nor
            // credits anything.
            if (upRank <= 0)
            {
                mSprite_Icon.gameObject.SetActive(false);
                mLabel_UpRank.text = string.Empty;
            }
            else
            {
                mSprite_Icon.gameObject.SetActive(true);
                mLabel_UpRank.text = upRank.ToString();
            }
            mLabel_Award.text = award.ToString();
        }
    }
}
