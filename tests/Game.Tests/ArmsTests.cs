/*
 * Drives the game's weapon, role and equipment screens from the main city and checks the prices,
 * balances and slot contents they print. City seeds a GameProcess save with WithInt and WithString
 * values and backpack entries, and the To* scripts open a screen. Each test adds clicks and frame
 * waits and a "show", then passes the whole script to Run. Last cuts one window's listing out of
 * the returned text, and Row and Count narrow or tally within it. Tests that call Run twice on one
 * GameProcess check what the second run sees after the first, such as equipment that stays worn.
 */
using System;
using Xunit;

namespace BeldeVia.Tests
{
    // Weapons, roles and equipment (jobs 40-50), driven from the main city.
    public class ArmsTests
    {
        // A save past the tutorial with all weapon slots open, the assault rifle in hand, no save reminder and
        // today's sign-in taken, so the main city opens without pop-ups. Backpack entries are "id|growthLvId|rate|count".
        private static GameProcess City(params string[] backpack)
        {
            // SignDate is today in the local short date form, matching SignIndex 1.
            // Backpack_TotalAmount is the entry count: City("1|101|0|3") writes amount 1 and
            // Backpack_Item0 "1|101|0|3", and City() writes amount 0.
            GameProcess game = new GameProcess().PastTutorial().WithInt("WaitPassLevelIDIndex", 8).WithInt("OpenSaveDataTip", 0)
                .WithInt("SignIndex", 1).WithString("SignDate", DateTime.Now.ToShortDateString()).WithString("CurWeaponID", "WQ12003")
                .WithInt("Backpack_TotalAmount", backpack.Length);
            for (int i = 0; i < backpack.Length; i++)
            {
                // The return value is dropped, so the loop relies on WithString changing game
                // itself.
                game.WithString("Backpack_Item" + i, backpack[i]);
            }
            return game;
        }

        // The last printout of a window: from its line to the next window's (labels may hold several lines).
        private static string Last(string output, string window)
        {
            // The leading newline lets a window named on the very first line match the same
            // whole-line pattern as all the others.
            output = "\n" + output;
            int at = output.LastIndexOf("\n" + window + "\n", StringComparison.Ordinal);
            // A missing window fails the test here, with its name in the message.
            Assert.True(at >= 0, "no " + window);
            // The search starts past the match's own newline, and widgets print indented, so the
            // next "\nWnd" is the next window's line. For example, "\nWndA\n  x\nWndB" gives at 0
            // and end 9, and Substring(1, 8) returns "WndA\n  x" without either newline.
            int end = output.IndexOf("\nWnd", at + 1, StringComparison.Ordinal);
            return output.Substring(at + 1, (end < 0 ? output.Length : end) - at - 1);
        }

        /// <summary>
        /// Shared openings: the speed weapons list, the equipment replace screen and the backpack,
        /// each reached after 300 frames in the main city.
        /// </summary>
        private static readonly string[] ToSpeedWeapons = { "frames 300", "click WndMain/Button_Weapon", "frames 5", "click WndWeapons/Button_SpeedWeapon", "frames 5" };
        private static readonly string[] ToEquipment = { "frames 300", "click WndMain/Button_Equip", "frames 5", "click WndBackpackMain/Button_EquipLevelUp", "frames 5" };
        private static readonly string[] ToBackpack = { "frames 300", "click WndMain/Button_Equip", "frames 5", "click WndBackpackMain/Button_Backpack", "frames 5" };

        [Fact]
        public void TheOwnedScopeRifleFillsItsSlotInTheWeaponScreenAsEquipped()
        {
            using (GameProcess game = City())
            {
                string output = game.Run("frames 300", "click WndMain/Button_Weapon", "frames 5", "show",
                    "click WndWeapons/Button_ScopeWeapon", "frames 5", "show");
                // The first show lists WndWeapons and the second lists WndWeaponInfo for the scope
                // slot; a disabled Equip button is how the test reads "equipped".
                Assert.Contains("Sprite_ScopeWeapon [ui_weapon_WQ02001]", Last(output, "WndWeapons"));
                Assert.Contains("Button_Equip (button disabled)", Last(output, "WndWeaponInfo"));
                // Any exception text in the output fails the test, even when the listings look
                // right.
                Assert.DoesNotContain("Exception", output);
            }
        }

