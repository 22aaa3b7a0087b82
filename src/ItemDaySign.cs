/*
 * A cell in a monthly sign-in grid. It looks up the item for an id and shows its icon, quality
 * frame, day number and an optional VIP doubling label. It then shows or hides the check mark and
 * the can-sign marker by sign state. A cell in the CanSign state, or any cell whose icon is
 * clicked, pushes its details to WndMonthSign and registers SignSuccess as that window's callback,
 * so the window acts on whichever cell called it last. SignSuccess marks the cell signed and
 * pushes the new state back.
 */
using UnityEngine;

namespace BeldeVia
{
    public class ItemDaySign : WindowItem
    {
        public override string PrefabName { get { return "ItemDaySign"; } }

        private int num;

        private UISprite mIcon;
        private UISprite mQuality;
        private UISprite mCheck;
        private UILabel mLabelIndex;
        private UILabel mLabelVIP;
        private Deploy.MonthAward awardinfo;
        private UISprite mSpriteCansign;

        public ItemDaySign(WindowBase Owner, GameObject parent, string rename)
            : base(Owner, parent, rename)
        {
            mIcon = Sprite("Sprite_Icon");
            mQuality = Sprite("Sprite_Quality");
            mCheck = Sprite("Sprite_check");
            mLabelIndex = Label("Label_Index");
            mLabelVIP = Label("Label_VIP");
            mSpriteCansign = Sprite("Sprite_CanSign");
            
        }

        private BeldeVia.Deploy.ITEM_MAP data;
        /// <summary>
        /// Call this once before any click, because OnClicked and SignSuccess read data, num and
        /// awardinfo set here. The day index is kept only as label text and is parsed back from it
        /// each time it is sent to the window.
        /// </summary>
        public void SetSignInfo(string itemid,int num,SignState cansign,int index, Deploy.MonthAward award)
        {
            awardinfo = award;
            this.num = num;
            data = DataContainer<string, Deploy.ITEM_MAP>.Instance.Items[itemid];
            this.signstate = cansign;
            mLabelIndex.text = index.ToString();
            mQuality.spriteName = WndLuckDraw.GetQualitySpriteName(data);
            mIcon.spriteName = data.IconValue;
            // VipDouble 0 means no doubling; any other value is the VIP level shown, e.g. 3 gives
            // "VIP3 X2". The label is only hidden here, never re-shown.
            if(award.VipDouble==0)
            {
                mLabelVIP.gameObject.SetActive(false);
            }
            else
            {
                mLabelVIP.text = string.Format("VIP{0} X2", award.VipDouble);
            }
            // Only the Signed state keeps the check mark visible, and every state except CanSign
            // hides the can-sign marker.
            if (signstate != SignState.Signed)
                mCheck.gameObject.SetActive(false);
            if(signstate==SignState.CanSign)
            {
                Window<WndMonthSign>.Instance.SetSignInfo(data.ID, num,signstate, int.Parse(mLabelIndex.text),awardinfo);
                Window<WndMonthSign>.Instance.GetAction = SignSuccess;
            }
            else
                mSpriteCansign.gameObject.SetActive(false);
            
        }
        private BeldeVia.SignState signstate = SignState.CannotSign;
        protected override void OnClicked(GameObject go)
        {
            if (go.name == "Sprite_Icon")
            {
                WndEquipDetail.Instance.Show();
                WndEquipDetail.Instance.InitPanel(data, go.transform.position, new Vector2(80f, 80f), 0, false);
                Window<WndMonthSign>.Instance.SetSignInfo(data.ID, num, signstate, int.Parse(mLabelIndex.text), awardinfo);
                Window<WndMonthSign>.Instance.GetAction = SignSuccess;
            }
        }

        private void SignSuccess()
        {
            mCheck.gameObject.SetActive(true);
            mSpriteCansign.gameObject.SetActive(false);
            // The state must be Signed before it is pushed to the window, so the window sees the
            // cell as already signed.
            this.signstate = SignState.Signed;
            Window<WndMonthSign>.Instance.SetSignInfo(data.ID, num, signstate, int.Parse(mLabelIndex.text), awardinfo);
        }
    }
}
