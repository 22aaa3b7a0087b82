/*
 * Shows the player's mailbox as a scrolling list and grants mail rewards locally once the server
 * confirms a read. OnShow requests a batch of mails. The reply fills mailDataTable, builds a small
 * pool of ItemMail views and hands them to the loop drag, which rebinds them by index through
 * BindMailData. Claiming one mail (via RemoveMailItem and ReadMailItem) or all mails (via
 * ReadAllMail) runs HandleMail on each record, which adds gold, diamonds, power and items to
 * GameDataManager and queues them in WndGetGoods.
 */
using UnityEngine;
using Client;
using System.Collections.Generic;

namespace BeldeVia
{
    public class WndMail : Window<WndMail>
    {
        /// <summary>
        /// Pooled row views given to the loop drag; only a few exist, however many mails are
        /// loaded.
        /// </summary>
        private List<WindowItem> itemMailTable = new List<WindowItem>();
        /// <summary>
        /// Mail records in list order; a loop drag index is an index into this list.
        /// </summary>
        private List<PB.item_mail> mailDataTable = new List<PB.item_mail>();

        private UILoopDrag mailLoopDrag;
        private UIButton buttonReceiveAll;
        private int requestNum;
        public override string PrefabName
        {
            get
            {
                return "WndMail";
            }
        }

        protected override bool OnShow()
        {
            mailLoopDrag = LoopDrag("LoopDrag_MailList");
            buttonReceiveAll = UButton("Button_ReceiveAll");
            buttonReceiveAll.gameObject.SetActive(false);
            // Requests six screens' worth of mails, e.g. a display count of 5 asks for 30.
            requestNum = mailLoopDrag.mDisplayCount * 6;
            Singleton<AccountDataManager>.Instance.RequestUpdateMailData(requestNum, RecieveDataComplete); 
            return base.OnShow();
        }

        protected override bool OnHide()
        {
            // The pooled rows and data are dropped here, so the next OnShow starts from an empty
            // table before RecieveDataComplete appends.
            ClearMailItem();
            mailDataTable.Clear();
            // The callback is detached before Destroy so the loop drag cannot call BindMailData on
            // a closed window.
            mailLoopDrag.onItemDragChange = null;
            mailLoopDrag.Destroy();
            return base.OnHide();
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Return":
                    {
                        if (WndMain.Exist)
                        {
                            // The red dot stays on only while unclaimed mails remain in the table.
                            WndMain.Instance.SetMailRedDotEnabled(mailDataTable.Count > 0);
                        }
						Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
                        UIHelper.ActionModelArcBall(true);
                        Close();
                        WndMain.Instance.Show();
                    }
                    break;
                case "Button_ReceiveAll":
					Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                     // Every loaded mail id goes out in one request; rewards are granted only in
                     // ReadAllMail after the server replies.
                     List<uint> mailIDs = new List<uint>();
                    for (int i = 0; i < mailDataTable.Count; i++)
                    {
                        mailIDs.Add(mailDataTable[i].db_mail_id);
                    }
                    Singleton<AccountDataManager>.Instance.RequestReadMail(mailIDs, ReadAllMail); break;
            }
        }

        public void RemoveMailItem(PB.item_mail item)
        {
            mailDataTable.Remove(item);
            // Hides "receive all" once the last mail is taken out.
            bool haveUnGetData = mailDataTable.Count == 0 ? false : true; //有没有没有领取的数据
            buttonReceiveAll.gameObject.SetActive(haveUnGetData);
            // The row pool is rebuilt from the shortened table so indices stay in line with
            // mailDataTable.
            ClearMailItem();
            CreateItemMailTable();
        }

        public void ReadMailItem(PB.item_mail mailItem)
        {
            HandleMail(mailItem);
        }