        [Fact]
        public void BuyingTheGatlingCostsItsDiamondsUnlocksAndEquipsIt()
        {
            using (GameProcess game = City())
            {
                // WQ19001 is selected in the speed list and bought; the reward window, the diamond
                // count and the list row are all checked from one show.
                string output = game.Run(GameProcess.Then(ToSpeedWeapons, "click WndWeaponList/ItemWeapon_WQ19001/Sprite_Select", "frames 5",
                    "click WndWeaponInfo/Button_Buy", "frames 5", "show"));
                Assert.Contains("Label_GoodsName \"Gatling\"", Last(output, "WndGetGoods_Weapon"));
                // Diamonds fall from the starting 300 to 100, so the Gatling costs 200.
                Assert.Contains("Label_Diamond \"100\"", Last(output, "WndMenu"));
                string list = Last(output, "WndWeaponList");
                // Row limits these checks to the Gatling's lines, so the Equip and Lock sprites of
                // other weapons can neither satisfy nor spoil them.
                string gatling = Row(list, "WQ19001");
                Assert.Contains("Sprite_Equip", gatling);
                Assert.DoesNotContain("Sprite_Lock", gatling);
                Assert.Contains("Button_Equip (button disabled)", Last(output, "WndWeaponInfo"));
            }
        }

        [Fact]
        public void WeaponsPricedInAchievementOrArenaCoinsAreBoughtWithThoseCoins()
        {
            // With CurVipLevel 2, WQ20001 is bought rather than leading to the VIP page as in the
            // next test; achievement coins go from 100 to 50.
            using (GameProcess game = City().WithInt("CurVipLevel", 2))
            {
                string output = game.Run("frames 300", "click WndMain/Button_Weapon", "frames 5", "click WndWeapons/Button_ScopeWeapon", "frames 5",
                    "click WndWeaponList/ItemWeapon_WQ20001/Sprite_Select", "frames 5", "click WndWeaponInfo/Button_Buy", "frames 5", "show");
                Assert.Contains("Label_AchievementCoin \"50\"", Last(output, "WndMenu"));
                Assert.Contains("Button_Equip (button disabled)", Last(output, "WndWeaponInfo"));
                // The second run on the same game buys WQ18002 from the remote list with arena
                // coins, leaving 20.
                output = game.Run("frames 300", "click WndMain/Button_Weapon", "frames 5", "click WndWeapons/Button_RemoteWeapon", "frames 5",
                    "click WndWeaponList/ItemWeapon_WQ18002/Sprite_Select", "frames 5", "click WndWeaponInfo/Button_Buy", "frames 5", "show");
                Assert.Contains("Label_GoodsName \"Heavy Sniper\"", Last(output, "WndGetGoods_Weapon"));
                Assert.Contains("Label_PvpCoin \"20\"", Last(output, "WndMenu"));
            }
        }

