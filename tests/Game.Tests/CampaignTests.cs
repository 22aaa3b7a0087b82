/*
 * Campaign tests that drive the game through scripted command lists and assert on the text that
 * the game prints. Each test builds a GameProcess, starting from PastTutorial and adding saved
 * values with WithInt or WithString, then passes one command list to Run and searches the returned
 * output. The helpers work together in a fixed way. StartLevel1 and StartLevel build the common
 * route from the main city to a started level, and GameProcess.Then appends a test's own steps to
 * it. Last narrows the output to the final dump of one window, and Number reads a quoted numeric
 * label from that text.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace BeldeVia.Tests
{
    // Campaign jobs (story levels) played through the host from the main city.
    public class CampaignTests
    {
        /// <summary>
        /// Command route that opens the level list, picks the first level of the first chapter and
        /// presses Start. The click on the level is at index 3 and the click on Start is at index
        /// 5. StartLevel and one test replace those entries in a copy of this array.
        /// </summary>
        internal static readonly string[] StartLevel1 =
        {
            "frames 300", "click WndMain/Button_Level", "frames 30",
            "click WndLevel/Grid_Levels/ItemLevelChapter_0/Button_Level#0", "frames 30",
            "click WndLevelReady/Button_Start", "frames 200"
        };

        /// <summary>
        /// Builds the start route for the level at the given zero-based position in the first
        /// chapter. For example, StartLevel(2) clicks Button_Level#2, which the tests use for level
        /// three.
        /// </summary>
        private static string[] StartLevel(int index)
        {
            // The shared static array can still be changed, so it is cloned first. Writing into
            // StartLevel1 itself would change the route for every later test that uses it.
            string[] s = (string[])StartLevel1.Clone();
            s[3] = "click WndLevel/Grid_Levels/ItemLevelChapter_0/Button_Level#" + index;
            return s;
        }

        // the text from the last shown window of that name on
        private static string Last(string output, string window)
        {
            // The window name is matched with a trailing newline, so a search for "WndLevel" does
            // not stop at "WndLevelReady". If the window was never shown, the result is empty, and
            // any Contains assertion on it then fails.
            int i = output.LastIndexOf(window + "\n");
            return i < 0 ? string.Empty : output.Substring(i);
        }

        // the value of the first label of that name in the text
        private static int Number(string text, string label)
        {
            // Matches the label name, one space and a quoted run of digits, for example Label_Gold
            // "5140". Only the first match in the text is read, so callers pass text already
            // narrowed by Last when the label appears in several dumps.
            Match m = Regex.Match(text, label + " \"(\\d+)\"");
            // Fails with a clear message when the label is missing, instead of letting int.Parse
            // throw on an empty group.
            Assert.True(m.Success, label + " not shown");
            return int.Parse(m.Groups[1].Value);
        }

        /// <summary>
        /// Goes back one chapter, tries a locked level there, then returns to the first chapter and
        /// opens its first level.
        /// </summary>
        [Fact]
        public void BrowsingChaptersShowsTheNextChapterWhoseLockedLevelsDoNotOpen()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // Each "show" adds a dump to the output. The first dump records the other chapter,
                // the second records that the locked level did not open, and the third records the
                // ready window for level 1.
                string output = game.Run("frames 300", "click WndMain/Button_Level", "frames 30",
                    "click WndLevel/Button_BackwardChapter", "frames 30", "show",
                    "click WndLevel/Grid_Levels/ItemLevelChapter_1/Button_Level#0", "frames 30", "show",
                    "click WndLevel/Button_ForwardChapter", "frames 30",
                    "click WndLevel/Grid_Levels/ItemLevelChapter_0/Button_Level#0", "frames 30", "show");
                Assert.Contains("Label_Chapter \"Chapter 2\"", output);
                // The locked level's button is reported as disabled, which is the evidence that
                // clicking it opened nothing.
                Assert.Contains("disabled: WndLevel/Grid_Levels/ItemLevelChapter_1/Button_Level#0", output);
                Assert.Contains("WndLevelReady", output);
                Assert.Contains("Label_LevelObject \"Level 1\"", output);
                Assert.Contains("Button_Start (button)", output);
            }
        }

        /// <summary>
        /// Holds the attack button for 900 frames so that all four targets of level 1 die and the
        /// victory settlement appears.
        /// </summary>
        [Fact]
        public void HoldingFireWinsLevelOneAndTheSettlementGoldIsAddedToThePlayersGold()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // The first "show" runs right after the start, while the target counter still
                // reads zero. The last "show" reopens the level list, so the second level's button
                // can be checked.
                string output = game.Run(GameProcess.Then(StartLevel1, "show", "press WndCombat/Button_Attack", "frames 900", "show",
                    "click WndSettlement_Victory/Sprite_Main", "frames 300", "show", "click WndMain/Button_Level", "frames 30", "show"));
                // At the start the kill count is shown in red as 0 of 4 targets.
                Assert.Contains("Label_TargetContent \"Level 1  [ff0000]0[-]/4\"", output);
                Assert.Contains("Label_Victory_Gold \"40\"", output);
                // Town values are read from the last menu dump, because earlier dumps still hold
                // the starting values.
                string town = Last(output, "WndMenu");
                // Gold is expected at 5140, which is 140 above the 5000 that a lost run leaves in
                // town.
                Assert.Contains("Label_Gold \"5140\"", town);
                // A win spends 5 energy, 60 down to 55. The losing test below keeps 60/60.
                Assert.Contains("Label_Power \"55/60\"", town);
                // After the win, the second level's button is listed as an enabled button rather
                // than a disabled one.
                Assert.Contains("Button_Level#1 (button)", Last(output, "WndLevel"));
            }
        }

        [Fact]
        public void TheWeaponTypeChosenBeforeTheStartIsTheOneTakenIntoBattle()
        {
            // The saved weapon value is set to WQ02001 before the game starts, and the ready
            // window then switches to that weapon type.
            using (GameProcess game = new GameProcess().PastTutorial().WithString("CurScopeWeaponID", "WQ02001"))
            {
                string[] start = (string[])StartLevel1.Clone();
                // The Start click at index 5 is replaced with the weapon-type switch. Start is
                // then clicked again in the appended steps, so the switch happens before the
                // battle begins.
                start[5] = "click WndLevelReady/Button_WeaponSwitch_1#1";
                string output = game.Run(GameProcess.Then(start, "show", "click WndLevelReady/Button_Start", "frames 200", "show"));
                // The selected tab sprite shows which weapon type was chosen in the ready window.
                Assert.Contains("Sprite_Select_1#1 [ui_bp_tabbtn_selected]", output);
                // The combat dump lists the local player's unit with the chosen weapon id.
                Assert.Contains("Unit LocalPlayer 1 weapon WQ02001", Last(output, "WndCombat"));
            }
        }

        /// <summary>
        /// Never firing lets the player die within 1800 frames. Declining the revive then leads to
        /// the fail settlement.
        /// </summary>
        [Fact]
        public void KilledOnLevelOneTheRevivePromptThenTheFailSettlementFollowAndNoEnergyIsTaken()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                string output = game.Run(GameProcess.Then(StartLevel1, "frames 1800", "show", "click WndRevive/Button_Back", "frames 30", "show",
                    "click WndSettlement_Fail/Sprite_Continue", "frames 300", "show"));
                // Blood 0 of 600 confirms the player was dead when the revive prompt was dumped.
                Assert.Contains("Label_Blood \"0/600\"", output);
                Assert.Contains("WndRevive", output);
                Assert.Contains("WndSettlement_Fail", output);
                string town = Last(output, "WndMenu");
                // Gold stays at the starting 5000, and energy stays at 60/60, so a loss takes no
                // energy.
                Assert.Contains("Label_Gold \"5000\"", town);
                Assert.Contains("Label_Power \"60/60\"", town);
            }
        }

        /// <summary>
        /// The saved values mark the first level as cleared and unlocked and give three sweep
        /// tickets. Sweeping the first level once then needs no battle.
        /// </summary>
        [Fact]
        public void SweepingAClearedLevelPaysItsSweepDropForEnergyAndATicket()
        {
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("WaitPassLevelIDIndex", 1).WithInt("LevelLock_1", 0).WithInt("SweepTimes", 3))
            {
                string output = game.Run("frames 300", "click WndMain/Button_Level", "frames 30",
                    "click WndLevel/Grid_Levels/ItemLevelChapter_0/Button_Level#0", "frames 30",
                    "click WndLevelReady/Button_SweepOneTimes", "frames 30", "show");
                Assert.Contains("WndSweepResult", output);
                // One sweep pays its drop of 50 gold, shown as x50, so gold goes from 5000 to
                // 5050.
                Assert.Contains("Label_GoodsCount \"x50\"", output);
                Assert.Contains("Label_SweepOneTimes \"1/2\"", output);
                Assert.Contains("Label_Gold \"5050\"", output);
                // One sweep costs 5 energy, the same amount as playing the level.
                Assert.Contains("Label_Power \"55/60\"", output);
            }
        }

        /// <summary>
        /// At VIP level 2 with twelve tickets, the ten-times sweep is available.
        /// </summary>
        [Fact]
        public void AVipTwoPlayerSweepsAClearedLevelTenTimesForTenTimesItsCost()
        {
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("CurVipLevel", 2).WithInt("WaitPassLevelIDIndex", 1).WithInt("LevelLock_1", 0).WithInt("SweepTimes", 12))
            {
                string output = game.Run("frames 300", "click WndMain/Button_Level", "frames 30",
                    "click WndLevel/Grid_Levels/ItemLevelChapter_0/Button_Level#0", "frames 30",
                    "click WndLevelReady/Button_SweepTenTimes", "frames 30", "show");
                Assert.Contains("Label_SweepOneTimes \"1/2\"", output);
                // Ten sweeps pay 10 times 50, so gold goes from 5000 to 5500.
                Assert.Contains("Label_Gold \"5500\"", output);
                // The energy cap reads 70 here instead of 60, and ten sweeps at 5 each take 50,
                // which leaves 20 of 70.
                Assert.Contains("Label_Power \"20/70\"", output);
            }
        }

        /// <summary>
        /// The player dies, takes the first revive, and then wins the level by holding fire.
        /// </summary>
        [Fact]
        public void TheFirstReviveIsFreeAndTheRevivedPlayerCanStillWin()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                string output = game.Run(GameProcess.Then(StartLevel1, "frames 1800", "click WndRevive/Button_Relive", "frames 60", "show",
                    "press WndCombat/Button_Attack", "frames 900", "click WndSettlement_Victory/Sprite_Main", "frames 300", "show"));
                // Right after the revive, blood is back at 600 of 600.
                Assert.Contains("Label_Blood \"600/600\"", output);
                string town = Last(output, "WndMenu");
                // The town results match a win without a revive, 5140 gold, and the diamonds are
                // still 300, which shows the first revive was free.
                Assert.Contains("Label_Gold \"5140\"", town);
                Assert.Contains("Label_Diamond \"300\"", town);
            }
        }

        /// <summary>
        /// After the first revive, the test waits 2300 frames for a second death, takes the second
        /// revive, and then quits through pause.
        /// </summary>
        [Fact]
        public void ASecondReviveCostsTheDiamondsItShows()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // The quit goes through pause, then the back button, then confirmation in the
                // prompt box, so the diamond total can be read in town.
                string output = game.Run(GameProcess.Then(StartLevel1, "frames 1800", "click WndRevive/Button_Relive", "frames 2300", "show",
                    "click WndRevive/Button_Relive", "frames 60", "show",
                    "click WndCombat/Button_Pause", "click WndLevelPause/Button_Back", "click WndPromptBox/Button_Ok", "frames 300", "show"));
                // The second revive prompt shows a cost of 10 diamonds.
                Assert.Contains("Label_CostNum \"10\"", Last(output, "WndRevive"));
                Assert.Contains("Label_Blood \"600/600\"", Last(output, "WndCombat"));
                // 300 minus the 10 shown gives 290, so the shown cost is the one taken.
                Assert.Contains("Label_Diamond \"290\"", Last(output, "WndMenu"));
            }
        }

        [Fact]
        public void AMedKitBoughtInBattleForDiamondsHealsThePlayer()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // The first med-kit click opens the purchase window. The second click, after
                // buying, uses one kit in battle.
                string output = game.Run(GameProcess.Then(StartLevel1, "frames 300", "click WndCombat/Widget_Props/Button_PropAddHp", "frames 5", "show",
                    "click WndBuyStrategyProp/Button_CommonBuy", "frames 5", "click WndGetGoods_Money/Button_Ok", "frames 5", "show",
                    "click WndCombat/Widget_Props/Button_PropAddHp", "frames 1", "show",
                    "click WndCombat/Button_Pause", "click WndLevelPause/Button_Back", "click WndPromptBox/Button_Ok", "frames 300", "show"));
                // A common purchase costs 10 diamonds, and the town total later drops from 300 to
                // 290.
                Assert.Contains("Label_CommonCost \"10\"", output);
                // The purchase leaves 3 kits. Using one leaves 2, and blood is then full at 600 of
                // 600.
                Assert.Contains("Label_AddHp \"3\"", output);
                Assert.Contains("Label_AddHp \"2\"", output);
                Assert.Contains("Label_Blood \"600/600\"", output);
                Assert.Contains("Label_Diamond \"290\"", Last(output, "WndMenu"));
            }
        }

        /// <summary>
        /// Buying a prop pauses the level while the purchase windows are open. The test checks that
        /// the level clock moves again afterwards.
        /// </summary>
        [Fact]
        public void TheLevelClockRunsAgainOnceABattlePropIsBought()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // Two dumps are taken 90 frames apart after the purchase windows close.
                string output = game.Run(GameProcess.Then(StartLevel1, "frames 300", "click WndCombat/Widget_Props/Button_PropAddHp", "frames 5",
                    "click WndBuyStrategyProp/Button_CommonBuy", "frames 5", "click WndGetGoods_Money/Button_Ok", "frames 5", "show", "frames 90", "show"));
                // Reads the digits after the white colour tag in each Label_Seconds value. There
                // must be at least two matches for the indexing below.
                MatchCollection clock = Regex.Matches(output, "Label_Seconds \"\\[ffffff\\](\\d+)");
                // The second reading must be exactly 3 above the first, for example 57 then 60.
                Assert.Equal(3, int.Parse(clock[1].Groups[1].Value) - int.Parse(clock[0].Groups[1].Value));
            }
        }

        /// <summary>
        /// Fires for 60 frames to collect some gold, pauses and continues once, then pauses again
        /// and quits.
        /// </summary>
        [Fact]
        public void QuittingAPausedLevelKeepsTheGoldCollectedAndTakesNoEnergy()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                string output = game.Run(GameProcess.Then(StartLevel1, "press WndCombat/Button_Attack", "frames 60", "release WndCombat/Button_Attack", "frames 60",
                    "click WndCombat/Button_Pause", "frames 5", "show", "click WndLevelPause/Button_Continue", "frames 5",
                    "click WndCombat/Button_Pause", "click WndLevelPause/Button_Back", "frames 5", "show",
                    "click WndPromptBox/Button_Ok", "frames 300", "show"));
                Assert.Contains("WndLevelPause", output);
                // The confirmation prompt warns that the level's progress will be lost.
                Assert.Contains("Label_Content \"Quit this level? Your progress in it will be lost.\"", output);
                // The gold collected so far is read from the last pause window, before the quit.
                int collected = Number(Last(output, "WndLevelPause"), "Label_Gold");
                Assert.True(collected > 0);
                string town = Last(output, "WndMenu");
                // Town gold equals 5000 plus the collected amount. For example, 25 collected gives
                // 5025, so the pickups are kept even though the level is abandoned.
                Assert.Equal(5000 + collected, Number(town, "Label_Gold"));
                // Quitting takes no energy.
                Assert.Contains("Label_Power \"60/60\"", town);
            }
        }

        /// <summary>
        /// Level three is unlocked and started by index 2. The victory is followed by a gift-bag
        /// offer, and the second bag is bought.
        /// </summary>
        [Fact]
        public void TheGiftBagOfferedAfterWinningLevelThreeIsBoughtWithDiamonds()
        {
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("WaitPassLevelIDIndex", 2).WithInt("LevelLock_1", 0).WithInt("LevelLock_2", 0))
            {
                // The attack is released before the dump, so the offer window is shown before any
                // click.
                string output = game.Run(GameProcess.Then(StartLevel(2), "press WndCombat/Button_Attack", "frames 1200", "release WndCombat/Button_Attack", "show",
                    "click WndAdvertisement/Button_BuyAd#2", "frames 30", "click WndSettlement_Victory/Sprite_Main", "frames 300", "show"));
                Assert.Contains("WndAdvertisement", output);
                string town = Last(output, "WndMenu");
                // Town gold is 5000 plus the victory gold plus 300 plus 3000 from the bag. For
                // example, a victory of 60 gives 8360.
                Assert.Equal(5000 + Number(output, "Label_Victory_Gold") + 300 + 3000, Number(town, "Label_Gold"));
                // The bag is paid for with 50 diamonds, taking 300 down to 250.
                Assert.Contains("Label_Diamond \"250\"", town);
            }
        }

        [Fact]
        public void TheMoneyPricedGiftBagAfterWinningLevelFourGrantsNothingWhenTheBillingAnswersUnpaid()
        {
            // Level four opens with dialogue lines and ends with dialogue before the offer. Each
            // dialogue is clicked through so that the battle and the offer are reached.
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("WaitPassLevelIDIndex", 3).WithInt("LevelLock_1", 0)
                .WithInt("LevelLock_2", 0).WithInt("LevelLock_3", 0))
            {
                string output = game.Run(GameProcess.Then(StartLevel(3), "click WndDialogue/Button_Click", "frames 60", "click WndDialogue/Button_Click", "frames 200",
                    "press WndCombat/Button_Attack", "frames 1200", "release WndCombat/Button_Attack", "click WndDialogue/Button_Click", "frames 300", "show",
                    "click WndAdvertisement/Button_BuyAd#1", "frames 30", "click WndSettlement_Victory/Sprite_Main", "frames 300", "show"));
                // GameProcess.Block returns the offer window's dump, and the first ad widget must
                // be inside it.
                Assert.Contains("Widget_Ad#1", GameProcess.Block(output, "WndAdvertisement"));
                // The billing line reports the money-priced bag as not paid.
                Assert.Contains("Billing ad_1: not paid", output);
                // Diamonds are unchanged at 300.
                Assert.Contains("Label_Diamond \"300\"", Last(output, "WndMenu"));
                // The saved prefs file on disk still holds the WQ04002_Lock key at 1, so the
                // weapon in the bag was not granted.
                Assert.Contains("\"WQ04002_Lock\": 1", System.IO.File.ReadAllText(System.IO.Path.Combine(game.PrefsDir, "PlayerPrefs.json")));
            }
        }

        [Fact]
        public void LosingLevelTwoRecommendsABetterWeaponWhoseBuyButtonOpensItsWeaponPage()
        {
            // The first level is marked cleared, so the second level, index 1, can be started and
            // then lost.
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("WaitPassLevelIDIndex", 1).WithInt("LevelLock_1", 0))
            {
                // Declining the revive leads to the weapon recommendation. Its buy button is then
                // followed.
                string output = game.Run(GameProcess.Then(StartLevel(1), "frames 1800", "click WndRevive/Button_Back", "frames 30", "show",
                    "click WndRecommendWeapon/Button_Buy", "frames 300", "show"));
                Assert.Contains("WndRecommendWeapon", output);
                // The recommendation window shows a spend of 200.
                Assert.Contains("Label_Spend \"200\"", output);
                // The weapon page must name Gatling, and the weapon list must appear after it, in
                // the same tail of the output.
                string page = Last(output, "WndWeaponInfo");
                Assert.Contains("Label_Name \"Gatling\"", page);
                Assert.Contains("WndWeaponList", page);
            }
        }

        [Fact]
        public void TheFailSettlementJumpsToTheWeaponScreenInTown()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // The fail settlement offers a weapon shortcut, and the test follows it.
                string output = game.Run(GameProcess.Then(StartLevel1, "frames 1800", "click WndRevive/Button_Back", "frames 30", "show",
                    "click WndSettlement_Fail/Sprite_Weapon", "frames 300", "show"));
                Assert.Contains("WndSettlement_Fail", output);
                // In the tail after the last weapons dump, the menu is present, so the weapon
                // screen opened in town.
                Assert.Contains("WndMenu", Last(output, "WndWeapons"));
            }
        }

        [Fact]
        public void TheKillBonusOfAHandbookMonsterIsPaidOnce()
        {
            // One handbook monster is unlocked and has five saved kills. Its kill bonus can then
            // be claimed from the monster info window.
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("MonsterLock_1", 0).WithInt("MonsterKillAmount_1", 5))
            {
                // The Get button is clicked twice, with a dump after each click.
                string output = game.Run("frames 300", "click WndMain/Button_Level", "frames 30", "click WndLevel/Button_Monster", "frames 30",
                    "show", "click WndLevelMonsterHandbook/ItemLevelMonster/Button_Select", "frames 30",
                    "click WndLevelMonsterInfo/Button_Get", "frames 30", "show", "click WndLevelMonsterInfo/Button_Get", "frames 30", "show");
                // The handbook count shows one of four monsters unlocked.
                Assert.Contains("Label_MonsterCount \"01/04\"", output);
                // After the claim, the Get button in the last info dump is disabled, so a second
                // click does nothing.
                Assert.Contains("Button_Get (button disabled)", Last(output, "WndLevelMonsterInfo"));
                // Gold is 5500, one bonus of 500 over 5000, not two.
                Assert.Contains("Label_Gold \"5500\"", Last(output, "WndMenu"));
            }
        }

        [Fact]
        public void TheFourKillsOfLevelOneAreCountedInTheMonsterHandbook()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // After a win on level 1, the test opens the info page of the first two handbook
                // monsters, with a dump of each.
                string output = game.Run(GameProcess.Then(StartLevel1, "press WndCombat/Button_Attack", "frames 900", "click WndSettlement_Victory/Sprite_Main", "frames 300",
                    "click WndMain/Button_Level", "frames 30", "click WndLevel/Button_Monster", "frames 30",
                    "click WndLevelMonsterHandbook/ItemLevelMonster[0]/Button_Select", "frames 30", "show", "click WndLevelMonsterInfo/Button_Return", "frames 30",
                    "click WndLevelMonsterHandbook/ItemLevelMonster[1]/Button_Select", "frames 30", "show"));
                int kills = 0;
                // Sums the kill count before the slash in every Label_KillAmount found across both
                // info dumps.
                foreach (Match m in Regex.Matches(output, "Label_KillAmount \"(\\d+)/"))
                    kills += int.Parse(m.Groups[1].Value);
                // Level 1 has four targets, so the two monsters together must show 4 kills.
                Assert.Equal(4, kills);
            }
        }

        [Fact]
        public void TestDrivingALockedWeaponPlaysALevelAndReturnsToTownWithoutReward()
        {
            // Picks a weapon from the speed-weapon list and uses its try button, which starts a
            // battle straight from the weapon page.
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("WaitPassLevelIDIndex", 1).WithInt("LevelLock_1", 0))
            {
                string output = game.Run("frames 300", "click WndMain/Button_Weapon", "frames 30", "click WndWeapons/Button_SpeedWeapon", "frames 30",
                    "click WndWeaponList/ItemWeapon_WQ19001/Sprite_Select", "frames 30", "click WndWeaponInfo/Button_Try", "frames 200", "show",
                    "press WndCombat/Button_Attack", "frames 1100", "show");
                // The trial battle shows a "Daily" target line of 0 of 4, instead of a level name.
                Assert.Contains("Label_TargetContent \"Daily  [ff0000]0[-]/4\"", output);
                string town = Last(output, "WndMenu");
                // The output after the final combat dump contains the main window, so play came
                // back to town.
                Assert.Contains("WndMain", output.Substring(output.LastIndexOf("WndCombat")));
                // The trial gives no gold and takes no energy. Gold stays at 5000 and energy at
                // 60/60.
                Assert.Contains("Label_Gold \"5000\"", town);
                Assert.Contains("Label_Power \"60/60\"", town);
            }
        }

        [Fact]
        public void StartIsRefusedWhenEnergyIsBelowTheLevelsCost()
        {
            // Energy is set to 2 along with a saved power timestamp, and then the start of level 1
            // is tried.
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("PlayerPower", 2).WithInt("PlayerPowerLastTime_H", 1000000))
            {
                string output = game.Run(GameProcess.Then(StartLevel1, "show"));
                // Start is refused with a prompt that offers more energy. No combat window is ever
                // dumped.
                Assert.Contains("Label_Content \"Not enough power. Get more power?\"", output);
                Assert.DoesNotContain("WndCombat", output);
                // The refused start leaves energy at 2 of 60.
                Assert.Contains("Label_Power \"2/60\"", output);
            }
        }

        [Fact]
        public void SweepWithoutTicketsIsRefusedAndCostsNothing()
        {
            // The level is cleared, but no sweep tickets are set, so a sweep is tried with none.
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("WaitPassLevelIDIndex", 1).WithInt("LevelLock_1", 0))
            {
                string output = game.Run("frames 300", "click WndMain/Button_Level", "frames 30",
                    "click WndLevel/Grid_Levels/ItemLevelChapter_0/Button_Level#0", "frames 30",
                    "click WndLevelReady/Button_SweepOneTimes", "frames 30", "show");
                // The sweep is refused with a ticket message. No result window appears, and energy
                // stays at 60/60.
                Assert.Contains("Label_Content \"Not enough sweep tickets.\"", output);
                Assert.DoesNotContain("WndSweepResult", output);
                Assert.Contains("Label_Power \"60/60\"", output);
            }
        }

        [Fact]
        public void ABossLevelIsWonWhenTheBossDiesAndPaysItsDrop()
        {
            // Levels one to four are unlocked, and the fifth, index 4, is started.
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("WaitPassLevelIDIndex", 4).WithInt("LevelLock_1", 0)
                .WithInt("LevelLock_2", 0).WithInt("LevelLock_3", 0).WithInt("LevelLock_4", 0))
            {
                string output = game.Run(GameProcess.Then(StartLevel(4), "show", "press WndCombat/Button_Attack", "frames 1200", "show"));
                // The target line shows only the level name, with no kill counter.
                Assert.Contains("Label_TargetContent \"Level 5\"", output);
                // The boss level's victory pays 80 gold.
                Assert.Contains("Label_Victory_Gold \"80\"", output);
            }
        }

        [Fact]
        public void LevelFoursLinesAreTalkedAtItsStartAndAtItsVictoryBeforeTheSettlement()
        {
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("WaitPassLevelIDIndex", 3).WithInt("LevelLock_1", 0)
                .WithInt("LevelLock_2", 0).WithInt("LevelLock_3", 0))
            {
                string output = game.Run(GameProcess.Then(StartLevel(3), "show", "click WndDialogue/Button_Click", "frames 60", "show",
                    "click WndDialogue/Button_Click", "frames 200", "press WndCombat/Button_Attack", "frames 1200", "show",
                    "click WndDialogue/Button_Click", "frames 300", "show"));
                // The output must contain a dialogue dump whose first child is Widget_Left, a
                // later dump that has Widget_Right among its indented children, and then another
                // dump starting with Widget_Left. The start lines are left then right, and the
                // victory line is left.
                Assert.Matches("WndDialogue\n  Widget_Left\n(.|\n)*WndDialogue\n(  .*\n)*  Widget_Right\n(.|\n)*WndDialogue\n  Widget_Left\n", output);
                // The victory settlement first appears after the last dialogue dump, so the
                // closing line comes before the settlement.
                Assert.True(output.IndexOf("WndSettlement_Victory") > output.LastIndexOf("WndDialogue\n"));
            }
        }

        [Fact]
        public void AChallengeLevelIsWonBySurvivingItsTimeWithoutAKill()
        {
            // The third level, index 2, is started and left untouched for 1200 frames with no
            // attack.
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("WaitPassLevelIDIndex", 2).WithInt("LevelLock_1", 0).WithInt("LevelLock_2", 0))
            {
                string output = game.Run(GameProcess.Then(StartLevel(2), "frames 1200", "show"));
                // Surviving alone wins, and the victory pays 0 gold because nothing was killed.
                Assert.Contains("WndSettlement_Victory", output);
                Assert.Contains("Label_Victory_Gold \"0\"", output);
            }
        }

        [Fact]
        public void AWinWhoseExpDropReachesANewRankShowsThePlayerUpgrade()
        {
            // Starting from 250 experience, the 50 experience dropped by level 1 brings the total
            // to 300.
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("PlayerExp", 250))
            {
                string output = game.Run(GameProcess.Then(StartLevel1, "press WndCombat/Button_Attack", "frames 900", "show",
                    "click WndPlayerUpgrade/Button_Ok", "frames 5", "click WndSettlement_Victory/Sprite_Main", "frames 300", "show"));
                // The drop shows as x50 in the victory settlement.
                Assert.Contains("Label_GoodsCount \"x50\"", Last(output, "WndSettlement_Victory"));
                // The upgrade window shows the rank-2 icon.
                Assert.Contains("Sprite_RankIcon [ui_rank_2]", Last(output, "WndPlayerUpgrade"));
                string town = Last(output, "WndMenu");
                Assert.Contains("Label_Level \"Lv.2\"", town);
                // In town the level reads Lv.2 with 300 of 600 experience.
                Assert.Contains("Label_Exp \"300/600\"", town);
            }
        }

        [Fact]
        public void TheSuperOfferInBattleShowsEachOfItsThreeProps()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // The super offer grants three props, each shown in its own goods window. Two of
                // the three are closed with Ok, and a dump is taken after each step.
                string output = game.Run(GameProcess.Then(StartLevel1, "frames 300", "click WndCombat/Widget_Props/Button_PropAddHp", "frames 5",
                    "click WndBuyStrategyProp/Button_SuperBuy", "frames 5", "show", "click WndGetGoods_Money/Button_Ok", "frames 5", "show",
                    "click WndGetGoods_Money/Button_Ok", "frames 5", "show"));
                // Each of the three goods names must appear somewhere in the output.
                Assert.Contains("Label_GoodsName \"You got:Med Kit\"", output);
                Assert.Contains("Label_GoodsName \"You got:Ammo Pack\"", output);
                Assert.Contains("Label_GoodsName \"You got:Air Strike\"", output);
                // At least one of the goods windows shows a count of 4.
                Assert.Contains("Label_GoodsNum \"+4\"", output);
            }
        }

        [Fact]
        public void TheBackpackPropTabListsSweepTicketsAndBattleProps()
        {
            // Saved values give three sweep tickets and two of the first battle prop, so the
            // backpack prop tab has entries to list.
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("SweepTimes", 3).WithInt("PlayerPropNums_0", 2))
            {
                string output = game.Run("frames 300", "click WndMain/Button_Equip", "frames 30", "click WndBackpackMain/Button_Backpack", "frames 30",
                    "click WndBackpack1/Button_Tab_Prop", "frames 30", "show");
                // The \s+ gaps allow the newlines and indentation between an item's icon, its
                // empty level label and its amount. The ticket item must show 3.
                Assert.Matches("Sprite_icon \\[ui_icon_sweepticket\\]\\s+Label_level \"\"\\s+Label_amount \"3\"", output);
                // The SP01 battle prop must show an amount of 2.
                Assert.Matches("Sprite_icon \\[ui_icon_SP01\\]\\s+Label_level \"\"\\s+Label_amount \"2\"", output);
            }
        }
    }
}
