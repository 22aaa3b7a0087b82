/*
 * Drives a game process through scripted click and frame commands, then checks the text listing it
 * prints of windows and labels for prices paid and goods granted. Each test builds a fresh
 * GameProcess past the tutorial, sometimes overriding saved values with WithInt, and disposes it
 * at the end of its using block. Most scripts are built by Cmds from the shared OpenStore prefix
 * plus the test's own steps, ending in a show whose listing the assertions search. The refused and
 * unpaid cases show 5000 gold and 300 diamonds left untouched, and the other figures are traced
 * from those starting amounts.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace BeldeVia.Tests
{
    // Store, real-money purchases, month card, discount bags, special store, VIP, luck draw and energy refill (jobs 51-58).
    public class StoreTests
    {
        /// <summary>
        /// Shared opening steps: the game runs 300 frames before the menu's store button is
        /// clicked, then 5 frames so the store window is up before the next click.
        /// </summary>
        private static readonly string[] OpenStore = { "frames 300", "click WndMenu/Button_Store", "frames 5" };

        /// <summary>
        /// Joins the step arrays in the order given and adds a trailing show, so every built script
        /// ends with a listing of the screen for the assertions to search; with no parts the script
        /// is just show.
        /// </summary>
        private static string[] Cmds(params string[][] parts)
        {
            List<string> all = new List<string>();
            foreach (string[] p in parts)
            {
                all.AddRange(p);
            }
            all.Add("show");
            return all.ToArray();
        }

        [Fact]
        public void BuyingGoldWithDiamondsInTheStoreGrantsTheGold()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                string output = game.Run(Cmds(OpenStore, new[] { "click WndStoreHome/Sprite_Gold", "frames 5", "click WndDiamondGoldStore/Button_PurchaseGoods", "frames 10" }));
                // Gold bought with diamonds: 5000 + 10000 = 15000 gold and 300 - 50 = 250
                // diamonds, with the reward popup showing the +10000 granted.
                Assert.Contains("Label_Gold \"15000\"", output);
                Assert.Contains("Label_Diamond \"250\"", output);
                Assert.Contains("Label_GoodsNum \"+10000\"", output);
            }
        }

        [Fact]
        public void RealMoneyDiamondsArriveWhenTheBillingAnswersPaid()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // TestPays is static, so it is set back to false right after the run;
                // UnpaidBillingGrantsNothing needs it false to get the not-paid answer. This test
                // calls RunHere where the others call Run.
                InAppBilling.TestPays = true;
                string output = game.RunHere(Cmds(OpenStore, new[] { "click WndStoreHome/Sprite_Diamond", "frames 5", "click WndDiamondGoldStore/Button_PurchaseGoods", "frames 10" }));
                InAppBilling.TestPays = false;
                // 300 + 60 bought; the 100 VIP points raise VIP 1 to 2, whose daily gift adds 10 more
                Assert.Contains("Label_Diamond \"370\"", output);
                Assert.Contains("Label_Vip \"VIP 2\"", output);
            }
        }

        [Fact]
        public void MonthCardPaysItsFirstDailyRewardAndHidesItsBuyButton()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // Unlike OpenStore, this prefix claims the first sign-in reward and closes its
                // windows before opening the store.
                string[] signFirst = { "click WndSign/Button_Sign#0", "frames 5", "click WndSign/Button_Close", "click WndGetGoods_Money/Button_Ok", "frames 5", "click WndMenu/Button_Store", "frames 5" };
                string output = game.Run(Cmds(new[] { "frames 300" }, signFirst, new[] { "click WndStoreHome/Sprite_Diamond", "frames 5", "click WndDiamondGoldStore/ItemDiamondGoldStore_DiscountCard/Button_PurchaseGoods", "frames 30" }));
                // Cuts the output at the last listing of the card item, and the assertion below
                // cuts again before the goods list, so only the card's own entry in the final show
                // is searched for a buy button; if ScrollView_GoodsList is absent, IndexOf gives
                // -1 and Substring throws, failing the test.
                string card = output.Substring(output.LastIndexOf("ItemDiamondGoldStore_DiscountCard"));
                Assert.Contains("Label_Diamond \"210\"", output);
                Assert.Contains("WndGetGoods_MonthCard", output);
                Assert.DoesNotContain("Button_PurchaseGoods", card.Substring(0, card.IndexOf("ScrollView_GoodsList")));
            }
        }

        [Fact]
        public void DiscountBagIsBoughtOnceForItsItems()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                string output = game.Run(Cmds(OpenStore, new[] { "click WndStoreHome/Sprite_Sale", "frames 5",
                    "click WndDiamondGoldStore/ItemDiamondGoldStore_DiscountBag/Button_PurchaseGoods", "frames 5",
                    "click WndDiscountBag_NormalItems/Button_Purchase", "frames 5", "click WndPromptBox/Button_Ok", "frames 10" }));
                // Only the last store listing, from the final show, must lack the bag; listings
                // from before the purchase still include it.
                string after = output.Substring(output.LastIndexOf("WndDiamondGoldStore"));
                // Bag traced: 5000 gold becomes 10000 and 300 diamonds become 240, and the Sniper
                // is among the items granted.
                Assert.Contains("Label_Gold \"10000\"", output);
                Assert.Contains("Label_Diamond \"240\"", output);
                Assert.Contains("Label_GoodsName \"Sniper\"", output);
                Assert.DoesNotContain("Starter Bag", after);
            }
        }

        [Fact]
        public void GoldBuysTheSupplyCrateAndTheMacheteBagWhosePageShowsTheWeapon()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // The show in the middle lists the supply crate's reward popup before its Ok is
                // clicked; the second one lists the weapon bag page before its purchase.
                string output = game.Run(Cmds(OpenStore, new[] { "click WndStoreHome/Sprite_Gold", "frames 5",
                    "click WndDiamondGoldStore/ItemDiamondGoldStore_NormalGoods[2]/Button_PurchaseGoods", "frames 10", "show",
                    "click WndGetGoods_Money/Button_Ok", "frames 5", "click WndGetGoods_Money/Button_Ok", "click WndDiamondGoldStore/Button_Return", "frames 5", "click WndStoreHome/Sprite_Sale", "frames 5",
                    "click WndDiamondGoldStore/ItemDiamondGoldStore_DiscountBag[1]/Button_PurchaseGoods", "frames 5", "show",
                    "click WndDiscountBag_WeaponRole/Button_Purchase", "frames 5", "click WndPromptBox/Button_Ok", "frames 10" }));
                Assert.Contains("Label_GoodsNum \"+3\"", GameProcess.Block(output, "WndGetGoods_Money"));
                // Gold traced: the crate takes 5000 down to 3000, and the Machete bag spends the
                // rest, so the last menu listing reads 0.
                Assert.Contains("Label_Gold \"3000\"", output);
                Assert.Contains("ShowWeaponModelCamera", GameProcess.Block(output, "WndDiscountBag_WeaponRole"));
                Assert.Contains("Label_GoodsName \"Machete\"", output);
                Assert.Contains("Label_Gold \"0\"", output.Substring(output.LastIndexOf("WndMenu")));
            }
        }

        [Fact]
        public void SpecialStoreSellsForEventCoins()
        {
            // Gives 60 event coins; SpecialStoreRefusesWithoutEventCoins runs the same script
            // without them.
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("SpecialCoin", 60))
            {
                string output = game.Run(Cmds(OpenStore, new[] { "click WndStoreHome/Sprite_Christmas", "frames 5", "click WndDiamondGoldStore/Button_PurchaseGoods", "frames 10" }));
                Assert.Contains("Label_GoodsName \"Event Pack\"", output);
                // The pack adds 5000 gold while diamonds stay at 300, so the price was paid in
                // event coins.
                Assert.Contains("Label_Gold \"10000\"", output);
                Assert.Contains("Label_Diamond \"300\"", output);
            }
        }

        [Fact]
        public void VipPageShowsTheScoreEarnedByPurchases()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                string output = game.Run(Cmds(OpenStore, new[] { "click WndStoreHome/Sprite_Gold", "frames 5", "click WndDiamondGoldStore/Button_PurchaseGoods", "frames 10",
                    "click WndMenu/Button_Vip", "frames 5" }));
                Assert.Contains("Label_HeadTitle \"VIP2\"", output);
                Assert.Contains("Label_ExpVal \"10/500\"", output);
            }
        }

        [Fact]
        public void DiamondLuckDrawCostsDiamondsAndCountsTowardsTheSpecialPrize()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // Not built with Cmds: the luck draw opens from the menu, so the steps and the
                // closing show are listed directly.
                string output = game.Run("frames 300", "click WndMenu/Button_LuckDraw", "frames 5", "click WndLuckDraw/Button_seniorchest_btn_onetimes", "frames 10", "show");
                Assert.Contains("Label_seniorchest_desc \"Special prize in 9 draws\"", output);
                // The prize varies, so only the reward window's name prefix is checked and the
                // diamond label may read 200 or 210.
                Assert.Contains("WndGetGoods_", output);
                Assert.Matches("Label_Diamond \"2[01]0\"", output);
            }
        }

        [Fact]
        public void TheLuckDrawCountIsKeptAfterARestart()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // The first Run makes one draw; the second Run, which the test treats as the
                // restart, only opens the draw page again.
                game.Run("frames 300", "click WndMenu/Button_LuckDraw", "frames 5", "click WndLuckDraw/Button_seniorchest_btn_onetimes", "frames 10");
                string output = game.Run("frames 300", "click WndMenu/Button_LuckDraw", "frames 5", "show");
                // \D* matches non-digits only, so the label must hold the single number 9 with any
                // wording around it; a count such as 19 or 10 fails.
                Assert.Matches("Label_seniorchest_desc \"\\D*9\\D*\"", output);
            }
        }

        [Fact]
        public void LowEnergyIsRefilledWithDiamonds()
        {
            using (GameProcess game = LowEnergy())
            {
                string output = game.Run("frames 300", "click WndMenu/Button_Power", "frames 5", "click WndPlayerPower/Button_Supplement", "frames 10", "show");
                // Energy traced: 5 + 55 = 60 of 60, paid with 300 - 280 = 20 diamonds.
                Assert.Contains("Label_PlayerPower \"60/60\"", output);
                Assert.Contains("Label_Diamond \"280\"", output);
                Assert.Contains("Label_GoodsNum \"+55\"", output);
            }
        }

        [Fact]
        public void NotEnoughDiamondsRefusesAndOffersTheDiamondStore()
        {
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("PlayerDiamond", 10))
            {
                string output = game.Run(Cmds(OpenStore, new[] { "click WndStoreHome/Sprite_Gold", "frames 5", "click WndDiamondGoldStore/Button_PurchaseGoods", "frames 5", "show",
                    "click WndPromptBox/Button_Ok", "frames 5" }));
                // The refusal leaves 5000 gold and 10 diamonds untouched, and its Ok opens the
                // diamond store, checked in the last store listing.
                Assert.Contains("Label_Content \"You don't have enough diamonds. Go to the store?\"", output);
                Assert.Contains("Label_Gold \"5000\"", output);
                Assert.Contains("Label_Diamond \"10\"", output);
                Assert.Contains("Label_GoodsName \"Diamond Pouch\"", output.Substring(output.LastIndexOf("WndDiamondGoldStore")));
            }
        }

        [Fact]
        public void UnpaidBillingGrantsNothing()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                string output = game.Run(Cmds(OpenStore, new[] { "click WndStoreHome/Sprite_Diamond", "frames 5", "click WndDiamondGoldStore/Button_PurchaseGoods", "frames 10" }));
                // With TestPays false the billing for zs_1 answers not paid, so diamonds stay at
                // 300 and VIP stays at 1.
                Assert.Contains("Billing zs_1: not paid", output);
                Assert.Contains("Label_Diamond \"300\"", output);
                Assert.Contains("Label_Vip \"VIP 1\"", output);
            }
        }

        [Fact]
        public void VipLevelRisesWhenTheScoreReachesTheLevelsThreshold()
        {
            // Starts the VIP score at 95 so the points from one gold purchase cross into VIP 2.
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("CurVipScore", 95))
            {
                string output = game.Run(Cmds(OpenStore, new[] { "click WndStoreHome/Sprite_Gold", "frames 5", "click WndDiamondGoldStore/Button_PurchaseGoods", "frames 10" }));
                Assert.Contains("WndGetGoods_VipLevelUp", output);
                Assert.Contains("Label_Vip \"VIP 2\"", output);
            }
        }

        [Fact]
        public void LuckyBagDrawsFromEachRewardGroup()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                string output = game.Run(Cmds(OpenStore, new[] { "click WndStoreHome/Sprite_Sale", "frames 5",
                    "click WndDiamondGoldStore/ItemDiamondGoldStore_LuckdrawBag/Button_PurchaseGoods", "frames 5",
                    "click WndDiscountBag_LuckdrawBag/Button_Purchase", "frames 5", "click WndPromptBox/Button_Ok", "frames 10" }));
                // group 1: 3000 gold or 30 diamonds; group 2: the Blade
                Assert.Contains("Label_GoodsName \"Blade\"", output);
                // Either outcome of group 1, traced from 5000 gold and 300 diamonds with the bag
                // costing 80 diamonds: 3000 gold gives 8000 and 220, 30 diamonds gives 5000 and
                // 250; \s+ requires the two labels to sit next to each other in the listing.
                Assert.Matches("Label_Gold \"8000\"\\s+Label_Diamond \"220\"|Label_Gold \"5000\"\\s+Label_Diamond \"250\"", output);
            }
        }

        [Fact]
        public void SpecialStoreRefusesWithoutEventCoins()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                string output = game.Run(Cmds(OpenStore, new[] { "click WndStoreHome/Sprite_Christmas", "frames 5", "click WndDiamondGoldStore/Button_PurchaseGoods", "frames 10" }));
                Assert.Contains("Label_Content \"Not enough special coins.\"", output);
                Assert.Contains("Label_Gold \"5000\"", output);
            }
        }

        // energy 5 of 60, last regeneration now (so it does not refill by itself)
        private static GameProcess LowEnergy()
        {
            // The 64-bit millisecond time is stored as two ints, the upper 32 bits in _H and the
            // lower 32 in _L; the cast keeps only the low bits and may make them negative, so the
            // halves rebuild the time only if the low half is read as unsigned.
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            return new GameProcess().PastTutorial().WithInt("PlayerPower", 5)
                .WithInt("PlayerPowerLastTime_H", (int)(now >> 32)).WithInt("PlayerPowerLastTime_L", (int)now);
        }
    }
}