        [Fact]
        public void WeaponsGotElsewhereOpenTheVipPageTheirDiscountBagOrTheSignIn()
        {
            // Without a VIP level, each Buy opens another window instead of buying. WQ20001 opens
            // the VIP page, WQ17002 opens its discount bag at 3000, and WQ03001 opens the sign-in
            // window whose slot 6 names the SMG. Button_Return goes back to the weapon screen
            // between tries.
            using (GameProcess game = City())
            {
                string output = game.Run("frames 300", "click WndMain/Button_Weapon", "frames 5",
                    "click WndWeapons/Button_ScopeWeapon", "frames 5", "click WndWeaponList/ItemWeapon_WQ20001/Sprite_Select", "frames 5",
                    "click WndWeaponInfo/Button_Buy", "frames 5", "click WndWeaponList/Button_Return", "frames 5",
                    "click WndWeapons/Button_NearWeapon", "frames 5", "click WndWeaponList/ItemWeapon_WQ17002/Sprite_Select", "frames 5",
                    "click WndWeaponInfo/Button_Buy", "frames 5", "click WndWeaponList/Button_Return", "frames 5",
                    "click WndWeapons/Button_SpeedWeapon", "frames 5", "click WndWeaponList/ItemWeapon_WQ03001/Sprite_Select", "frames 5",
                    "click WndWeaponInfo/Button_Buy", "frames 5", "show");
                Assert.Contains("Label_HeadTitle \"VIP2\"", Last(output, "WndVip"));
                Assert.Contains("Label_Price \"3000\"", Last(output, "WndDiscountBag_WeaponRole"));
                Assert.Contains("Label_Name#6 \"SMG\"", Last(output, "WndSign"));
                // Achievement coins stay at 100, so nothing was paid for WQ20001.
                Assert.Contains("Label_AchievementCoin \"100\"", Last(output, "WndMenu"));
            }
        }

        [Fact]
        public void UpgradingTheRifleAttackRaisesDamageForGold()
        {
            using (GameProcess game = City())
            {
                // One attack upgrade raises damage from 60 to 80 and takes gold from 5000 to 4700,
                // a cost of 300; the next step is priced 600.
                string output = game.Run(GameProcess.Then(ToSpeedWeapons, "click WndWeaponInfo/Button_UpLV", "frames 5",
                    "click WndWeaponUpLv/Button_UpLv", "frames 5", "show"));
                string up = Last(output, "WndWeaponUpLv");
                Assert.Contains("Label_Damage \"80\"", up);
                Assert.Contains("Label_Price \"600\"", up);
                Assert.Contains("WndWeaponLevelSuccess", output);
                Assert.Contains("Label_Gold \"4700\"", Last(output, "WndMenu"));
            }
        }

        [Fact]
        public void BuyingTheRangerUnlocksAndEquipsItThenTheHunterCanBeEquippedAgain()
        {
            using (GameProcess game = City())
            {
                // The Ranger in role 2 is bought, taking gold from 5000 to 3000, so it costs 2000.
                // Role 1, the Hunter, is then selected and equipped again.
                string output = game.Run("frames 300", "click WndMain/Button_Role", "frames 5",
                    "click WndRole/ItemRole_2/Sprite_Select", "frames 5", "click WndRoleInfo/Button_Buy", "frames 5", "show",
                    "click WndRole/ItemRole_1/Sprite_Select", "frames 5", "click WndRoleInfo/Button_Equip", "frames 5", "show");
                Assert.Contains("Label_GoodsName \"Ranger\"", Last(output, "WndGetGoods_Role"));
                Assert.Contains("Label_Gold \"3000\"", Last(output, "WndMenu"));
                string roles = Last(output, "WndRole");
                // The slice between the two row names is the Hunter's, which needs ItemRole_1
                // printed before ItemRole_2; the Ranger's part runs to the end of the listing.
                int hunter = roles.IndexOf("ItemRole_1", StringComparison.Ordinal);
                int ranger = roles.IndexOf("ItemRole_2", StringComparison.Ordinal);
                Assert.Contains("Sprite_Equip", roles.Substring(hunter, ranger - hunter));
                Assert.DoesNotContain("Sprite_Equip", roles.Substring(ranger));
                Assert.DoesNotContain("Sprite_Lock", roles.Substring(ranger));
                Assert.Contains("Label_Name \"Hunter\"", Last(output, "WndRoleInfo"));
            }
        }

