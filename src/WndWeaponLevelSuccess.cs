/*
 * Plays a level-up result panel with a row of level markers. OnOpen clones a hidden LevelupPoint
 * template ten times into a table and pools the clones. Show(targetlevel, maxlevel) restarts the
 * ring animation, picks the max or normal effect and caption, and shows targetlevel - 1 markers at
 * once. Update then waits for that animation to finish before adding the last, highlighted marker.
 * The close button hides the panel only after that marker appears, and hiding returns all markers
 * to the pool and makes the sprites transparent.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BeldeVia
{
    public class WndWeaponLevelSuccess : Window<WndWeaponLevelSuccess>
    {
        /// <summary>
        /// Size of the marker pool built in RegisterControl; ShowPoint shows at most this many
        /// markers in its loop.
        /// </summary>
        const int MAXPOINTCOUNT = 10;
        /// <summary>
        /// State name that Show plays on layer 0 and that Update checks for.
        /// </summary>
        const string ANIMNAME = "sheji amd";

        public override string PrefabName
        {
            get
            {
                return "WndWeaponLevelSuccess";
            }
        }

        UISprite mSpriteQuan;
        UISprite mSpriteMiddleJian;
        UISprite mSpriteLeftJian;
        UISprite mSpriteRightJian;
        UISprite mSpriteLeftLeaf;
        UISprite mSpriteRightLeaf;
        UISprite mSpriteSuccess;

        UITable mTablePointGroup;

        Transform mLevelupPoint;

        TweenColor mTweenColorLeftLeaf;
        TweenColor mTweenColorRightLeaf;

        Animator mAnimtorQuan;

        /// <summary>
        /// Hidden markers ready for use. mPointUsedList holds the shown markers until ResetPanel
        /// moves them back.
        /// </summary>
        Stack<GameObject> mPointCacheStack = new Stack<GameObject>();
        List<GameObject> mPointUsedList = new List<GameObject>();

        protected override bool OnOpen()
        {
            RegisterControl();
            return base.OnOpen();
        }

        int curLevel;
        int maxLevel;

        void RegisterControl()
        {
            mSpriteQuan = Sprite("Sprite_Quan");
            mSpriteMiddleJian = Sprite("Sprite_MiddleJian");
            mSpriteLeftJian = Sprite("Sprite_LeftJian");
            mSpriteRightJian = Sprite("Sprite_RightJian");
            mSpriteLeftLeaf = Sprite("Sprite_LeftLeaf");
            mSpriteRightLeaf = Sprite("Sprite_RightLeaf");
            mSpriteSuccess = Sprite("Sprite_Success");
            mTablePointGroup = Table("Table_LevelupPoint");

            mEffectNoraml = Helper.Find(mSpriteQuan.transform, "effect_ui_sji_dianzui",false);
            mEffectMax = Helper.Find(mSpriteQuan.transform, "effect_ui_sji_dianzui_max",false);
            

            mTweenColorLeftLeaf = mSpriteLeftLeaf.GetComponent<TweenColor>();
            mTweenColorRightLeaf = mSpriteRightLeaf.GetComponent<TweenColor>();

            mLevelupPoint = Helper.Find(WndObject.transform, "LevelupPoint");
            // The template stays hidden; only its clones are displayed.
            mLevelupPoint.gameObject.SetActive(false);

            mAnimtorQuan = mSpriteQuan.GetComponent<Animator>();

            for (int i = 0; i < MAXPOINTCOUNT; i++)
            {
                // Each clone is parented to the table with its local transform reset and its first
                // child turned off, then hidden and pooled.
                GameObject temp = GameObject.Instantiate(mLevelupPoint.gameObject) as GameObject;

                temp.transform.SetParent(mTablePointGroup.transform);
                temp.transform.localPosition = Vector3.zero;
                temp.transform.localRotation = Quaternion.identity;
                temp.transform.localScale = Vector3.one;

                ResetPoint(temp);

                temp.SetActive(false);

                mPointCacheStack.Push(temp);
            }
        }

        void ResetPoint(GameObject point)
        {
            point.transform.GetChild(0).gameObject.SetActive(false);
        }

        /// <summary>
        /// Set once the last marker is shown. It blocks a second ShowLastPoint and gates the close
        /// button; ResetPanel clears it.
        /// </summary>
        bool mShowLastPoint;

        public void Update(float fTick)
        {
            // Does nothing while the panel is hidden or while no Animator has been found.
            if (!IsVisible || mAnimtorQuan == null)
            {
                return;
            }

            AnimatorStateInfo animInfo = mAnimtorQuan.GetCurrentAnimatorStateInfo(0);

            // A normalizedTime above 1 means the state has played through once; the last marker is
            // added on the first frame after that.
            if (!mShowLastPoint && animInfo.IsName(ANIMNAME) && animInfo.normalizedTime > 1)
            {
                ShowLastPoint();
            }
        }

        void ShowLastPoint()
        {
            GameObject lastPoint = mPointCacheStack.Pop();
            lastPoint.SetActive(true);

            // The newest marker is placed last among the table's children and has its first child
            // turned on, so it sits at the end of the row and looks different from the others.
            lastPoint.transform.SetAsLastSibling();

            lastPoint.transform.GetChild(0).gameObject.SetActive(true);

            mPointUsedList.Add(lastPoint);

            mTablePointGroup.Reposition();

            mShowLastPoint = true;
        }

        Transform mEffectNoraml;
        Transform mEffectMax;

        public void Show(int targetlevel,int maxlevel)
        {
            mAnimtorQuan.Play(ANIMNAME, 0, 0);

            // One marker fewer than the target level is shown at once. For targetlevel 4, curLevel
            // is 3, so markers 0 to 2 appear now and Update adds the fourth.
            curLevel = targetlevel - 1;
            maxLevel = maxlevel;

            // Reaching maxlevel switches to the max effect and the ui_wls_max caption; any other
            // level uses the normal effect and ui_wls_success.
            bool isMax = targetlevel == maxLevel;

            mEffectMax.gameObject.SetActive(isMax);
            mEffectNoraml.gameObject.SetActive(!isMax);
            
            if (isMax)
            {
                mSpriteSuccess.spriteName = "ui_wls_max";
            }
            else
            {
                mSpriteSuccess.spriteName = "ui_wls_success";
            }

            mSpriteSuccess.MakePixelPerfect();

            ShowPoint();

            // Both leaf color tweens restart from their beginning on every Show.
            mTweenColorLeftLeaf.ResetToBeginning();
            mTweenColorLeftLeaf.PlayForward();

            mTweenColorRightLeaf.ResetToBeginning();
            mTweenColorRightLeaf.PlayForward();
        }

        private void ShowPoint()
        {
            for (int i = 0; i < MAXPOINTCOUNT; i++)
            {
                // Stops once curLevel markers are shown; a curLevel of 0 shows none here.
                if (i.Equals(curLevel))
                {
                    break;
                }
                GameObject point = mPointCacheStack.Pop();
                point.SetActive(true);

                mPointUsedList.Add(point);
            }
            mTablePointGroup.Reposition();
        }

        void ResetPanel()
        {
            foreach (var item in mPointUsedList)
            {
                GameObject curPoint = item;
                ResetPoint(curPoint);
                curPoint.SetActive(false);

                mPointCacheStack.Push(item);
            }
            mPointUsedList.Clear();

            mShowLastPoint = false;

            // The ring and leaf sprites are made fully transparent when the panel hides.
            mSpriteQuan.alpha = 0;
            mSpriteLeftLeaf.alpha = 0;
            mSpriteRightLeaf.alpha = 0;
        }

        protected override bool OnHide()
        {
            ResetPanel();
            return base.OnHide();
        }

        /// <summary>
        /// Marked obsolete so the compiler warns on use; it only forwards to the base Show.
        /// </summary>
        [System.Obsolete]
        public override void Show()
        {
            base.Show();
        }

        protected override bool OnClose()
        {
            ReleaseAll();
            return base.OnClose();
        }

        void ReleaseAll()
        {
            ResetPanel();

            // ResetPanel first returns every used marker, so this loop destroys all the clones.
            while(mPointCacheStack.Count>0)
            {
                GameObject curPoint = mPointCacheStack.Pop();
                GameObject.Destroy(curPoint);
            }
            mPointCacheStack.Clear();
        }

        protected override void OnClicked(GameObject go)
        {
            string strName = go.name;

            switch (strName)
            {
                case "Button_Close":
                    ClickClose();
                    break;
            }
        }

        void ClickClose()
        {
            AudioManager.Instance.Play("Audio_Button_Rreturn",3);
            // Close clicks are ignored until the last marker has appeared.
            if (!mShowLastPoint)
            {
                return;
            }
            Hide();
        }
    }
}
