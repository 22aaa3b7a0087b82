/*
 * Shows a pointing finger over a dark overlay for a second tutorial, with one dialogue widget per
 * position. FingerPos and the Widget_Dialogue#i widgets share indexes, so ShowFingerPos(i) moves
 * the finger to entry i and shows dialogue i. The window hides the combat prop effect when opened
 * and turns it back on when closed. It also exposes equipment labels and sprites through read-only
 * properties.
 */
using UnityEngine;

namespace BeldeVia
{
    public sealed class WndTeachSecond : Window<WndTeachSecond>
    {
        /// <summary>
        /// 窗口预制件名称
        /// </summary>
        public override string PrefabName
        {
            get
            {
                return "WndTeachSecond";
            }
        }
        /// <summary>
        /// Holds the finger's local positions, one per dialogue. OnOpen creates as many dialogue
        /// slots as there are entries, so a new step needs both an entry here and a widget named
        /// Widget_Dialogue#n.
        /// </summary>
        public static Vector3[] FingerPos = 
        {
            new Vector3(364, 75, 0),
            new Vector3(303, -302, 0),
            new Vector3(250, -230, 0),
            new Vector3(-63, -285, 0),
            new Vector3(-200, -266, 0),
            new Vector3(247.6f, -217, 0),
            new Vector3(57, -283, 0),
            new Vector3(-185, -268, 0),
            new Vector3(243, -231, 0),
            new Vector3(42, -215, 0),
            new Vector3(175, -277, 0),
            new Vector3(-200, -266, 0),
            new Vector3(247.6f, -217, 0),
            new Vector3(364, -141, 0),
            new Vector3(259, -240, 0),
            new Vector3(-391, -271, 0),
            new Vector3(86, -213, 0),
            new Vector3(58, -299, 0),
            new Vector3(340, -211, 0),
            new Vector3(-36, -308, 0),
            new Vector3(402, 28, 0),
            new Vector3(-46, 69, 0),
            new Vector3(259, -181, 0),
        };

        private UISprite mSpriteFinger;
        private UISprite mSpriteBlack;
        private UIWidget[] mWidgetDialogues;

        protected override bool OnOpen()
        {
            mSpriteFinger = Sprite("Sprite_Finger");
            mSpriteFinger.gameObject.SetActive(false);

            mSpriteBlack = Sprite("Sprite_Black");
            mSpriteBlack.gameObject.SetActive(false);

            mWidgetDialogues = new UIWidget[WndTeachSecond.FingerPos.Length];
            for (int i = 0; i < mWidgetDialogues.Length; i++)
            {
                mWidgetDialogues[i] = UWidget("Widget_Dialogue#" + i);
                mWidgetDialogues[i].gameObject.SetActive(false);
            }
            if (WndCombat.Exist&&WndCombat.Instance.PropEffect.Active)
            {
                WndCombat.Instance.PropEffect.gameObject.SetActive(false);
            }

            mEquipID = Label("Label_EquipID");
            mLevel = Label("Label_Level");
            mIcon = Sprite("Sprite_Icon");
            mQuality = Sprite("Sprite_Quality");
            mStarLevel = Label("Label_Star");
            return true;
        }
        protected override bool OnClose()
        {
            if (WndCombat.Exist)
            {
                // The prop effect is turned back on whenever WndCombat exists, whether or not it
                // was active when OnOpen hid it.
                WndCombat.Instance.PropEffect.gameObject.SetActive(true);
            }
            return true;
        }
        private UIWidget mCurWidgetDialogues;

        /// <summary>
        /// posindex must be between 0 and 22, the range of both arrays, or the array reads throw.
        /// With active set to false, only the finger, the overlay and the last shown dialogue are
        /// hidden, and posindex is not read.
        /// </summary>
        public void ShowFingerPos(int posindex, bool active = true)
        {
            if (!active)
            {
                mSpriteFinger.gameObject.SetActive(false);
                mSpriteBlack.gameObject.SetActive(false);
                if (mCurWidgetDialogues != null)
                {
                    mCurWidgetDialogues.gameObject.SetActive(false);
                }
            }
            else
            {
                mSpriteFinger.gameObject.SetActive(true);
                mSpriteBlack.gameObject.SetActive(true);
                Vector3 theDefaultFingerPos;
                theDefaultFingerPos = new Vector3();
                theDefaultFingerPos.x = FingerPos[posindex].x;

                // If the dialogue's top and bottom anchors both have a target and share the same
                // relative value, y is scaled by (16/9) divided by the screen's width-to-height
                // ratio. On a 1920x1080 screen the factor is 1. On 1024x768 it is 16*768/(9*1024)
                // ≈ 1.33, so -302 becomes about -403. x is never scaled.
                if (mWidgetDialogues[posindex].bottomAnchor.target&&
                 mWidgetDialogues[posindex].topAnchor.target&&
                 mWidgetDialogues[posindex].bottomAnchor.relative==
                 mWidgetDialogues[posindex].topAnchor.relative)
                {
                    theDefaultFingerPos.y = FingerPos[posindex].y * 16 * Screen.height / (9 * Screen.width);
                }
                else
                {
                    theDefaultFingerPos.y = FingerPos[posindex].y;
                }
                mSpriteFinger.transform.localPosition = theDefaultFingerPos;

                // Only the dialogue at posindex - 1 is hidden here before the new one is shown.
                if (posindex > 0)
                {
                    mWidgetDialogues[posindex - 1].gameObject.SetActive(false);
                }
                
                mWidgetDialogues[posindex].gameObject.SetActive(true);
                mCurWidgetDialogues = mWidgetDialogues[posindex];
                // The ViewCamera objects of WndRole and WndWeapon are turned off when those
                // windows exist.
                if (Window<WndRole>.Exist)
                {
                    Window<WndRole>.Instance.ViewCamera.SetActive(false);
                }
                if (WndWeapon.Exist)
                {
                    WndWeapon.Instance.ViewCamera.SetActive(false);
                }
            }
        }
        private UILabel mEquipID;
        private UILabel mLevel;
        private UISprite mIcon;
        private UISprite mQuality;
        private UILabel mStarLevel;

        public UILabel EquipID
        {
            get { return mEquipID; }
        }

        public UILabel Level
        {
            get { return mLevel; }
        }

        public UISprite Icon
        {
            get { return mIcon; }
        }

        public UISprite Quality
        {
            get { return mQuality; }
        }

        public UILabel StarLevel
        {
            get { return mStarLevel; }
        }
    }
}
