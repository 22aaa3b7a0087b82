/*
 * Loading screen window with a progress bar, a whole-percent label and an optional tip label that
 * shows a random localized tip from the player's data.
 */
using UnityEngine;

namespace BeldeVia
{
    public class WndLoading : Window<WndLoading>
    {
        private UIProgressBar mProgressBar;
        private UILabel mLabelProgress;
        private UILabel mLabelTip;
        private bool mRollTip;

        public override string PrefabName { get { return "WndLoading"; } }

        public float Progress
        {
            set
            {
                // Clamping and then truncating means 0.456 shows 45% and 1.3 shows 100%. The
                // setter uses widgets that only exist after OnOpen has looked them up.
                float v = Mathf.Clamp01(value);
                mProgressBar.value = v;
                mLabelProgress.text = (int)(v * 100f) + "%";
            }
        }

        protected override bool OnOpen()
        {
            mProgressBar = Progressbar("Progressbar_Loading");
            mLabelProgress = Label("Label_Progress");
            mLabelTip = Label("Label_Tip");
            // This runs after the widgets are found, so every open starts the bar and label at 0%.
            Progress = 0f;
            SetRollTip(mRollTip);
            return base.OnOpen();
        }

        // shows one of the player's loading tips (a new one each call); kept for the open when called before it
        public void SetRollTip(bool roll)
        {
            mRollTip = roll;
            if (mLabelTip == null)
            {
                return;
            }
            mLabelTip.gameObject.SetActive(roll);
            PlayerDataEntity player = roll ? Singleton<GameDataManager>.Instance.Player : null;
            if (player != null && player.Tips != null && player.Tips.Count > 0)
            {
                // Random.Range with int arguments excludes the upper bound, so any index from 0 to
                // Count-1 can come up.
                mLabelTip.text = Localization.Get(player.Tips[Random.Range(0, player.Tips.Count)]);
            }
        }
    }
}
