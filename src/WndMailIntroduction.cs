/*
 * Shows the detail popup for one mail and lets the player claim it. ShowMailIntroduction stores
 * the record and the list row, opens the window if needed, looks up its widgets and fills them.
 * The reward icons come from the row's GetIconInfo. A successful read reply marks the mail read,
 * has WndMail grant its rewards and then remove it from the list, and hides the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using Client;

namespace BeldeVia
{
    public class WndMailIntroduction : Window<WndMailIntroduction>
    {
        public override string PrefabName
        {
            get
            {
                return "WndMailIntroduction";
            }
        }

        /// <summary>
        /// Number of reward icon slots in the prefab; extra rewards are not shown.
        /// </summary>
        private const int AWARD_ICON_NUM = 2;
        List<awardIconItem> awardItems = new List<awardIconItem>();
        UILabel theme;
        UILabel sender;
        UILabel myName;
        UILabel content;
        UILabel senderName;
        UILabel sendedTime;
        UILabel receiveLabel;
        UIButton receiveButton;

        PB.item_mail itemMailData;
        /// <summary>
        /// The list row that opened the popup; its GetIconInfo turns the mail into icon names and
        /// counts.
        /// </summary>
        ItemMail item;

        public void ShowMailIntroduction(PB.item_mail data, ItemMail item)
        {
            itemMailData = data;
            this.item = item;

            if (!Exist)
            {
                // Open runs before InitWeight because the widget lookups need the window's prefab
                // to exist.
                Open(false);
            }

            InitWeight();
            RefreshPanel();

            if (!IsVisible)
            {
                Show();
            }
        }

        #region event
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Receive":
                    // A mail already marked read sends no request, so a repeated click cannot
                    // claim twice.
                    if(itemMailData.is_read == false)
                    {
						Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                        Singleton<AccountDataManager>.Instance.RequestReadMail(
                            new List<uint>(){ itemMailData.db_mail_id }, ReceiveReadedMailReply);
                    }
                    break;
                case "Button_Close":
					Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
                    Hide();
                    break;
            }
        }
        #endregion

        #region method
        /// <summary>
        /// Slot widgets are found by 1-based names, so slot 0 is "Sprite_AwardIcon_1".
        /// </summary>
        private void InitWeight()
        {
            for (int i = 0; i < AWARD_ICON_NUM; i++)
            {
                awardIconItem awardItem = new awardIconItem();
                awardItem.awardIcon = Sprite(string.Format("Sprite_AwardIcon_{0}", i + 1));
                awardItem.awardNum = Label(string.Format("Label_AwardNum_{0}", i + 1));

                awardItems.Add(awardItem);
            }

            theme = Label("Label_Theme");
            sender = Label("Label_Sender");
            myName = Label("Label_MyName");
            content = Label("Label_Content");
            senderName = Label("Label_SenderName");
            sendedTime = Label("Label_SendedTime");
            receiveLabel = Label("Label_Receive");
            receiveButton = UButton("Button_Receive");
        }

        private void RefreshPanel()
        {
            theme.text = Localization.Get("1000083") + itemMailData.title;
            sender.text = Localization.Get("1000084") + itemMailData.send_user_name;
            // Unlike the other labels, the player name itself is passed through Localization.Get.
            myName.text = Localization.Get(Singleton<GameDataManager>.Instance.PlayerName);
            content.text =  "    " + itemMailData.text;
            senderName.text = itemMailData.send_user_name;
            sendedTime.text = Helper.ConvertTimeStampToDate(itemMailData.send_time).ToString();

            ShowItemIcon();
        }

        private void ShowItemIcon()
        {
            Dictionary<string, int> ItemIcons = item.GetIconInfo(itemMailData);

            // All slots are hidden first so slots left over from an earlier mail do not show.
            awardItems.ForEach((awardItem) => { awardItem.awardIcon.gameObject.SetActive(false); });
            int j = 0;
            foreach (var item in ItemIcons)
            {
                // Fills slots in the dictionary's enumeration order and drops the rest, e.g. three
                // rewards fill two slots and lose the third.
                if (j > AWARD_ICON_NUM - 1)
                {
                    break;
                }
                awardItems[j].awardIcon.gameObject.SetActive(true);
                awardItems[j].awardIcon.spriteName = item.Key;
                awardItems[j].awardNum.text = "X" + item.Value.ToString();
                j++;
            }
        }
        #endregion

        #region receive reply
        void ReceiveReadedMailReply(PB.HC_READ_MAIL msg)
        {
            if (msg.result == (int)ErrorCode.ERR_SUCCEED)
            {
                // is_read is set first so the Button_Receive guard blocks a second request.
                itemMailData.is_read = true;
                if(Window<WndMail>.Exist)
                {
                    // ReadMailItem grants the rewards while the record is still in WndMail's
                    // table; RemoveMailItem then removes it and rebuilds the rows.
                    Window<WndMail>.Instance.ReadMailItem(itemMailData);
                    Window<WndMail>.Instance.RemoveMailItem(itemMailData);
                }
                Hide();
            }
        }
        #endregion

        #region inner class
        public class awardIconItem
        {
            public UISprite awardIcon;
            public UILabel awardNum;
        }
        #endregion
    }
}
