/*
 * Plays a scripted dialogue in two phases, one line at a time in a left or right speech panel:
 * lines with ShowTime 0 play at game start and lines with ShowTime 1 play later. ShowDialogue
 * pauses level updates and calls Talk. Each line slides in with a TweenPosition, a click plays
 * that tween in reverse, and when the reverse finishes mCurDialogueStep advances and either the
 * next line shows or the phase ends. The step index is kept between ShowDialogue calls until the
 * window closes, so a later call resumes where the start phase stopped. Ending the start phase
 * runs BeginTalkFinished, and ending the later phase runs TalkFinished and the caller's callback.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace BeldeVia
{
    public class WndDialogue : Window<WndDialogue>
    {
        /// <summary>
        /// Set on each ShowDialogue call; while true only ShowTime 0 lines are played, and reaching
        /// a ShowTime 1 line ends the start phase.
        /// </summary>
        private bool mIsGameBegin = true;
        private UIWidget mWidget_Left;
        private UILabel mLabel_LeftRoleName;
        private UILabel mLabel_LeftRoleTalk;
        private TweenPosition mTP_Left;

        private UIWidget mWidget_Right;
        private UILabel mLabel_RightRoleName;
        private UILabel mLabel_RightRoleTalk;
        private TweenPosition mTP_Right;

        /// <summary>
        /// Set when a line's slide-in finishes and cleared by the click that starts its slide-out,
        /// so each line takes exactly one click and clicks during a tween are ignored.
        /// </summary>
        private bool mCanClick = false;

        private List<Deploy.DialogueInfo> mDialogueList;
        /// <summary>
        /// Index of the current line; it advances only when a slide-out finishes and is reset only
        /// in OnClose.
        /// </summary>
        private int mCurDialogueStep = 0;
        /// <summary>
        /// True when the following entry exists and has the same ShowTime as the current one, so
        /// the slide-out chains into the next line instead of ending the phase.
        /// </summary>
        private bool mHaveNextTalk=false;

        private bool mBeginTalkFinish = false;
        /// <summary>
        /// ShowTime of the last displayed line; when a run of lines ends it selects
        /// BeginTalkFinished (0) or TalkFinished (1).
        /// </summary>
        private uint mCurShowTime = 0;
        private bool mTalkFinish = false;

        private Action mFinishTalkAction = null;

        public bool BeginTalkFinish
        {
            get { return mBeginTalkFinish; }
        }

        public bool TalkFinish
        {
            get { return mTalkFinish; }
        }

        public override string PrefabName
        {
            get { return "WndDialogue"; }
        }

        protected override bool OnOpen()
        {
            mWidget_Left = UWidget("Widget_Left");
            mLabel_LeftRoleName = Label("Label_LeftRoleName");
            mLabel_LeftRoleTalk = Label("Label_LeftRoleTalk");
            mTP_Left = mWidget_Left.GetComponent<TweenPosition>();

            mWidget_Right = UWidget("Widget_Right");
            mLabel_RightRoleName = Label("Label_RightRoleName");
            mLabel_RightRoleTalk = Label("Label_RightRoleTalk");
            mTP_Right = mWidget_Right.GetComponent<TweenPosition>();

            return true;
        }

        /// <summary>
        /// Clears every widget reference and flag so the next open starts at the first entry in the
        /// start phase; the finish callback is left as it is.
        /// </summary>
        protected override bool OnClose()
        {
            mWidget_Left = null;
            mLabel_LeftRoleName = null;
            mLabel_LeftRoleTalk = null;
            mTP_Left = null;

            mWidget_Right = null;
            mLabel_RightRoleName = null;
            mLabel_RightRoleTalk = null;
            mTP_Right = null;

            mDialogueList = null;
            mCurDialogueStep = 0;
            mCanClick = false;
            mHaveNextTalk = false;
            mIsGameBegin = true;
            mBeginTalkFinish = false;
            mCurShowTime = 0;
            mTalkFinish = false;
            return true;
        }

        /// <summary>
        /// Forward and reverse plays of the same TweenPosition are told apart by the sign of
        /// amountPerDelta.
        /// </summary>
        protected override void OnTweenFinished(GameObject go, UITweener tween)
        {
            if (tween is TweenPosition)
            {
                if (tween.amountPerDelta > 0)
                {
                    mCanClick = true;
                }
                else if (tween.amountPerDelta < 0)
                {
                    // Example with ShowTimes [0,0,1] and beginGame true: step 0 shows and has a
                    // next talk; a click moves to step 1, which has no same-phase successor; the
                    // next click moves to step 2, calls BeginTalkFinished and hides. A later
                    // ShowDialogue(false) then shows step 2, and its slide-out calls TalkFinished.
                    mCurDialogueStep++;

                    if (mHaveNextTalk)
                    {
                        Talk();
                    }
                    else
                    {
                        if(mCurShowTime==0)
                        {
                            BeginTalkFinished();
                        }else if(mCurShowTime==1)
                        {
                            TalkFinished();
                        }
                        Hide();
                    }
                }
            }
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Click":
                    {
                        if (mCanClick)
                        {
                            // Only the panel that SetTalkInfo activated is reversed; that reverse
                            // makes OnTweenFinished advance the dialogue.
                            if (mWidget_Left.isActiveAndEnabled)
                            {
                                mTP_Left.PlayReverse();
                            }
                            else if (mWidget_Right.isActiveAndEnabled)
                            {
                                mTP_Right.PlayReverse();
                            }

                            mCanClick = false;
                        }
                    }
                    break;
            }
        }

        public void SetDialogueInfo(List<Deploy.DialogueInfo> list)
        {
            mDialogueList = list;
        }

        /// <summary>
        /// Expects SetDialogueInfo to have supplied the list; action runs later from TalkFinished.
        /// </summary>
        public void ShowDialogue(bool beginGame,Action action = null)
        {
            if (mDialogueList != null)
            {
                mIsGameBegin = beginGame;
                mFinishTalkAction = action;

                // Prop effects and level updates stay off while lines are on screen;
                // BeginTalkFinished turns prop effects back on.
                WndCombat.Instance.PropEffect.Active = false;
                Singleton<LevelManager>.Instance.SetCanUpdate(false);
                Show();
                Talk();
            }

            // A null or empty list finishes the start phase at once and resumes level updates; for
            // an empty list Talk has already run TalkFinished and hidden the window.
            if (mDialogueList == null || mDialogueList.Count == 0)
            {
                BeginTalkFinished();
                Singleton<LevelManager>.Instance.SetCanUpdate(true);
            }
        }

        private void Talk()
        {
            // Moving past the last entry ends the whole dialogue.
            if (mDialogueList.Count <= mCurDialogueStep)
            {
                TalkFinished();
                Hide();
                return;
            }

            var curDi = mDialogueList[mCurDialogueStep];

            // A start-phase line reached outside the start phase returns without showing or hiding
            // anything.
            if (curDi.ShowTime == 0 && !mIsGameBegin)
                return;

            // The first later-phase line reached during the start phase ends that phase and leaves
            // mCurDialogueStep on it for the next call.
            if (curDi.ShowTime == 1 && mIsGameBegin)
            {
                BeginTalkFinished();
                Hide();
                return;
            }

            SetTalkInfo(curDi);

            Deploy.DialogueInfo nextDi = null;

            if (mDialogueList.Count > mCurDialogueStep + 1)
            {
                nextDi = mDialogueList[mCurDialogueStep + 1];
            }
            else
            {
                mHaveNextTalk = false;
            }

            if (nextDi == null)
                return;

            // A change of ShowTime marks the end of the current phase.
            if (curDi.ShowTime != nextDi.ShowTime)
            {
                mHaveNextTalk = false;
            }
            else
            {
                mHaveNextTalk = true;
            }
        }

        private void SetTalkInfo(Deploy.DialogueInfo di)
        {
            // Both panels are hidden first so only the panel for this line's ShowType is active (0
            // left, 1 right); any other ShowType shows no panel.
            mWidget_Left.gameObject.SetActive(false);
            mWidget_Right.gameObject.SetActive(false);

            if (di.ShowType==0)
            {
                // The speaker name label uses the same localization key for every entry.
                mLabel_LeftRoleName.text = Localization.Get("1200001");
                mLabel_LeftRoleTalk.text = TurnTextValue(Localization.Get(di.TalkValue));
                mWidget_Left.gameObject.SetActive(true);
                mTP_Left.PlayForward();
            }else if(di.ShowType==1)
            {
                mLabel_RightRoleName.text = Localization.Get("1200001");
                mLabel_RightRoleTalk.text = TurnTextValue(Localization.Get(di.TalkValue));
                mWidget_Right.gameObject.SetActive(true);
                mTP_Right.PlayForward();
            }

            mCurShowTime = di.ShowTime;
        }

        private void BeginTalkFinished()
        {
            mBeginTalkFinish = true;
            WndCombat.Instance.PropEffect.Active = true;

            // WndReady is shown only if that window already exists.
            if (Window<WndReady>.Exist)
            {
                Window<WndReady>.Instance.Show();
            }

            Singleton<SpawnerManager>.Instance.SetCanUpdate(true);
        }

        /// <summary>
        /// Marks the later phase as done and runs the callback passed to ShowDialogue, if one was
        /// given.
        /// </summary>
        private void TalkFinished()
        {
            mTalkFinish = true;
            if(mFinishTalkAction!=null)
            {
                mFinishTalkAction();
            }
        }

        /// <summary>
        /// Turns localized text into label text. Angle brackets become square brackets (NGUI's
        /// markup delimiters), $name$ becomes the player's name, and ASCII or full-width semicolons
        /// become commas. For example, "&lt;b&gt;$name$&lt;/b&gt;;" with player name Hero becomes
        /// "[b]Hero[/b],".
        /// </summary>
        private string TurnTextValue(string str)
        {
            string sstr = str.Replace('<', '[');
            sstr = sstr.Replace('>', ']');
            sstr = sstr.Replace("$name$", Singleton<GameDataManager>.Instance.PlayerName);
            sstr = sstr.Replace(';', ',');
            sstr = sstr.Replace('；', ',');

            return sstr;
        }
    }
}