        [Fact]
        public void UpgradingTheHuntersLevelAndSkillCostsGold()
        {
            using (GameProcess game = City())
            {
                // A level upgrade is made first. Button_UpLvProject#1 is then clicked before a
                // second Button_UpLv, which the asserts show raised the skill level; together they
                // take gold from 5000 to 4200.
                string output = game.Run("frames 300", "click WndMain/Button_Role", "frames 5", "click WndRoleInfo/Button_UpLv", "frames 5",
                    "click WndRoleUpLv/Button_UpLv", "frames 5", "click WndRoleUpLv/Button_UpLvProject#1", "click WndRoleUpLv/Button_UpLv", "frames 5", "show");
                string up = Last(output, "WndRoleUpLv");
                Assert.Contains("Label_Level \"2\"", up);
                Assert.Contains("Label_Hp \"700\"", up);
                Assert.Contains("Label_SkillLv \"2\"", up);
                Assert.Contains("Label_Gold \"4200\"", Last(output, "WndMenu"));
            }
        }

        [Fact]
        public void EquippedArmorSitsInItsSlotAndStaysThereAfterARestart()
        {
            // The backpack holds three of item 1 and one of item 2. The ItemBeEquip entry is
            // opened, and Button_action2 in its detail must put item 2 on.
            using (GameProcess game = City("1|101|0|3", "2|201|0|1"))
            {
                string output = game.Run(GameProcess.Then(ToEquipment, "click WndEquipReplace/ItemBeEquip/Sprite_Icon", "frames 5",
                    "click WndEquipDetail/Button_action2", "frames 5"));
                Assert.DoesNotContain("Exception", output);
                // A second Run on the same game starts again from the city, so the worn item must
                // come from the saved state.
                output = game.Run(GameProcess.Then(ToEquipment, "show"));
                string wnd = Last(output, "WndEquipReplace");
                string slot = wnd.Substring(wnd.IndexOf("Child1", StringComparison.Ordinal));
                // Carriage returns are removed so StartsWith also holds where the output uses
                // Windows line ends; the slot Child1 must begin with its mHuJia child.
                Assert.StartsWith("Child1\n      mHuJia", slot.Replace("\r", string.Empty));
                Assert.Contains("Sprite_Icon [ui_equip_2]", slot);
                // The listing holds the backpack list before Widget_beEquip and the slots after
                // it, so item 2 must no longer be in the list.
                Assert.DoesNotContain("[ui_equip_2]", wnd.Substring(0, wnd.IndexOf("Widget_beEquip", StringComparison.Ordinal)));
            }
        }

        [Fact]
        public void EquipAllPutsOnTwoSuitlessPieces()
        {
            using (GameProcess game = City("3|301|0|1", "4|401|0|1"))
            {
                // After Button_EquipAll, both item 3 and item 4 icons must appear in the slot part
                // of the listing.
                string output = game.Run(GameProcess.Then(ToEquipment, "click WndEquipReplace/Button_EquipAll", "frames 5", "show"));
                string slots = Last(output, "WndEquipReplace");
                slots = slots.Substring(slots.IndexOf("Widget_beEquip", StringComparison.Ordinal));
                Assert.Contains("[ui_equip_3]", slots);
                Assert.Contains("[ui_equip_4]", slots);
            }
        }

        // The page buttons of the equipment list are found with the window: turning the page does not fault.
        [Fact]
        public void TheEquipmentListTurnsItsPage()
        {
            using (GameProcess game = City("3|301|0|1"))
            {
                // After Button_Down, the button must be gone from the listing and no exception
                // printed.
                string output = game.Run(GameProcess.Then(ToEquipment, "click WndEquipReplace/Button_Down", "frames 5", "show"));
                Assert.DoesNotContain("Exception", output);
                Assert.DoesNotContain("Button_Down", Last(output, "WndEquipReplace"));
            }
        }

