/*
 * Shows the result screen after a resource PvP match. OnShow hides the combat window, looks up the
 * widgets, and keeps the content panel and Continue button hidden until the Sprite_Victory tween
 * finishes. Init writes the rank, score and reward values, saves a new best rank to PlayerPrefs
 * and credits the gold. Continue clears the cached rank data, resets the game and switches to the
 * resource PvP main state.
 */
using UnityEngine;
namespace BeldeVia
{
    public class WndPvpResVictory : Window<WndPvpResVictory>
    {

        private UIWidget mWidget_Content;
        private UILabel mLabel_MaxRank;
        private UILabel mLabel_CurRank;
        private UISprite mSprite_Icon;
        private UISprite mSprite_DuanWei;
        private UILabel mLabel_UpRank;
        private UILabel mLabel_PvpGold;
        private UILabel mLabel_Gold;
        private UILabel mLabel_RankValue;
        private UILabel mLabel_RankValueChange;
        private UIButton mButton_Continue;
        public WndPvpResVictory()
        {
        }

        public override string PrefabName
        {
            get
            {
                return "WndPvpResVictory";
            }
        }
        protected override bool OnShow()
        {
            WndCombat.Instance.Hide();
            // The widgets are looked up on every show rather than on open, so Init must be called
            // after OnShow or its fields are still null.
            mWidget_Content = UWidget("Widget_Content");
            mLabel_MaxRank=Label("Label_MaxRank");
            mLabel_CurRank = Label("Label_CurRank");
            mLabel_UpRank = Label("Label_UpRank");
            mLabel_PvpGold = Label("Label_PvpGold");
            mLabel_Gold = Label("Label_Gold");
            mLabel_RankValue = Label("Label_RankValue");
            mLabel_RankValueChange = Label("Label_RankValueChange");
            mSprite_Icon = Sprite("Sprite_Icon");
            mSprite_DuanWei = Sprite("Sprite_DuanWei");
            mButton_Continue=UButton("Button_Continue");
            mWidget_Content.gameObject.SetActive(false);
            mButton_Continue.gameObject.SetActive(false);
            return true;
        }
        protected override void OnTweenFinished(GameObject go, UITweener tween)
        {
            switch (go.name)
            {
                // Content and Continue appear only once the victory banner's tween completes.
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
                    // Clearing the cached rank forces WndPvpResMain.OnShow to request fresh data
                    // after this match.
                    PvpResMainManager.Instance.SelfRankData = null;
                    GameManager.Instance.Reset();
                    GameStateManager.Instance.ChangeState(EGameStateType.EGST_PvpResMainState);
                    break;
            }
        }
        public void Init(int maxRank, int curRank, int upRank, int pvpgold, int gold, int jifen,int jifenchange,string duanweistring)
        {
            // A larger curRank counts as the new best. With maxRank 5 and curRank 8, both labels
            // show 8 and 8 is saved under PVPResMaxRank.
            if (curRank > maxRank)
            {
                maxRank = curRank;
                PlayerPrefs.SetInt("PVPResMaxRank",maxRank);
            }
            mLabel_MaxRank.text = maxRank.ToString();
            mLabel_CurRank.text = curRank.ToString();
            // Non-positive changes are shown in red, using NGUI [RRGGBBAA]...[-] colour tags, with
            // the sign added by hand to the negated value: -3 shows as -3, and 0 shows as -0 with
            // the up icon hidden.
            if (upRank <= 0)
            {
                mSprite_Icon.gameObject.SetActive(false);
                mLabel_UpRank.text = string.Format("[FF0000FF]-{0}[-]", -upRank);
            }
            else
            {
                mSprite_Icon.gameObject.SetActive(true);
                mLabel_UpRank.text = string.Format("[00FF01FF]+{0}[-]", upRank);
            }
            mLabel_PvpGold.text = pvpgold.ToString();
            mLabel_Gold.text = gold.ToString();
            mLabel_RankValue.text = jifen.ToString();
            mSprite_DuanWei.spriteName = duanweistring;
            // A zero score change falls into the green branch and shows as +0.
            if (jifenchange >= 0)
            {
                mLabel_RankValueChange.text = string.Format("[00FF01FF]+{0}[-]",jifenchange);
            }
            else
            {
                mLabel_RankValueChange.text = string.Format("[FF0000FF]-{0}[-]",-jifenchange);
            }
            // Gold is cast to uint and credited every time Init runs, so calling Init twice pays
            // twice.
            GameDataManager.Instance.AddGold((uint)gold);
        }
    }
}