        /// <summary>
        /// On success every remaining mail's rewards are granted before the table is emptied; on
        /// any other result nothing changes and the button stays visible.
        /// </summary>
        public void ReadAllMail(PB.HC_READ_MAIL msg)
        {
            if (msg.result == (int)ErrorCode.ERR_SUCCEED) //读取邮件
            {
                for (int i = 0; i < mailDataTable.Count; i++)
                {
                    HandleMail(mailDataTable[i]);
                }
                mailDataTable.Clear();
                ClearMailItem();
                buttonReceiveAll.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Appends rather than replaces, so it relies on OnHide having cleared the table.
        /// </summary>
        private void RecieveDataComplete(PB.HC_GET_MAIL msg)
        {
            mailDataTable.AddRange(msg.mail);

            CreateItemMailTable();
            buttonReceiveAll.gameObject.SetActive(msg.mail.Count == 0 ? false : true);
        }

        private void CreateItemMailTable()
        {
            int mailCount = mailDataTable.Count;
            for(int i = 0; i < mailCount; i++)
            {
                // Stops once i passes the display count, so at most mDisplayCount + 1 rows are
                // created, e.g. 5 visible gives rows for indices 0 to 5.
                if (i > mailLoopDrag.mDisplayCount) { break; }
                ItemMail itemMail = new ItemMail(this, mailLoopDrag.gameObject, null, mailDataTable[i]);
                itemMailTable.Add(itemMail);
            }
            // The loop drag gets the full mail count, so it can scroll over every record while
            // reusing the few pooled rows.
            mailLoopDrag.Init(itemMailTable, mailCount);
            mailLoopDrag.onItemDragChange = BindMailData;
        }

        void BindMailData(GameObject parent, WindowItem item, int index)
        {
            ItemMail itemMail = item as ItemMail;
            // Indices outside the table leave the recycled row showing its earlier content.
            if (index >= 0 && index < mailDataTable.Count)
            {
                itemMail.RefreshPanel(mailDataTable[index]);
            }
        }

        private void ClearMailItem()
        {
            for(int i = 0; i < itemMailTable.Count; i++)
            {
                itemMailTable[i].Destroy();
            }
            itemMailTable.Clear();
        }

        /// <summary>
        /// Each reward kind is pushed to the pickup window and added to the player's data only when
        /// positive, so a mail with only items skips the first three blocks.
        /// </summary>
        private void HandleMail(PB.item_mail data)
        {
            if (data.gold > 0)
            {
                Window<WndGetGoods>.Instance.Push("1", data.gold);
                Singleton<GameDataManager>.Instance.AddGold((uint)data.gold);
            }

            if(data.diamond > 0)
            {
                Window<WndGetGoods>.Instance.Push("2", data.diamond);
                Singleton<GameDataManager>.Instance.AddDiamond((uint)data.diamond);
            }

            if(data.power > 0)
            {
                Window<WndGetGoods>.Instance.Push("3", data.power);
                // Power is added through the item map with the same "3" key used for its pickup
                // entry.
                Singleton<GameDataManager>.Instance.AddItemMap("3", (uint)data.power); 
            }
            if (data.item.item.Count > 0)
            {
                List<PB.item_item> itemList = data.item.item;
                Dictionary<string, BeldeVia.Deploy.ITEM_MAP> itemMapTable = DataContainer<string, BeldeVia.Deploy.ITEM_MAP>.Instance.Items;
                for(int i = 0; i < itemList.Count; i++)
                {
                    // Item ids arrive as bytes and become string keys; an id missing from the
                    // ITEM_MAP table is skipped with no pickup and no grant.
                    string id = Helper.ConvertByteArrayToStringForProtocolBuffer(itemList[i].id);
                    if (itemMapTable.ContainsKey(id))
                    {
                        BeldeVia.Deploy.ITEM_MAP item = itemMapTable[id];
                        Window<WndGetGoods>.Instance.Push(item.ID, itemList[i].num);
                        Singleton<GameDataManager>.Instance.AddItemMap(item.ID, (uint)itemList[i].num);
                    }
                }
            }
        }
    }
}
