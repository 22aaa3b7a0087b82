/*
 * Drives the game host with scripted UI commands to check the daily copies. Each test seeds a save
 * past the tutorial and joins command fragments (open a copy, fight, settle, go back to the city)
 * into one list. It runs the list in a host process and reads label text from the printed window
 * listings. A second Run in the same test reuses the save folder, so it starts from what the first
 * run saved. Expected numbers follow from the save's defaults, which the assertions imply are 5000
 * gold and 300 diamonds.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace BeldeVia.Tests
{
    public class DailyCopyTests
    {
        // A save past the tutorial whose story progress unlocks every daily copy.
        static GameProcess Game()
        {
            // Story progress 10 opens every copy these tests use.
            // CopiesOpenOnlyOnceTheirStoryLevelIsCleared uses 1 instead, to keep the equipment
            // copy locked.
            return new GameProcess().PastTutorial().WithInt("WaitPassLevelIDIndex", 10);
        }

        // The commands that open the n-th copy of a daily-copy tab of the main city.
        static string[] Open(string tab, int n)
        {
            // n is the zero-based index of the list item. Each click is followed by 30 frames so
            // the next window is open before the next click arrives.
            return new[] { "click WndMain/" + tab, "frames 30", "click WndDailyCopy/ItemDailyCopy[" + n + "]/Button_ToDailyCopyReady", "frames 30" };
        }

        // Starts the copy and holds the fire button for the given frames.
        static string[] Fight(string window, int frames)
        {
            // The 200 frames after Begin let the fight start before the fire button is held. The
            // hold lasts the given frames, and the release ends it.
            return new[] { "click " + window + "/Button_Begin", "frames 200", "press WndCombat/Button_Attack", "frames " + frames, "release WndCombat/Button_Attack" };
        }

        static string[] Commands(params string[][] parts)
        {
            // Every script starts with 300 frames so the host has booted into the main city before
            // the first click.
            List<string> all = new List<string> { "frames 300" };
            foreach (string[] p in parts)
            {
                all.AddRange(p);
            }
            return all.ToArray();
        }

        // The text of the last label of that name in the output.
        static string Label(string output, string name)
        {
            // A label prints as its name, a space and its quoted text, e.g. ` Label_Gold "5037"`
            // yields 5037. Earlier listings stay in the output, so taking the last match reads the
            // latest show.
            MatchCollection m = Regex.Matches(output, " " + name + " \"([^\"]*)\"");
            Assert.True(m.Count > 0, name + " not shown");
            return m[m.Count - 1].Groups[1].Value;
        }

        // The last listing of the window in the output.
        static readonly string[] ToCity = { "frames 300", "show" };

        [Fact]
        public void EndlessModeRunSettlesOnDeathAndPaysTheGoldPickedUp()
        {
            using (GameProcess game = Game())
            {
                // Holding fire for 3000 frames runs until the player dies. Back on the revive
                // window declines the revive and goes to settlement, and a click on the settlement
                // art closes it.
                string output = game.Run(Commands(Open("Button_DailyCopy", 0), Fight("WndDailyCopyOfEndlessMode", 3000),
                    new[] { "click WndRevive/Button_Back", "frames 200", "show", "click WndSettle_Clear/Sprite_Main" }, ToCity));
                int gold = int.Parse(Label(output, "Label_Victory_Gold"));
                Assert.True(gold > 0);
                // The city gold must be the start plus the gold picked up, e.g. a run that picked
                // up 37 must show 5037.
                Assert.Equal((5000 + gold).ToString(), Label(output, "Label_Gold"));
                // 55/60 means the run took 5 of the 60 power.
                Assert.Equal("55/60", Label(output, "Label_Power"));
            }
        }

        [Fact]
        public void DiamondCopyPaysADiamondPerKill()
        {
            using (GameProcess game = Game())
            {
                string output = game.Run(Commands(Open("Button_DailyCopy", 1), Fight("WndDailyCopyOfDiamond", 1200),
                    new[] { "show", "click WndSettle_Clear/Sprite_Main" }, ToCity));
                Assert.Contains("Sprite_GoodsIcon [ui_icon_diamond]", output);
                // Six kills pay six diamonds, and the city then shows 300 + 6 = 306.
                Assert.Equal("x6", Label(output, "Label_GoodsCount"));
                Assert.Equal("306", Label(output, "Label_Diamond"));
            }
        }

        /// <summary>
        /// Picks the striker role and confirms it. The show runs before Return so the chosen role's
        /// sprite can be checked. The equipment copy cannot begin without this team.
        /// </summary>
        static readonly string[] SetTeam = { "click WndDailyCopyOfEquip/Button_SetAttackRole", "frames 10", "click WndLSXDAttackRole/Sprite_StrikerRole",
            "click WndLSXDAttackRole/Button_Confirm", "show", "click WndLSXDAttackRole/Button_Return", "frames 10" };

        [Fact]
        public void EquipmentCopyDropsEquipmentAndGivesTheFirstClearReward()
        {
            using (GameProcess game = Game())
            {
                string output = game.Run(Commands(Open("Button_DailyCopy", 2), SetTeam, Fight("WndDailyCopyOfEquip", 3000),
                    new[] { "show", "click WndSettlement_Victory/Sprite_Main" }, ToCity));
                Assert.Contains("WndSettlement_Victory", output);
                Assert.Contains("Sprite_GoodsIcon [ui_equip_1]", output);
                // The first clear adds 20 diamonds, so the city shows 300 + 20 = 320.
                Assert.Equal("+20", Label(output, "Label_GoodsNum"));
                Assert.Equal("320", Label(output, "Label_Diamond"));
            }
        }

        [Fact]
        public void UnlockingATeamSlotCostsDiamondsAndLiftsItsLock()
        {
            using (GameProcess game = Game())
            {
                // Tapping the locked first slot opens a prompt, and OK pays for the unlock: 300 −
                // 50 = 250.
                string output = game.Run(Commands(Open("Button_DailyCopy", 2), new[] { "click WndDailyCopyOfEquip/Sprite_WeaponType_1", "frames 5", "click WndPromptBox/Button_Ok", "frames 5", "show" }));
                Assert.Equal("250", Label(output, "Label_Diamond"));
                // A fresh run on the same save shows the slot stayed unlocked, while the second
                // slot keeps its lock.
                output = game.Run(Commands(Open("Button_DailyCopy", 2), new[] { "show" }));
                Assert.Contains("Sprite_WeaponType_Lock_2", output);
                Assert.DoesNotContain("Sprite_WeaponType_Lock_1", output);
            }
        }

        [Fact]
        public void HuntingTeamIsSavedAndEnablesTheStart()
        {
            using (GameProcess game = Game())
            {
                string output = game.Run(Commands(Open("Button_DailyCopy", 2), new[] { "show" }));
                // With no team set, Begin is listed as disabled.
                Assert.Contains("Button_Begin (button disabled)", output);
                // SetTeam ends with a show, so its output carries the chosen role's sprite.
                output = game.Run(Commands(Open("Button_DailyCopy", 2), SetTeam));
                Assert.Contains("Sprite_StrikerRole [ui_weapon_role_rb_1_2]", output);
                output = game.Run(Commands(Open("Button_DailyCopy", 2), new[] { "show" }));
                Assert.Contains("Button_Begin (button)", output);
            }
        }

        [Fact]
        public void KillMonsterCopyPaysSpecialCoinsShownInTheStore()
        {
            using (GameProcess game = Game())
            {
                // After the fight settles and 300 frames return to the city, the copy is reopened
                // and its store button shows the saved coin balance.
                string output = game.Run(Commands(Open("Button_ChristmasCopy", 1), Fight("WndDailyCopyOfKillMonsterGetSpecialCoin", 1500),
                    new[] { "click WndSettlement_Victory/Sprite_Main", "frames 300" }, Open("Button_ChristmasCopy", 1),
                    new[] { "click WndDailyCopyOfKillMonsterGetSpecialCoin/Button_GotoStore", "frames 30", "show" }));
                // One run pays 12 special coins.
                Assert.Equal("x12", Label(output, "Label_SpecialCoin"));
            }
        }

        [Fact]
        public void SecondDifficultyOfTheDiamondAndKillMonsterCopiesCanBeChosen()
        {
            using (GameProcess game = Game())
            {
                // ItemDailyCopyOfDiamond[1] is the second difficulty. It pays x12 against the
                // first difficulty's x6 in DiamondCopyPaysADiamondPerKill.
                string output = game.Run(Commands(Open("Button_DailyCopy", 1), new[] { "click WndDailyCopyOfDiamond/ItemDailyCopyOfDiamond[1]/Button_ToSelectThis" },
                    Fight("WndDailyCopyOfDiamond", 1200), new[] { "show" }));
                Assert.Equal("x12", Label(output, "Label_GoodsCount"));
                // The kill-monster copy's second difficulty pays x24, twice the x12 of its first.
                output = game.Run(Commands(Open("Button_ChristmasCopy", 1), new[] { "click WndDailyCopyOfKillMonsterGetSpecialCoin/ItemDailyCopyOfKillMonsterGetSpecialCoin[1]/Button_ToSelectThis" },
                    Fight("WndDailyCopyOfKillMonsterGetSpecialCoin", 1500), new[] { "show" }));
                Assert.Equal("x24", Label(output, "Label_GoodsCount"));
            }
        }

        [Fact]
        public void KillBossCopyPaysCoinsPerHitAndDropsItsItem()
        {
            using (GameProcess game = Game())
            {
                string output = game.Run(Commands(Open("Button_ChristmasCopy", 0), Fight("WndDailyCopyOfKillBossGetSpecialCoin", 2500), new[] { "show" }));
                Assert.Contains("WndSettlement_Victory", output);
                Assert.Contains("Sprite_GoodsIcon [ui_icon_specialcoin]", output);
                Assert.Contains("Sprite_GoodsIcon [ui_equip_3]", output);
                // The last GoodsCount in the listing is the dropped item's x1. The special coins'
                // x10 appears earlier in the same listing.
                Assert.Equal("x1", Label(output, "Label_GoodsCount"));
                Assert.Contains("Label_GoodsCount \"x10\"", output);
            }
        }

        [Fact]
        public void EquipmentAndKillBossCopiesCanBeReplayedAfterTheirLastStage()
        {
            // The next-stage indices start at 2, so each copy's run is its last stage. The Begin
            // clicks afterwards must still reach combat.
            using (GameProcess game = Game().WithInt("NextDailyCopyOfEquipToBeChallenged", 2).WithInt("NextDailyCopyOfKillBossGetSpecialCoinToBeChallenged", 2))
            {
                game.Run(Commands(Open("Button_DailyCopy", 2), SetTeam, Fight("WndDailyCopyOfEquip", 3000), new[] { "click WndSettlement_Victory/Sprite_Main" }, ToCity,
                    Open("Button_ChristmasCopy", 0), Fight("WndDailyCopyOfKillBossGetSpecialCoin", 2500), new[] { "click WndSettlement_Victory/Sprite_Main" }, ToCity));
                Assert.Contains("WndCombat", game.Run(Commands(Open("Button_DailyCopy", 2), new[] { "click WndDailyCopyOfEquip/Button_Begin", "frames 100", "show" })));
                Assert.Contains("WndCombat", game.Run(Commands(Open("Button_ChristmasCopy", 0), new[] { "click WndDailyCopyOfKillBossGetSpecialCoin/Button_Begin", "frames 100", "show" })));
            }
        }

        [Fact]
        public void KillMonsterAndKillBossCopiesChargeTheirEntryGold()
        {
            using (GameProcess game = Game())
            {
                string output = game.Run(Commands(Open("Button_ChristmasCopy", 1), Fight("WndDailyCopyOfKillMonsterGetSpecialCoin", 1500), new[] { "click WndSettlement_Victory/Sprite_Main" }, ToCity));
                // The kill-monster copy charges 500 gold to enter: 5000 − 500 = 4500.
                Assert.Equal("4500", Label(output, "Label_Gold"));
                output = game.Run(Commands(Open("Button_ChristmasCopy", 0), Fight("WndDailyCopyOfKillBossGetSpecialCoin", 2500), new[] { "click WndSettlement_Victory/Sprite_Main" }, ToCity));
                // The kill-boss copy also charges 500 on the same save: 4500 − 500 = 4000.
                Assert.Equal("4000", Label(output, "Label_Gold"));
            }
        }

        /// <summary>
        /// One full diamond-copy run that settles and waits 300 frames back in the main city, ready
        /// for the next run.
        /// </summary>
        static string[] DiamondRun()
        {
            return Commands(Open("Button_DailyCopy", 1), Fight("WndDailyCopyOfDiamond", 1200), new[] { "click WndSettle_Clear/Sprite_Main", "frames 300" });
        }

        [Fact]
        public void UsedUpAttemptsCanBeBoughtWithDiamonds()
        {
            using (GameProcess game = Game())
            {
                List<string> cmds = new List<string>();
                // Three runs use up the free attempts, so the Begin that follows opens a purchase
                // prompt instead of a fight.
                for (int i = 0; i < 3; i++)
                {
                    cmds.AddRange(DiamondRun());
                }
                cmds.AddRange(Open("Button_DailyCopy", 1));
                cmds.AddRange(new[] { "click WndDailyCopyOfDiamond/Button_Begin", "frames 5", "show", "click WndPromptBox/Button_Ok", "frames 5", "show",
                    "click WndDailyCopyOfDiamond/Button_Begin", "frames 100", "show" });
                string output = game.Run(cmds.ToArray());
                // The prompt quotes the price before anything is bought.
                Assert.Contains("Label_Content \"Spend 20 ", output);
                // 300 + 3 × 6 diamonds from the runs − 20 for the purchase = 298.
                Assert.Contains("Label_Diamond \"298\"", output);
                // Searching only after the last listing that shows 298 proves the fight began
                // after the purchase.
                Assert.Contains("WndCombat", output.Substring(output.LastIndexOf("Label_Diamond \"298\"")));
            }
        }

        [Fact]
        public void NoMoreAttemptsAreSoldThanTheDailyLimit()
        {
            using (GameProcess game = Game())
            {
                List<string> cmds = new List<string>();
                for (int i = 0; i < 5; i++)
                {
                    cmds.AddRange(DiamondRun());
                    // From the third run on, an attempt is bought after each run and the windows
                    // are closed without fighting. The purchases pile up until the daily limit is
                    // reached.
                    if (i >= 2)
                    {
                        cmds.AddRange(Open("Button_DailyCopy", 1));
                        cmds.AddRange(new[] { "click WndDailyCopyOfDiamond/Button_Begin", "frames 5", "click WndPromptBox/Button_Ok", "frames 5", "click WndDailyCopyOfDiamond/Button_Close", "frames 5", "click WndDailyCopy/Button_Return", "frames 30" });
                    }
                }
                cmds.AddRange(Open("Button_DailyCopy", 1));
                cmds.AddRange(new[] { "click WndDailyCopyOfDiamond/Button_Begin", "frames 5", "show" });
                string output = game.Run(cmds.ToArray());
                // Block limits the search to the prompt window, so a Label_Content from another
                // window cannot match.
                Assert.Equal("No more purchases today.", Label(GameProcess.Block(output, "WndPromptBox"), "Label_Content"));
                // Five runs at six diamonds would give 330, so 270 means 60 diamonds went to the
                // purchases in all.
                Assert.Equal("270", Label(output, "Label_Diamond"));
            }
        }

        [Fact]
        public void CopiesOpenOnlyOnceTheirStoryLevelIsCleared()
        {
            // At story progress 1 the equipment copy is still locked, but the endless copy is
            // already open.
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("WaitPassLevelIDIndex", 1))
            {
                string output = game.Run(Commands(Open("Button_DailyCopy", 2), new[] { "show" }));
                // The host reports the refused click on the disabled item, and no equipment window
                // opens.
                Assert.Contains("disabled: WndDailyCopy/ItemDailyCopy[2]/Button_ToDailyCopyReady", output);
                Assert.DoesNotContain("WndDailyCopyOfEquip", output);
                output = game.Run(Commands(Open("Button_DailyCopy", 0), new[] { "show" }));
                Assert.Contains("WndDailyCopyOfEndlessMode", output);
            }
        }

        [Fact]
        public void EquipmentCopyStagesMustBePlayedInOrder()
        {
            using (GameProcess game = Game())
            {
                // The right arrow selects the stage after the next one to be challenged, so Begin
                // must be refused.
                string output = game.Run(Commands(Open("Button_DailyCopy", 2), SetTeam, new[] { "click WndDailyCopyOfEquip/Sprite_EquipModule_ArrowRight",
                    "click WndDailyCopyOfEquip/Button_Begin", "frames 100", "show" }));
                Assert.Equal("Clear the previous level first.", Label(GameProcess.Block(output, "WndPromptBox"), "Label_Content"));
                Assert.DoesNotContain("WndCombat", output);
            }
        }

        [Fact]
        public void ClosingACopyGoesBackToTheListOfCopies()
        {
            using (GameProcess game = Game())
            {
                string output = game.Run(Commands(Open("Button_DailyCopy", 1), new[] { "click WndDailyCopyOfDiamond/Button_Close", "frames 30", "show" }));
                // Block reads only the list window, and its title shows it is the one on screen
                // after Close.
                Assert.Contains("Label_Title \"Battle Instinct\"", GameProcess.Block(output, "WndDailyCopy"));
            }
        }

        [Fact]
        public void HuntingDailyTaskLeadsToTheEquipmentCopy()
        {
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("WaitPassLevelIDIndex", 20))
            {
                // Opens the task window's daily tab and taps Go on the seventh daily task. Story
                // progress 20 is what the test uses for this path.
                string output = game.Run("frames 300", "click WndMain/Button_Task", "frames 30", "click WndTask/Button_Task_Project#1", "frames 30",
                    "click WndDailyTask/ItemDailyTask[6]/Sprite_Go", "frames 30", "show");
                Assert.Contains("Label_CopyTitle \"Hunting Operation\"", GameProcess.Block(output, "WndDailyCopyOfEquip"));
            }
        }
    }
}