        [Fact]
        public void ALevelTenNecklaceIsRefusedToALevelOneRole()
        {
            // Item 7 stays in the list before Widget_beEquip and never reaches the slots; the tip
            // text must start with the [DF2C2CFF] colour code.
            using (GameProcess game = City("7|701|0|1"))
            {
                string output = game.Run(GameProcess.Then(ToEquipment, "click WndEquipReplace/ItemBeEquip/Sprite_Icon", "frames 5",
                    "click WndEquipDetail/Button_action2", "frames 5", "show"));
                string wnd = Last(output, "WndEquipReplace");
                int slots = wnd.IndexOf("Widget_beEquip", StringComparison.Ordinal);
                Assert.Contains("[ui_equip_7]", wnd.Substring(0, slots));
                Assert.DoesNotContain("[ui_equip_7]", wnd.Substring(slots));
                Assert.Contains("Label_Tip \"[DF2C2CFF]", wnd);
            }
        }

        [Fact]
        public void EnhancingArmorWithAHelmetRaisesItToPlusOneAndUsesTheHelmet()
        {
            using (GameProcess game = City("1|101|0|3", "2|201|0|1"))
            {
                // The ItemBeEquip entry is opened and Button_action1 leads to WndEquipIntensify. A
                // helmet from its grid is picked as material and Sprite_Intensify is clicked.
                // After the success window is closed, the intensify window must read +1.
                string output = game.Run(GameProcess.Then(ToEquipment, "click WndEquipReplace/ItemBeEquip/Sprite_Icon", "frames 5",
                    "click WndEquipDetail/Button_action1", "frames 5",
                    "click WndEquipIntensify/Grid_backage/ItemARawEquip/ItemBeEquip/Sprite_Icon", "frames 5",
                    "click WndEquipIntensify/Sprite_Intensify", "frames 5", "show", "click WndEquipUpSuccess/Button_black", "frames 5", "show"));
                Assert.Contains("Label_Level \"1\"", Last(output, "WndEquipUpSuccess"));
                string wnd = Last(output, "WndEquipIntensify");
                Assert.Contains("Label_orgLevel \"+1\"", wnd);
                // Count finds two ui_equip_1 icons left in the window, and gold falls from 5000 to
                // 4800, a cost of 200.
                Assert.Equal(2, Count(wnd, "[ui_equip_1]"));
                Assert.Contains("Label_Gold \"4800\"", Last(output, "WndMenu"));
            }
        }

        [Fact]
        public void ComposingThreeMaxLevelHelmetsGivesTheComposeTarget()
        {
            // Three of item 1 with growth id 103 are in the backpack, and all three ItemBeEquip
            // entries are selected by index before Sprite_Compose.
            using (GameProcess game = City("1|103|0|3"))
            {
                string output = game.Run(GameProcess.Then(ToEquipment, "click WndEquipReplace/Button_Compose", "frames 5",
                    "click WndEquipCompose/Grid_backage/ItemARawEquip/ItemBeEquip[0]/Sprite_Icon",
                    "click WndEquipCompose/Grid_backage/ItemARawEquip/ItemBeEquip[1]/Sprite_Icon",
                    "click WndEquipCompose/Grid_backage/ItemARawEquip/ItemBeEquip[2]/Sprite_Icon", "frames 5",
                    "click WndEquipCompose/Sprite_Compose", "frames 60", "show", "click WndEquipComSuccess/Button_black", "frames 5", "show"));
                Assert.Contains("Label_Name \"获得Gloves\"", Last(output, "WndEquipComSuccess"));
                string list = Last(output, "WndEquipCompose");
                list = list.Substring(list.IndexOf("Grid_backage", StringComparison.Ordinal));
                // Only the part from Grid_backage on is checked: it must hold item 4 and no item
                // 1.
                Assert.Contains("[ui_equip_4]", list);
                Assert.DoesNotContain("[ui_equip_1]", list);
            }
        }

