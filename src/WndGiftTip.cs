/*
 * Shows a gift prompt with a title and content, an optional view of the gift's items, and a
 * confirm button that grants them. Clicks are routed by button name. Confirm plays a sound, grants
 * every item in the player's Items list, hands the IDs and counts to WndGetGoods for display, and
 * closes. The mail button hides itself, shows the gift widget and builds one entry per item. After
 * the gift is granted, a PlayerPrefs flag named GetGift is set to 1.
 */
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class WndGiftTip : Window<WndGiftTip>
    {
        public override string PrefabName
        {
            get { return "WndGiftTip"; }
        }

        private GameObject mButtonModule1Yes;
        private UILabel mLabelHeadTitle;
        private UILabel mLabelContent;
        private UILabel mLabelModule1Yes;
        //礼包
        private UIWidget mWidgetGift;
        private UIButton mButtonMail;
        private UITable mTableGift;

        protected override bool OnOpen()
        {
            RegisterControl();
            return base.OnOpen();
        }

        private void RegisterControl()
        {
            mLabelHeadTitle = Label("Label_Title");
            mLabelContent = Label("Label_Content");
            mLabelModule1Yes = Label("Label_Module1Yes");
            mWidgetGift = UWidget("Widget_gift");
            mButtonMail = UButton("Button_Mail");
            mTableGift = Table("Table_Gift");
            // The gift list starts hidden and is revealed only by the mail button.
            mWidgetGift.gameObject.SetActive(false);
        }

        /// <summary>
        /// 显示该窗口
        /// </summary>
        protected override bool OnShow()
        {
            // Returns true directly without calling base.OnShow.
            return true;
        }

        /// <summary>
        /// 设置文字描述
        /// </summary>
        /// <param name="promptBoxTitle">标题</param>
        /// <param name="promptBoxContent">内容</param>
        public void SetContent(string promptBoxTitle, string promptBoxContent)
        {
            mLabelHeadTitle.text = promptBoxTitle;
            mLabelContent.text = promptBoxContent;
        }

        /// <summary>
        /// 关闭该窗口
        /// </summary>
        protected override bool OnClose()
        {
            return base.OnClose();
        }

        /// <summary>
        /// 点击事件
        /// </summary>
        /// <param name="go">点击的物体</param>
        protected override void OnClicked(GameObject go)
        {
            string _name = go.name;
            switch (_name)
            {
                case "Button_Close":
                    ClickClose();
                    break;

                case "Button_Mail":
                    ClickGiftMail();
                    break;

                case "Button_Module1_Yes"://点击按钮 确定
                    ClickModule1Yes();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 点击确定按钮
        /// </summary>
        private void ClickModule1Yes()
        {
            //播放音乐
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
            GetGift();
            Close();
        }

        /// <summary>
        /// 点击取消按钮
        /// </summary>
        private void ClickClose()
        {
            //播放音乐
            Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
            Close();
        }

        /// <summary>
        /// 点击查看礼包
        /// </summary>
        private void ClickGiftMail()
        {
            //播放音乐
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
            // The mail button hides itself, so it cannot be pressed again while the gift list is
            // showing.
            mButtonMail.gameObject.SetActive(false);
            mWidgetGift.gameObject.SetActive(true);
            ShowGift();
        }

        private void ShowGift()
        {
            foreach (var info in Singleton<GameDataManager>.Instance.Player.Items)
            {
                ITEM_MAP _t = DataContainer<string, ITEM_MAP>.Instance[info.ID];
                // Items of type 0 become weapon entries with no count. Every other type becomes a
                // goods entry showing the item's Number.
                if (_t.TypeValue == 0u)
                {
                    Item_Weapon _item = new Item_Weapon(this, mTableGift.gameObject, null, info.ID);
                }
                else
                {
                    // Entries are created as children of mTableGift and are not kept in a field.
                    // Reposition then lays them out.
                    ItemGoods _item = new ItemGoods(this, mTableGift.gameObject, null, info.ID, (int)info.Number);
                }
            }
            mTableGift.Reposition();
        }

        private delegate void OnModule1YesButtonClickEvent();
        private OnModule1YesButtonClickEvent OnModule1YesButtonClick;

        private void GetGift()
        {
            List<string> _ids = new List<string>();
            List<int> _counts = new List<int>();
            foreach (ItemInitialInfo info in Singleton<GameDataManager>.Instance.Player.Items)
            {
                _ids.Add(info.ID);
                _counts.Add((int)info.Number);
                // Each item is added to the player's data through AddItemMap as it is collected.
                Singleton<GameDataManager>.Instance.AddItemMap(info.ID, info.Number);
            }
            // Both lists go to WndGetGoods in parallel, so index i in each list refers to the same
            // item.
            Window<WndGetGoods>.Instance.Push(_ids, _counts);
            // Set after the items are granted. PlayerPrefs keeps the value between sessions.
            PlayerPrefs.SetInt("GetGift", 1);
        }
    }
}
