/*
 * Abstract base for an item widget that carries one data value of type T. The constructor stores
 * the data, looks up the shared icon sprite, quality sprite and count label by child name, then
 * calls the subclass's RegisterControl. Clicks on the child named Button_GoodsClick are routed to
 * the subclass's ClickGoods. Subclasses supply the count display, setup and click behaviour.
 */
using UnityEngine;
using BeldeVia;

/// <summary>
/// 道具UI基类
/// </summary>

namespace BeldeVia
{
    public abstract class BaseGoods<T> : WindowItem
    {
        public BaseGoods(T data, WindowBase owner, GameObject parent, string rename)
            : base(owner, parent, rename)
        {
            // Data is assigned before either registration call so that RegisterControl can read
            // it.
            this.data = data;
            RegisterDefaultControl();
            // This runs inside the base constructor, so the subclass's own constructor body has
            // not run yet when RegisterControl executes.
            RegisterControl();
        }
     
        public T Data
        {
            get { return data; }
        }

        protected T data;

        /// <summary>
        /// child need to override the default function;
        /// </summary>
        protected abstract void RegisterControl();

        private const string GOODSICON = "Sprite_GoodsIcon";
        private const string GOODSCOUNT = "Label_GoodsCount";
        private const string GOODSQUALITY = "Sprite_GoodsQuality";
        private const string GOODSCLICK = "Button_GoodsClick";

        protected UISprite mSpriteGoodsIcon;
        protected UISprite mSpriteGoodsQuality;
        protected UILabel mLabelGoodsCount;

        private void RegisterDefaultControl()
        {
            mSpriteGoodsIcon = Sprite(GOODSICON);
            mSpriteGoodsQuality = Sprite(GOODSQUALITY);
            mLabelGoodsCount = Label(GOODSCOUNT);
        }

        public virtual void SetGoodsData(T data)
        {
            this.data = data;
        }

        /// <summary>
        /// Update goods count
        /// </summary>
        public abstract void UpdateGoodsCount(uint count);

        public abstract void InitGoods(params object[] @params);

        protected override void OnClicked(GameObject go)
        {
            string goName = go.name;
            // Clicks on any other child are ignored here.
            if (goName.Equals(GOODSCLICK))
            {
                ClickGoods();
                return;
            }            
        }

        protected abstract void ClickGoods();
    }
}
