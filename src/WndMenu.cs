/*
 * Main-city top bar window, kept as a lazily created static singleton. OnOpen looks up its labels,
 * sprites and buttons, subscribes to the RefreshWndMenu message and paints every field once.
 * Refresh repaints currencies, level, experience, VIP and the two red-dot sprites from
 * GameDataManager and the store and achievement windows, and any RefreshWndMenu message triggers
 * it while the window object exists. Update repaints only the energy label, whenever an outside
 * caller ticks it. Button clicks play a sound and open or switch to other windows, and the
 * subscription is dropped on close.
 */
using UnityEngine;

namespace BeldeVia
{
    // Main-city top bar: currencies, energy, level, VIP and the account/store/luck-draw entries
    public class WndMenu : WindowT
    {
        /// <summary>
        /// Backing field for Instance. The first access creates the object and also hands it to the
        /// inherited msInstance field.
        /// </summary>
        private static WndMenu mInstance;
        public static WndMenu Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new WndMenu();
                    mInstance.msInstance = mInstance;
                }
                return mInstance;
            }
        }

        /// <summary>
        /// True only once the prefab object exists. The static instance alone does not count,
        /// because Instance creates it on demand.
        /// </summary>
        public static new bool Exist
        {
            get { return (mInstance != null) && (mInstance.WndObject != null); }
        }

        /// <summary>
        /// Clearing mInstance makes the next Instance access build a fresh window object.
        /// </summary>
        protected override void SetInstanceNull()
        {
            mInstance = null;
            base.SetInstanceNull();
        }

        public override string PrefabName { get { return "WndMenu"; } }

        private UILabel mLabelGold;
        private UILabel mLabelDiamond;
        private UILabel mLabelAchievementCoin;
        private UILabel mLabelPvpCoin;
        private UILabel mLabelPower;
        private UILabel mLabelLevel;
        private UILabel mLabelExp;
        private UILabel mLabelName;
        private UILabel mLabelVip;
        private UISprite mSpriteAchievementPoint;
        private UISprite mSpritePayPoint;

        protected override bool OnOpen()
        {
            mLabelGold = Label("Label_Gold");
            mLabelDiamond = Label("Label_Diamond");
            mLabelAchievementCoin = Label("Label_AchievementCoin");
            mLabelPvpCoin = Label("Label_PvpCoin");
            mLabelPower = Label("Label_Power");
            mLabelLevel = Label("Label_Level");
            mLabelExp = Label("Label_Exp");
            mLabelName = Label("Label_Name");
            mLabelVip = Label("Label_Vip");
            mSpriteAchievementPoint = Sprite("Sprite_AchievementPoint");
            mSpritePayPoint = Sprite("Sprite_PayPoint");
            // Each name is registered through UButton, and OnClicked tells the buttons apart by
            // GameObject name.
            foreach (string b in new string[] { "Button_Head", "Button_Vip", "Button_Store", "Button_AddGold", "Button_AddDiamond", "Button_Power", "Button_LuckDraw" })
            {
                UButton(b);
            }
            // The handler is registered here and removed in OnClose, so each open and close cycle
            // keeps exactly one subscription.
            Singleton<MsgManager>.Instance.Register("RefreshWndMenu", OnMessage);
            Refresh();
            return base.OnOpen();
        }

        protected override bool OnClose()
        {
            Singleton<MsgManager>.Instance.Unregister("RefreshWndMenu", OnMessage);
            return base.OnClose();
        }

        private void OnMessage(Message msg)
        {
            // The labels belong to the window object, so the Exist check stops a late message from
            // repainting after that object is gone.
            if (msg.Name == "RefreshWndMenu" && Exist)
            {
                Refresh();
            }
        }

        private void Refresh()
        {
            UpdatePlayerGold();
            UpdatePlayerDiamond();
            UpdatePlayerAchievementCoin();
            UpdatePlayerPvpCoin();
            UpdatePlayerLevelInfo();
            PlayerVipLevelUp();
            ShowAchievementPoint();
            ShowPayPoint();
        }

        /// <summary>
        /// WndMenu is built with new, not as a component, so this runs only when some caller passes
        /// a tick. It writes energy as current/max, for example 35/120, and does nothing while the
        /// window is closed.
        /// </summary>
        public void Update(float fTick)
        {
            if (Exist)
            {
                mLabelPower.text = PlayerPowerManager.Instance.PlayerPower + "/" + PlayerPowerManager.Instance.PlayerPowerMax;
            }
        }

        public void UpdatePlayerGold()
        {
            mLabelGold.text = Singleton<GameDataManager>.Instance.PlayerGold.ToString();
        }

        public void UpdatePlayerDiamond()
        {
            mLabelDiamond.text = Singleton<GameDataManager>.Instance.PlayerDiamond.ToString();
        }

        public void UpdatePlayerAchievementCoin()
        {
            mLabelAchievementCoin.text = Singleton<GameDataManager>.Instance.PlayerAchievementCoin.ToString();
        }

        public void UpdatePlayerPvpCoin()
        {
            mLabelPvpCoin.text = Singleton<GameDataManager>.Instance.PlayerPvpCoin.ToString();
        }

        /// <summary>
        /// Level and experience come from the Player entity, while the name comes from
        /// GameDataManager directly. The experience label reads CurrentExp over Exp, for example
        /// 40/300.
        /// </summary>
        public void UpdatePlayerLevelInfo()
        {
            PlayerDataEntity player = Singleton<GameDataManager>.Instance.Player;
            mLabelName.text = Singleton<GameDataManager>.Instance.PlayerName;
            mLabelLevel.text = "Lv." + player.CurrentLevel;
            mLabelExp.text = player.CurrentExp + "/" + player.Exp;
        }

        public void PlayerVipLevelUp()
        {
            mLabelVip.text = "VIP " + Singleton<GameDataManager>.Instance.CurVipLevel;
        }

        public void ShowAchievementPoint()
        {
            // The red dot follows WndAccountAchievement.HaveCanGetAchievement each time Refresh
            // runs.
            mSpriteAchievementPoint.gameObject.SetActive(WndAccountAchievement.HaveCanGetAchievement);
        }

        public void ShowPayPoint()
        {
            // The dot shows if either flag on WndDiamondGoldStore is set.
            mSpritePayPoint.gameObject.SetActive(WndDiamondGoldStore.HaveNewUnLockDiscountBag || WndDiamondGoldStore.HaveNewUnLockSpecialStore);
        }

        public void ClickPlayerVip()
        {
            // The store home is hidden rather than closed before WndVip opens on top.
            if (Window<WndStoreHome>.Exist)
            {
                Window<WndStoreHome>.Instance.Hide();
            }
            Window<WndVip>.Instance.Open(true);
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Head":
                    // Acts only when the account window already exists but is hidden. It then
                    // hides the main window, passes false to UIManager's current-window setter,
                    // shows the account window and calls Init on it.
                    if (WndAccount.Exist && !WndAccount.Instance.IsVisible)
                    {
                        Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                        WndMain.Instance.Hide();
                        Singleton<UIManager>.Instance.SetCurrentShowWindowObj(false);
                        WndAccount.Instance.Show();
                        WndAccount.Instance.Init();
                    }
                    break;
                case "Button_Vip":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                    ClickPlayerVip();
                    break;
                case "Button_Store":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                    Window<WndStoreHome>.Instance.OpenAndShow();
                    break;
                case "Button_AddGold":
                    OpenStore(EStoreGoodsType.Gold);
                    break;
                case "Button_AddDiamond":
                    OpenStore(EStoreGoodsType.Diamond);
                    break;
                case "Button_Power":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                    Window<WndPlayerPower>.Instance.OpenAndShow();
                    break;
                case "Button_LuckDraw":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                    Window<WndLuckDraw>.Instance.OpenAndShow();
                    break;
            }
        }

        private void OpenStore(EStoreGoodsType type)
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
            // Builds the store home without showing it when it is absent, then sets
            // WndDiamondGoldStore's show type to gold or diamond.
            if (!Window<WndStoreHome>.Exist)
            {
                Window<WndStoreHome>.Instance.Open(false);
            }
            Window<WndDiamondGoldStore>.Instance.SetShowType(type);
        }
    }
}
