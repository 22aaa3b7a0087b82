/*
 * Shows one mail entry in a list and fills it from a PB.item_mail. The constructor first looks up
 * the row's labels and two reward slots and hooks a click handler, then fills the row.
 * RefreshPanel writes how long ago the mail was sent and its title. ShowItemIcon then asks
 * GetIconInfo to fold gold, diamond, power and item rewards into a map from sprite name to amount,
 * and shows at most two of those entries. Clicking the row opens the mail introduction window with
 * this row's data, and OnDestroy detaches that handler again.
 */
using UnityEngine;
using System.Collections.Generic;
using PB;
using System;

namespace BeldeVia
{
    public class ItemMail : WindowItem
    {

        private PB.item_mail itemMailData;

        private UILabel sendedTime;

        private UILabel introduction;

        /// <summary>
        /// Two display slots, so a row shows at most two reward kinds. InitWeight binds slot i to
        /// widgets whose names end in i+1, so an extra entry here only works if the prefab has
        /// matching widgets.
        /// </summary>
        private List<RewardIcon> rewardIconTable = new List<RewardIcon>() { new RewardIcon(), new RewardIcon() };

        public override string PrefabName
        {
            get { return "ItemMail"; }
        }

        public PB.item_mail ItemMailData
        {
            get { return itemMailData; }
        }

        public ItemMail(WindowBase owner, GameObject parent, string name, PB.item_mail itemMailData)
            : base(owner, parent, name)
        {
            this.itemMailData = itemMailData;
            // InitWeight must run before RefreshPanel, because RefreshPanel writes into the labels
            // and slots that InitWeight looks up.
            InitWeight();
            RefreshPanel(itemMailData);

        }

        protected override void OnDestroy()
        {
            if (mWndObject)
            {
                // Removing with a new delegate for the same method and instance detaches the
                // handler added in InitWeight, since delegates compare by target and method.
                UIEventListener.Get(mWndObject).onClick -= new UIEventListener.VoidDelegate(OnClickMailItem);
            }

            base.OnDestroy();
        }

        public void RefreshPanel(PB.item_mail data)
        {
            System.DateTime sendTime = Helper.ConvertTimeStampToDate(data.send_time);
            System.TimeSpan sendedTimeSpan = System.DateTime.Now - sendTime;

            // Days counts whole days, so a mail under 24 hours old shows the localized same-day
            // text. A mail sent 2 days 5 hours ago gives Days = 2 and shows "2" followed by the
            // localized suffix.
            if (sendedTimeSpan.Days == 0)
            {
                sendedTime.text = Localization.Get("1000086");

            }
            else
            {
                sendedTime.text = sendedTimeSpan.Days.ToString() + Localization.Get("1000087");
            }
            introduction.text = data.title;
            ShowItemIcon(data);
        }

        /// <summary>
        /// 解析奖励数据
        /// </summary>
        /// <param name="data"></param>
        public Dictionary<string, int> GetIconInfo(PB.item_mail data)
        {
            // Keys are sprite names and values are amounts. Gold, diamond and power use fixed
            // sprite names and are added only when positive.
            Dictionary<string, int> reward = new Dictionary<string, int>();

            if (data.gold > 0)
            {
                reward.Add("icon_gold", data.gold);
            }
            if (data.diamond > 0)
            {
                reward.Add("icon_diamond", data.diamond);
            }
            if (data.power > 0)
            {
                reward.Add("ui_hud_js_tl", data.power);
            }
            if (data.item.item.Count > 0)
            {
                List<PB.item_item> itemList = data.item.item;
                Dictionary<string, BeldeVia.Deploy.ITEM_MAP> items = DataContainer<string, BeldeVia.Deploy.ITEM_MAP>.Instance.Items;
                for (int i = 0; i < itemList.Count; i++)
                {
                    // Item ids arrive as bytes and are converted to the string key of the ITEM_MAP
                    // table. Ids missing from the table, or with an empty IconValue, are skipped.
                    string itemID = Helper.ConvertByteArrayToStringForProtocolBuffer(itemList[i].id);
                    if (items.ContainsKey(itemID))
                    {
                        BeldeVia.Deploy.ITEM_MAP item = items[itemID];
                        if (!string.IsNullOrEmpty(item.IconValue))
                        {
                            // Items sharing an icon are summed into one entry: two items with the
                            // same IconValue and counts 3 and 5 give one entry of 8. An IconValue
                            // equal to one of the fixed currency names adds into that currency's
                            // entry.
                            if (reward.ContainsKey(item.IconValue))
                            {
                                reward[item.IconValue] += itemList[i].num;
                            }
                            else
                            {
                                reward.Add(item.IconValue, itemList[i].num);
                            }
                        }
                    }
                }
            }
            return reward;
        }

        /// <summary>
        /// 初始化组件
        /// </summary>
        private void InitWeight()
        {
            // Widgets are found by name in the prefab; slot 0 uses the names ending in _1 and slot
            // 1 those ending in _2.
            sendedTime = Label("Label_SendedTime");
            introduction = Label("Label_Introduction");
            for (int i = 0; i < rewardIconTable.Count; i++)
            {
                rewardIconTable[i].rewardObject = Sprite(string.Format("Sprite_Reward_{0}", i + 1)).gameObject;
                rewardIconTable[i].rewardSprite = Sprite(string.Format("Sprite_RewardIcon_{0}", i + 1));
                rewardIconTable[i].rewardNum = Label(string.Format("Label_RewardNum_{0}", i + 1));
            }

            // The click handler is attached only when the row's window object exists.
            if (mWndObject)
            {
                UIEventListener.Get(mWndObject).onClick += OnClickMailItem;
            }
        }

        /// <summary>
        /// 打开一个邮件访问
        /// </summary>
        /// <param name="go"></param>
        private void OnClickMailItem(GameObject go)
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
            if (itemMailData != null)
            {
                Window<WndMailIntroduction>.Instance.ShowMailIntroduction(itemMailData, this);
            }
        }

        private void ShowItemIcon(PB.item_mail data)
        {
            Dictionary<string, int> rewards = GetIconInfo(data);
            // Every slot is hidden first, so slots filled by an earlier refresh with more rewards
            // do not stay visible.
            rewardIconTable.ForEach(delegate(RewardIcon rewardIconItem)
           {
               rewardIconItem.rewardObject.SetActive(false);
           });
            int index = 0;
            using (var rewrdIcon = rewards.GetEnumerator())
            {
                while (rewrdIcon.MoveNext())
                {
                    // Filling stops once both slots are used, and any further rewards are not
                    // shown. Entries take slots in the dictionary's enumeration order.
                    if (index > rewardIconTable.Count - 1)
                    {
                        break;
                    }
                    rewardIconTable[index].rewardObject.gameObject.SetActive(true);
                    rewardIconTable[index].rewardSprite.spriteName = rewrdIcon.Current.Key;
                    // The amount gets an X prefix, so 50 gold reads X50.
                    rewardIconTable[index].rewardNum.text = "X" + rewrdIcon.Current.Value;
                    index++;
                }
            }
        }

        /// <summary>
        /// Widgets of one reward slot: rewardObject toggles the whole slot, rewardSprite shows the
        /// icon named by the reward key, and rewardNum shows the amount.
        /// </summary>
        public class RewardIcon
        {
            public GameObject rewardObject;
            public UISprite rewardSprite;
            public UILabel rewardNum;

        }
    }
}