        [Fact]
        public void ThreeRingChipsComposeIntoARing()
        {
            using (GameProcess game = City("6|601|0|3"))
            {
                // The chip tab's entry is opened and Button_action composes it. The show is taken
                // while the reward window is up, before Button_Ok closes it and the equipment tab
                // is listed.
                string output = game.Run(GameProcess.Then(ToBackpack, "click WndBackpack1/Button_Tab_Chip", "frames 5",
                    "click WndBackpack1/ItemBackpack/Button_detail", "frames 5", "click WndEquipDetail/Button_action", "frames 5", "show",
                    "click WndGetGoods_Equip/Button_Ok", "click WndBackpack1/Button_Tab_Equipment", "frames 5", "show"));
                // Three of item 6 become one item 5, and no item 6 icon remains in the bag.
                Assert.Contains("Label_ItemName_0 \"Equipment 5\"", Last(output, "WndGetGoods_Equip"));
                string bag = Last(output, "WndBackpack1");
                Assert.Contains("Sprite_icon [ui_equip_5]", bag);
                Assert.DoesNotContain("[ui_equip_6]", bag);
            }
        }

        [Fact]
        public void SellingThreeHelmetsPaysTheirPrice()
        {
            using (GameProcess game = City("1|101|0|3", "2|201|0|1"))
            {
                // The sale pays +150 for three of item 1, so 50 each, and gold goes from 5000 to
                // 5150; item 2 stays in the bag.
                string output = game.Run(GameProcess.Then(ToBackpack, "click WndBackpack1/Button_Tab_Equipment", "frames 5",
                    "click WndBackpack1/ItemBackpack/Button_detail", "frames 5", "click WndEquipDetail/Button_action1", "frames 5", "show"));
                Assert.Contains("Label_GoodsNum \"+150\"", Last(output, "WndGetGoods_Money"));
                Assert.Contains("Label_Gold \"5150\"", Last(output, "WndMenu"));
                string bag = Last(output, "WndBackpack1");
                Assert.DoesNotContain("[ui_equip_1]", bag);
                Assert.Contains("[ui_equip_2]", bag);
            }
        }

        [Fact]
        public void OwningEveryPieceOfTheHunterSetPaysItsDiamonds()
        {
            // Get pays +20 diamonds, taking them from 300 to 320, and Button_Geted is then listed
            // as an enabled button.
            using (GameProcess game = City("1|101|0|1", "2|201|0|1"))
            {
                string output = game.Run(GameProcess.Then(ToEquipment, "click WndEquipReplace/Button_Handbook", "frames 5",
                    "click WndEquipSuitHandbook/Button_Get", "frames 5", "show"));
                Assert.Contains("Label_GoodsNum \"+20\"", Last(output, "WndGetGoods_Money"));
                Assert.Contains("Label_Diamond \"320\"", Last(output, "WndMenu"));
                Assert.Contains("Button_Geted (button)", Last(output, "WndEquipSuitHandbook"));
            }
        }

        [Fact]
        public void AnUpgradeWithoutEnoughGoldIsRefusedWithAStorePrompt()
        {
            // PlayerGold 100 is below the 300 an attack upgrade costs. The store prompt opens,
            // damage stays at 60, gold stays at 100 and no success window appears.
            using (GameProcess game = City().WithInt("PlayerGold", 100))
            {
                string output = game.Run(GameProcess.Then(ToSpeedWeapons, "click WndWeaponInfo/Button_UpLV", "frames 5",
                    "click WndWeaponUpLv/Button_UpLv", "frames 5", "show"));
                Assert.Contains("Label_Content \"You don't have enough gold. Go to the store?\"", Last(output, "WndPromptBox"));
                Assert.Contains("Label_Damage \"60\"", Last(output, "WndWeaponUpLv"));
                Assert.Contains("Label_Gold \"100\"", Last(output, "WndMenu"));
                Assert.DoesNotContain("WndWeaponLevelSuccess", output);
            }
        }

