/*
 * A reward row for a payment-total activity. SetPayData compares the activity score with the row's
 * money threshold, picks the button text from a PlayerPrefs claimed flag and the score, and
 * creates one item cell per gift. Clicking Sprite_Get claims the gifts only once. A claimed row
 * does nothing, and a row below the threshold switches an open diamond store to its diamond tab.
 * Otherwise the gifts are added, shown in WndGetGoods, and the claimed flag is set.
 */
using PB;
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public class ItemPayGift : WindowItem
    {

        public override string PrefabName { get { return "ItemPayGift"; } }

        private UILabel mLabelGiftname;
        private UILabel mLabelGet;
        private UITable mTabelItems;
        private UISprite mSpriteGet;

        private PB.item_pay paydate;
        List<ItemGoods> goodsList = new List<ItemGoods>();
        public ItemPayGift(WindowBase owner, GameObject parent, string rename = null)
            : base(owner, parent, rename)
        {
            mLabelGet = Label("Label_Get");
            mLabelGiftname = Label("Label_GiftName");
            mTabelItems = Table("Table_Items");
            mSpriteGet = Sprite("Sprite_Get");
        }
        /// <summary>
        /// This is computed once in SetPayData, so a later score change is not seen until
        /// SetPayData runs again.
        /// </summary>
        private bool ScoreEnough;
        public void SetPayData(PB.item_pay data)
        {
            ScoreEnough = Window<WndActivityPayGift>.Instance.Score >= data.money;
            paydate = data;
            // The flag key joins the activity's Datetime with the row id: 0 means not yet claimed
            // and 1 means claimed.
            if (PlayerPrefs.GetInt("ItemPayCanGet_" + Window<WndActivityPayGift>.Instance.Datetime +"_"+ data.id, 0) == 0)
            {
                mLabelGet.text = Localization.Get("1150008");
                if (!ScoreEnough)
                    mLabelGet.text = Localization.Get("1480019");
            }
            else
            {
                mLabelGet.text = Localization.Get("1150009");
            }
            mLabelGiftname.text = Localization.Get(data.name);

            foreach (var v in data.gift)
            {
                ItemGoods itemgood = new ItemGoods(this, mTabelItems.gameObject, null, v.id, (int)v.num);
                goodsList.Add(itemgood);
            }
        }

        protected override void OnClicked(GameObject go)
        {
            if (go.name == "Sprite_Get")
            {
                OnClickGet();
            }
        }

        protected override void OnDestroy()
        {
            foreach (var v in goodsList)
            {
                v.Destroy();
            }
            goodsList.Clear();
            mTabelItems.Reposition();
        }

        private void OnClickGet()
        {
            if (PlayerPrefs.GetInt("ItemPayCanGet_" + Window<WndActivityPayGift>.Instance.Datetime + "_" + paydate.id, 0) == 1)
            {
                return;
            }
            // The store is switched only when it already exists; nothing is opened here.
            if (!ScoreEnough)
            {
                if (Window<WndDiamondGoldStore>.Exist)
                    Window<WndDiamondGoldStore>.Instance.SetShowType(EStoreGoodsType.Diamond);
                return;
            }
            List<string> nameList = new List<string>();
            List<int> countList = new List<int>();
            foreach (item_pay_gift gift in paydate.gift)
            {
                Singleton<GameDataManager>.Instance.AddItemMap(gift.id, gift.num);
                nameList.Add(gift.id);
                countList.Add((int)gift.num);
            }
            Window<WndGetGoods>.Instance.Push(nameList, countList, false);

            // Setting the flag after the grant makes the early return above block any second claim
            // for the same Datetime.
            PlayerPrefs.SetInt("ItemPayCanGet_" + Window<WndActivityPayGift>.Instance.Datetime + "_"+paydate.id, 1);
            mLabelGet.text = Localization.Get("1150009");
        }
    }
}
