/*
 * A monthly sign-in window that lays out 28 day items and a panel for the award that can be
 * claimed. On show it rebuilds the grid from the stored sign time and the stored next-day index,
 * marking each day Signed, CanSign or CannotSign. SetSignInfo fills the panel and records the
 * state, count and award that the Get button later uses. Claiming advances the stored index,
 * records the sign time, grants the item (doubled for a high enough VIP level) and fires GetAction
 * once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class WndMonthSign : Window<WndMonthSign>
    {
        public override string PrefabName { get { return "WndMonthSign"; } }
        UIGrid mGridDaySign;
        UISprite mSpriteIcon;
        UISprite mSpriteQuality;
        UILabel mLabelNum;
        UILabel mLabelGetText;
        UILabel mLabelTips;
        /// <summary>
        /// Starts as CannotSign, so Button_Get does nothing until SetSignInfo sets a claimable
        /// state.
        /// </summary>
        SignState signstate = SignState.CannotSign;

        int CurNum;
        BeldeVia.Deploy.ITEM_MAP Curdata;
        /// <summary>
        /// One-based number of the next day to claim: every earlier day counts as signed.
        /// </summary>
        int CanSignIndex = 1;

        /// <summary>
        /// One-shot callback: it runs after a successful claim and is then cleared.
        /// </summary>
        public System.Action GetAction;


        /// <summary>
        /// Day items owned by this window. ClearItemList destroys them on close and before each
        /// rebuild, so items never pile up in the grid.
        /// </summary>
        List<ItemDaySign> mDaySignItemList = new List<ItemDaySign>();

        MonthAward curAward;

        protected override bool OnOpen()
        {
            mGridDaySign = Grid("Grid_DaySign");
            mSpriteIcon = Sprite("Sprite_Icon");
            mSpriteQuality = Sprite("Sprite_Quality");
            mLabelNum = Label("Label_Num");
            mLabelGetText = Label("Label_Get");
            mLabelTips = Label("Label_tips");
            return true;
        }

        protected override bool OnShow()
        {
            mGridDaySign.enabled = true;
            CreateSignItem();
            return true;
        }

        protected override bool OnClose()
        {
            ClearItemList();
            return true;
        }

        void ClearItemList()
        {
            foreach (ItemDaySign item in mDaySignItemList)
            {
                // Each item is detached from the grid before it is destroyed, so a later
                // Reposition does not count it.
                mGridDaySign.RemoveChild(item.WndObject.transform);
                item.Destroy();
            }
            mDaySignItemList.Clear();
        }

        void CreateSignItem()
        {
            ClearItemList();
            DateTime now = GameTimeManager.Instance.Now;

            // The stored sign time is parsed as a date string. DateTime.Parse throws if that
            // string cannot be parsed.
            DateTime sign = DateTime.Parse(Singleton<GameDataManager>.Instance.MonthSigntime());

            // Only the month is compared. Signing on 3 March and opening on 10 April resets the
            // stored index to 1, and the index is read back below.
            if (now.Month != DateTime.Parse(Singleton<GameDataManager>.Instance.MonthSigntime()).Month)
            {
                Singleton<GameDataManager>.Instance.SetCanSignIndex(1);
            }

            // 已经签到
            if (now.Month == sign.Month && now.Day == sign.Day)
            {
                CanSignIndex = Singleton<GameDataManager>.Instance.GetCanSignIndex();

                // In this branch, day 1's award goes to the panel marked Signed, so Get cannot
                // claim again today. With an index of 5, days 1 to 4 show Signed and days 5 to 28
                // show CannotSign.
                for (int i = 1; i <= 28; ++i)
                {
                    // Award rows are keyed by the day number as a string, "1" to "28".
                    MonthAward award = DataContainer<string, MonthAward>.Instance[i.ToString()];
                    if (i == 1)
                    {
                        SetSignInfo(award.ItemID,(int) award.Num, SignState.Signed,1,award);
                    }
                    ItemDaySign sign_item = new ItemDaySign(this, mGridDaySign.gameObject, "Day_" + i);
                    if (i < CanSignIndex)
                    {
                        sign_item.SetSignInfo(award.ItemID, (int)award.Num, SignState.Signed, i, award);
                    }
                    else
                    {
                        sign_item.SetSignInfo(award.ItemID, (int)award.Num, SignState.CannotSign, i, award);
                    }
                    mDaySignItemList.Add(sign_item);
                }
            }
            else
            {
                CanSignIndex = Singleton<GameDataManager>.Instance.GetCanSignIndex();

                // 未签到
                for (int i = 1; i <= 28; ++i)
                {
                    ItemDaySign sign_item = new ItemDaySign(this, mGridDaySign.gameObject, "Day_" + i);
                    MonthAward award = DataContainer<string, MonthAward>.Instance[i.ToString()];
                    if (i < CanSignIndex)
                    {
                        sign_item.SetSignInfo(award.ItemID, (int)award.Num, SignState.Signed, i, award);
                    }
                    else if (i == CanSignIndex)
                    {
                        sign_item.SetSignInfo(award.ItemID, (int)award.Num, SignState.CanSign, i, award);
                    }
                    else
                    {
                        sign_item.SetSignInfo(award.ItemID, (int)award.Num, SignState.CannotSign, i, award);
                    }
                    mDaySignItemList.Add(sign_item);
                }
            }

            // Lays out the grid after all 28 children have been added.
            mGridDaySign.Reposition();
        }


        /// <summary>
        /// Stores the count, item row, state and award that the Button_Get handler reads. The index
        /// only feeds the tip text for the cumulative day count.
        /// </summary>
        public void SetSignInfo(string itemid,int num,SignState cansign,int index,MonthAward award)
        {

            CurNum = num;
            Curdata = DataContainer<string, ITEM_MAP>.Instance.Items[itemid];
            signstate = cansign;

            mLabelNum.text = "X" + num;
            curAward = award;
            mSpriteQuality.spriteName = WndLuckDraw.GetQualitySpriteName(Curdata);
            mSpriteIcon.spriteName = Curdata.IconValue;
            mLabelTips.text = "累计签到"+index+"天";

            // The state selects the localized caption of the get button.
            switch (cansign)
            {

                case SignState.CannotSign:

                    mLabelGetText.text = Localization.Get("1480004");
                    break;
                case SignState.CanSign:
                    mLabelGetText.text = Localization.Get("1000012");
                    break;
                case SignState.Signed:
                    mLabelGetText.text = Localization.Get("1150009");
                    break;

            }

        }

        protected override void OnClicked(GameObject go)
        {
            if (go.name== "Button_Get")
            {

                // Only a CanSign state claims, so repeated clicks cannot claim twice.
                if (signstate == SignState.CanSign)
                {
                  
                    // The index moves one day forward and the sign time is saved, so the next show
                    // treats today as signed.
                    Singleton<GameDataManager>.Instance.SetCanSignIndex(CanSignIndex+1);
                    Singleton<GameDataManager>.Instance.SetMonthSigntime();
                    int num = 0;
                    // A VipDouble of 0 means the award is never doubled. With CurNum 50, VipDouble
                    // 3 and VIP level 4, the grant is 100.
                    if (Singleton<GameDataManager>.Instance.CurVipLevel >= curAward.VipDouble && curAward.VipDouble != 0)
                    {
                        num = CurNum * 2;
                    }
                    else
                    {
                        num = CurNum;
                    }

                    // The reward popup shows the same item and amount that are added to the
                    // inventory on the next line.
                    WndGetGoods.Instance.Push(new List<string>() { Curdata.ID }, new List<int>() { num }, false);
                    Singleton<GameDataManager>.Instance.AddItemMap(Curdata.ID, (uint)num);
                   
                    if (GetAction != null)
                    {
                        GetAction();
                        GetAction = null;
                    }

                        // Marks the panel as claimed so further clicks do nothing.
                        signstate = SignState.Signed;
                    WndMain.Reset_RedDot_Activity();

                }
                  
            }
        }


    }
}