        [Fact]
        public void AttackUpgradesStopAtTheMaxLevel()
        {
            using (GameProcess game = City())
            {
                // Two upgrades take damage from 60 to 80 to 100, the max. Gold comes to 5000 − 300
                // − 600 = 4100, matching the prices seen in the single-upgrade test.
                string output = game.Run(GameProcess.Then(ToSpeedWeapons, "click WndWeaponInfo/Button_UpLV", "frames 5",
                    "click WndWeaponUpLv/Button_UpLv", "frames 5", "click WndWeaponUpLv/Button_UpLv", "frames 5", "show"));
                string up = Last(output, "WndWeaponUpLv");
                Assert.Contains("Label_Damage \"100\"", up);
                Assert.Contains("Sprite_LvMax", up);
                // A disabled button prints "(button disabled)", which does not contain "(button)"
                // with its closing bracket, so this passes whether the button is disabled or gone.
                Assert.DoesNotContain("Button_UpLv (button)", up);
                Assert.Contains("Label_Gold \"4100\"", Last(output, "WndMenu"));
            }
        }

        [Fact]
        public void TooFewDiamondsLeaveTheGatlingLocked()
        {
            // PlayerDiamond 10 is under the 200 the Gatling costs in the buying test. The buy must
            // open a prompt, keep the row locked and leave Buy enabled.
            using (GameProcess game = City().WithInt("PlayerDiamond", 10))
            {
                string output = game.Run(GameProcess.Then(ToSpeedWeapons, "click WndWeaponList/ItemWeapon_WQ19001/Sprite_Select", "frames 5",
                    "click WndWeaponInfo/Button_Buy", "frames 5", "show"));
                Assert.Contains("WndPromptBox", output);
                Assert.DoesNotContain("WndGetGoods_Weapon", output);
                string list = Last(output, "WndWeaponList");
                Assert.Contains("Sprite_Lock", Row(list, "WQ19001"));
                Assert.Contains("Button_Buy (button)", Last(output, "WndWeaponInfo"));
                Assert.Contains("Label_Diamond \"10\"", Last(output, "WndMenu"));
            }
        }

        [Fact]
        public void ComposingNeedsThreeMaterials()
        {
            using (GameProcess game = City("1|103|0|3"))
            {
                // With two of three materials picked, Sprite_Compose is disabled and the gold
                // label shows 0.
                string output = game.Run(GameProcess.Then(ToEquipment, "click WndEquipReplace/Button_Compose", "frames 5",
                    "click WndEquipCompose/Grid_backage/ItemARawEquip/ItemBeEquip[0]/Sprite_Icon",
                    "click WndEquipCompose/Grid_backage/ItemARawEquip/ItemBeEquip[1]/Sprite_Icon", "frames 5", "show"));
                string two = Last(output, "WndEquipCompose");
                Assert.Contains("Sprite_Compose (button disabled)", two);
                Assert.Contains("Label_gold \"0\"", two);
                // The second run starts over from the city and picks all three materials, which
                // enables Sprite_Compose and shows a price of 100.
                output = game.Run(GameProcess.Then(ToEquipment, "click WndEquipReplace/Button_Compose", "frames 5",
                    "click WndEquipCompose/Grid_backage/ItemARawEquip/ItemBeEquip[0]/Sprite_Icon",
                    "click WndEquipCompose/Grid_backage/ItemARawEquip/ItemBeEquip[1]/Sprite_Icon",
                    "click WndEquipCompose/Grid_backage/ItemARawEquip/ItemBeEquip[2]/Sprite_Icon", "frames 5", "show"));
                string three = Last(output, "WndEquipCompose");
                Assert.Contains("Sprite_Compose (button)", three);
                Assert.Contains("Label_gold \"100\"", three);
            }
        }

