/*
 * An offer card in a time-limited shop activity. SetPayData fills in the name, price, currency and
 * discount and decides whether the buy button stays usable. It also creates one child cell per
 * gift under the items table. A non-repeatable offer is locked when its PlayerPrefs bought flag is
 * 1 or when the player already owns any gifted role or weapon. Buying pays with diamonds or
 * through CmBillingManager, and PurchaseSuccessCall grants the gifts, shows them in WndGetGoods
 * and sets the flag for non-repeatable offers.
 */
using PB;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public class ItemLimitTimeBuy : WindowItem
    {

        public override string PrefabName { get { return "ItemLimitTimeBuy"; } }

        private UILabel mLabelGiftname;
        private UILabel mLabelCost;
        private UISprite mSpriteCostType;
        private UITable mTabelItems;
        private UISprite mSpriteBuy;
        private UILabel mLabelSale;
        private UISprite mSpriteReset;
        private UISprite mSpriteSale;

        /// <summary>
        /// SetPayData sets this field, and the buy, reset and purchase handlers read it.
        /// </summary>
        private PB.item_time_pay paydate;
        /// <summary>
        /// The child cells are kept so OnDestroy can destroy them together with this card.
        /// </summary>
        List<ItemGoods> goodsList = new List<ItemGoods>();
        List<Item_Weapon>  WeaponitemList = new List<Item_Weapon>();
        public ItemLimitTimeBuy(WindowBase owner, GameObject parent, string rename)
            : base(owner, parent, rename)
        {
            mLabelCost = Label("Label_Cost");
            mLabelGiftname = Label("Label_GiftName");
            mTabelItems = Table("Table_Items");
            mSpriteBuy = Sprite("Sprite_Buy");
            mLabelSale = Label("Label_Sale");
            mSpriteCostType = Sprite("Sprite_CostType");
            mSpriteReset = Sprite("Sprite_reset");    
            mSpriteSale = Sprite("Sprite_Sale");
            // The reset sprite starts hidden, and SetPayData hides it again for repeatable offers.
            mSpriteReset.gameObject.SetActive(false);
        }
        public void SetPayData(PB.item_time_pay data)
        {           
            paydate = data;
            mLabelGiftname.text = Localization.Get(data.name);
            // is_repeat 1 marks an offer that can be bought again and again, so it skips the
            // bought flag and the ownership check.
            if (data.is_repeat == 1)
            {
                mSpriteReset.gameObject.SetActive(false);
                mLabelCost.text = data.cost.ToString();
                // cost_type 2 hides the currency icon and appends "$", e.g. cost 6 shows "6$".
                // OnClickBuy treats cost_type 1 as diamonds and every other type as SDK billing.
                if (data.cost_type == 2)
                {
                    mSpriteCostType.gameObject.SetActive(false);
                    mLabelCost.text += "$";
                }
                mLabelSale.text = data.discount.ToString() + "%";
            }
            else
            {
                // The key joins the activity window's current time label text with the offer id,
                // e.g. "LimitTimeBuy_<label>_<id>". A different label text reads a separate flag,
                // so the offer is buyable again.
                if (PlayerPrefs.GetInt("LimitTimeBuy_" + Window<WndActivityLimitTimeBuy>.Instance.LabelTime.text + "_" + data.id, 0) == 1)
                {
                    mSpriteBuy.GetComponent<BoxCollider>().enabled = false;
                    mLabelCost.text = Localization.Get("1000076");
                    mSpriteCostType.gameObject.SetActive(false);
                    mSpriteSale.gameObject.SetActive(false);
                }
                else if (AreadyHaveRoleorWeapon(data))
                {
                    mSpriteBuy.GetComponent<BoxCollider>().enabled = false;
                    mLabelCost.text = Localization.Get("1000076");
                    mSpriteCostType.gameObject.SetActive(false);
                    mSpriteSale.gameObject.SetActive(false);
                }
                else
                {
                    mLabelCost.text = data.cost.ToString();
                    if (data.cost_type == 2)
                    {
                        mSpriteCostType.gameObject.SetActive(false);
                        mLabelCost.text += "$";
                    }
                }

                
                mLabelSale.text = data.discount.ToString() + "%";
            }

            foreach (var v in data.gift)
            {
                // goods_type 2 and 3 create item cells with counts; any other type creates weapon
                // cells, which get no count.
                if (data.goods_type == 3 || data.goods_type == 2)
                {
                    ItemGoods itemgood = new ItemGoods(this, mTabelItems.gameObject, null, v.id, (int)v.num);
                    goodsList.Add(itemgood);
                }
                else
                {
                    Item_Weapon itemweapon = new Item_Weapon(this, mTabelItems.gameObject, null, v.id);
                    WeaponitemList.Add(itemweapon);
                }
            }
        }

        /// <summary>
        /// Returns true if any gift id matches a role or weapon the player owns, and false for an
        /// empty gift list. The loop keeps running after a match.
        /// </summary>
        private bool AreadyHaveRoleorWeapon(item_time_pay data)
        {
            bool AreadyHave = false;

            foreach (var v in data.gift)
            {
                if (Singleton<GameDataManager>.Instance.AreadyHaveRoleByBagId(v.id) ||
                    Singleton<GameDataManager>.Instance.AreadyHaveWeaponByBagId(v.id))
                {
                    AreadyHave = true;
                }
            }
            return AreadyHave;
        }

        protected override void OnClicked(GameObject go)
        {
            if (go.name == "Sprite_Buy")
            {
                OnClickBuy();
            }
            if (go.name == "Sprite_reset")
            {
                // This clears only the bought flag; the card's text and collider stay as they are
                // until SetPayData runs again.
                PlayerPrefs.SetInt("LimitTimeBuy_" + Window<WndActivityLimitTimeBuy>.Instance.LabelTime.text + "_" + paydate.id, 0);
            }
        }

        protected override void OnDestroy()
        {
            // Destroys every child cell that SetPayData created and re-lays out the table so the
            // emptied rows collapse.
            foreach (var v in goodsList)
            {
                v.Destroy();
            }
            goodsList.Clear();
            foreach(var v in WeaponitemList)
            {
                v.Destroy();
            }
            WeaponitemList.Clear();
            mTabelItems.Reposition();
        }

        private void OnClickBuy()
        {
            if (paydate.cost_type == 1)
            {
                Singleton<GameDataManager>.Instance.CostDiamond(paydate.cost,
                    new Action(PurchaseSuccessCall), new Action(PurchaseSuccessCall));
            }
            else
            {
                // billingSucceed is a static slot, so the card clicked most recently receives the
                // billing success callback.
                CmBillingManager.billingSucceed = new Action(PurchaseSuccessCall);
                CmBillingManager.Billing(paydate.sdk_num);
            }
        }
        private void PurchaseSuccessCall()
        {
            List<string> nameList = new List<string>();
            List<int> countList = new List<int>();
            foreach (item_pay_gift gift in paydate.gift)
            {
                Singleton<GameDataManager>.Instance.AddItemMap(gift.id, gift.num);

                nameList.Add(gift.id);
                countList.Add((int)gift.num);
            }
            Window<WndGetGoods>.Instance.Push(nameList, countList, false);
            // Only non-repeatable offers record the purchase, and they lock the card the same way
            // as the already-bought branch of SetPayData.
            if(paydate.is_repeat != 1)
            {
                PlayerPrefs.SetInt("LimitTimeBuy_" + Window<WndActivityLimitTimeBuy>.Instance.LabelTime.text + "_" + paydate.id, 1);
                mSpriteBuy.GetComponent<BoxCollider>().enabled = false;
                mLabelCost.text = Localization.Get("1000076");
                mSpriteCostType.gameObject.SetActive(false);
                mSpriteSale.gameObject.SetActive(false);
            }
        }
    }
}