        [Fact]
        public void TwoChipsOfThreeCannotBeComposed()
        {
            using (GameProcess game = City("6|601|0|2"))
            {
                // Two of item 6 against three needed: the detail reads (2/3) and Button_action is
                // disabled.
                string output = game.Run(GameProcess.Then(ToBackpack, "click WndBackpack1/Button_Tab_Chip", "frames 5",
                    "click WndBackpack1/ItemBackpack/Button_detail", "frames 5", "show"));
                string detail = Last(output, "WndEquipDetail");
                Assert.Contains("Label_ComposeNum \"(2/3)\"", detail);
                Assert.Contains("Button_action (button disabled)", detail);
            }
        }

        [Fact]
        public void AnIncompleteSuitPaysNothing()
        {
            using (GameProcess game = City("1|101|0|1"))
            {
                // Only item 1 is owned, so Get stays disabled, nothing is paid and diamonds stay
                // at 300.
                string output = game.Run(GameProcess.Then(ToEquipment, "click WndEquipReplace/Button_Handbook", "frames 5",
                    "click WndEquipSuitHandbook/Button_Get", "frames 5", "show"));
                Assert.Contains("Button_Get (button disabled)", Last(output, "WndEquipSuitHandbook"));
                Assert.DoesNotContain("WndGetGoods_Money", output);
                Assert.Contains("Label_Diamond \"300\"", Last(output, "WndMenu"));
            }
        }

        [Fact]
        public void ABatchSaleWithPurpleGearAsksFirstAndSellsOnlyOnYes()
        {
            using (GameProcess game = City("1|101|0|3", "4|401|0|1"))
            {
                // Shared script up to the sale: the equipment tab, an item's detail,
                // Button_action2, then the white and purple toggles and Button_SaleSelected.
                string[] toBatch = GameProcess.Then(ToBackpack, "click WndBackpack1/Button_Tab_Equipment", "frames 5",
                    "click WndBackpack1/ItemBackpack/Button_detail", "frames 5", "click WndEquipDetail/Button_action2", "frames 5",
                    "click WndBackpack1/Toggle_White", "click WndBackpack1/Toggle_Purple", "click WndBackpack1/Button_SaleSelected", "frames 5");
                // The first run answers Cancel: the prompt asks, item 4 stays and gold stays at
                // 5000.
                string output = game.Run(GameProcess.Then(toBatch, "show", "click WndPromptBox/Button_Cancel", "frames 5", "show"));
                Assert.Contains("Label_Content \"Sell the selected items?\"", Last(output, "WndPromptBox"));
                Assert.Contains("[ui_equip_4]", Last(output, "WndBackpack1"));
                Assert.Contains("Label_Gold \"5000\"", Last(output, "WndMenu"));
                // The second run on the same game replays the script and answers Ok: items 1 and 4
                // leave the bag and gold rises by 200 to 5200.
                output = game.Run(GameProcess.Then(toBatch, "click WndPromptBox/Button_Ok", "frames 5", "show"));
                string bag = Last(output, "WndBackpack1");
                Assert.DoesNotContain("[ui_equip_4]", bag);
                Assert.DoesNotContain("[ui_equip_1]", bag);
                Assert.Contains("Label_Gold \"5200\"", Last(output, "WndMenu"));
            }
        }

        // The lines of one weapon of a printed weapon list, up to the next weapon (the SMG follows the Gatling).
        private static string Row(string list, string weaponId)
        {
            // weaponId must be in the list. The next search starts one past this row's own name,
            // and the row ends at the next ItemWeapon_ or at the end of the list.
            int at = list.IndexOf("ItemWeapon_" + weaponId, StringComparison.Ordinal);
            int next = list.IndexOf("ItemWeapon_", at + 1, StringComparison.Ordinal);
            return list.Substring(at, (next < 0 ? list.Length : next) - at);
        }

        private static int Count(string text, string part)
        {
            int n = 0;
            // Each search starts one past the last hit, so overlapping matches count: Count("aaa",
            // "aa") is 2.
            for (int i = text.IndexOf(part, StringComparison.Ordinal); i >= 0; i = text.IndexOf(part, i + 1, StringComparison.Ordinal))
            {
                n++;
            }
            return n;
        }
    }
}
