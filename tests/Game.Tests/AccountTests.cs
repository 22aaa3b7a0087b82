/*
 * Drives the game through the tutorial, naming, sign-in and the account screens, then checks the
 * window listings that each "show" adds to the output. Each test makes a GameProcess, may seed it
 * with PastTutorial and WithInt values, and passes Run a script of frame waits, presses, releases,
 * clicks and text inputs. Tutorial and Account supply the shared openings of these scripts. The
 * asserts search the returned text, often cut down with Last or Substring to the listing taken
 * after a given step.
 */
using System.Collections.Generic;
using Xunit;

namespace BeldeVia.Tests
{
    // Onboarding and account (jobs 1-8): the tutorial, the name, the sign-in and the account screens.
    public class AccountTests
    {
        // The tutorial level played as a player does, up to its end button.
        private static readonly string[] Tutorial =
        {
            "frames 300", "press WndTeach/Button_Move", "release WndTeach/Button_Move", "frames 100",
            "click WndTeach/Button_Roll", "frames 150", "click WndTeach/Button_Attack", "press WndCombat/Button_Attack",
            "frames 600", "click WndTeach/Button_Prop", "frames 600", "click WndTeach/Button_QuickSwitchWeapon",
            "frames 900", "click WndTeach/Button_End", "frames 30"
        };

        /// <summary>
        /// Puts a 300-frame wait, a click on WndMenu's head button and 5 more frames ahead of the
        /// given commands, so a test's own steps run once the account window is open.
        /// </summary>
        private static string[] Account(params string[] commands)
        {
            return GameProcess.Then(new string[] { "frames 300", "click WndMenu/Button_Head", "frames 5" }, commands);
        }

        // The output from the last listing of that window on.
        private static string Last(string output, string window)
        {
            // Both newlines are needed so only a line holding just the window name matches:
            // "\nWndAccount\n" does not match inside "\nWndAccountPlayerInfo\n". No match gives an
            // empty string, so a following Contains fails rather than Substring throwing. The
            // slice runs to the end of the output, not to the next window.
            int at = output.LastIndexOf("\n" + window + "\n");
            return at < 0 ? string.Empty : output.Substring(at);
        }

        [Fact]
        public void TheTutorialsEndButtonIsNotThereToSkipItsFirstStep()
        {
            using (GameProcess game = new GameProcess())
            {
                // Button_End is clicked before any tutorial step is done; the first step's Move
                // button must still be listed in WndTeach afterwards.
                string output = game.Run("frames 300", "click WndTeach/Button_End", "frames 30", "show");
                Assert.Contains("Button_Move (button)", GameProcess.Block(output, "WndTeach"));
            }
        }

        [Fact]
        public void TheTutorialLevelPlaysToItsEndAndAsksForAName()
        {
            using (GameProcess game = new GameProcess())
            {
                // Tutorial finishes with Button_End and 30 frames, so the show lists what follows
                // the last step.
                string output = game.Run(GameProcess.Then(Tutorial, "show"));
                Assert.Contains("TeachLevelStep_6", output);
                Assert.Contains("WndLogin\n  Widget_Login\n  Input_ID", output);
                // Everything from the first WndLogin mention on must lack WndTeach, so the
                // tutorial window is gone once the name prompt shows.
                Assert.DoesNotContain("WndTeach", output.Substring(output.IndexOf("WndLogin")));
            }
        }

        [Fact]
        public void ANameAfterTheTutorialEntersTheMainCityWithTheStartingPlayer()
        {
            using (GameProcess game = new GameProcess())
            {
                // Hero is typed after the tutorial; 300 frames later the main window must show
                // level 0, 5000 gold, 300 diamonds and weapon WQ12003 on the shown player.
                string output = game.Run(GameProcess.Then(Tutorial, "input WndLogin/Input_ID Hero", "click WndLogin/Button_Login", "frames 300", "show"));
                Assert.Contains("WndMain", output);
                Assert.Contains("Label_Name \"Hero\"", output);
                Assert.Contains("Label_Level \"Lv.0\"", output);
                Assert.Contains("Label_Gold \"5000\"", output);
                Assert.Contains("Label_Diamond \"300\"", output);
                Assert.Contains("Unit ShowPlayer 1 weapon WQ12003", output);
            }
        }

        [Fact]
        public void TheMailButtonSignsInAndLogsInToTheGameServer()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // The sign-in line is matched only up to "local-", so any id text after it passes.
                string output = game.Run("frames 300", "click WndMain/Button_Mail", "frames 60", "show");
                Assert.Contains("GPSManager: signed in as local-", output);
                Assert.Contains("WndMail", output);
                Assert.Contains("Label_Introduction \"Welcome\"", output);
            }
        }

        [Fact]
        public void RenamingRefusesABadWordAndTakesACleanName()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // One script covers both attempts: the bad word is submitted and listed, the
                // prompt is closed with Button_Ok, then Rambo is submitted and listed again.
                string output = game.Run(Account("click WndAccount/Button_AmendName", "input WndResetName/Input_ID youidiot",
                    "click WndResetName/Button_ResetName", "show", "click WndResetName/Button_Ok", "input WndResetName/Input_ID Rambo",
                    "click WndResetName/Button_ResetName", "show"));
                // Cutting before the last WndAccount listing leaves only what was printed for the
                // refused attempt, where the prompt shows and the name is still Player123.
                string refused = output.Substring(0, output.LastIndexOf("\nWndAccount\n"));
                Assert.Contains("Widget_Prompt", refused);
                Assert.Contains("Label_AccountName \"Player123\"", refused);
                string taken = Last(output, "WndAccount");
                Assert.Contains("Label_AccountName \"Rambo\"", taken);
                Assert.Contains("Label_Name \"Rambo\"", taken);
                // Splitting on "WndResetName\n" yields one more piece than there are matches, so
                // subtracting 1 counts the listings: two listings would give 3 pieces and a count
                // of 2. Exactly 1 means the rename window was listed after the refusal but not
                // after the clean name.
                Assert.Equal(1, output.Split(new string[] { "WndResetName\n" }, System.StringSplitOptions.None).Length - 1);
            }
        }

        [Fact]
        public void ACountryFlagIsPickedFromTheList()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // The first show lists the open country list, with the Asia title and a ui_flag_3
                // entry; Button_Country_0[1] is then clicked and the second show is the one Last
                // picks.
                string output = game.Run(Account("click WndAccountPlayerInfo/Button_Country", "show",
                    "click WndAccountPlayerInfo/Button_Country_0[1]", "frames 5", "show"));
                Assert.Contains("Label_Title \"Asia\"", output);
                Assert.Contains("icon [ui_flag_3]", output);
                string after = Last(output, "WndAccountPlayerInfo");
                // After the pick the player info carries ui_flag_2 and the country list is no
                // longer listed.
                Assert.Contains("Sprite_Country [ui_flag_2]", after);
                Assert.DoesNotContain("Widget_Countries", after);
            }
        }

        [Fact]
        public void ARankedPlayersFlagIsKeptOnlyOnceTheServerTakesIt()
        {
            // With PvpRank 5 the same pick is tried twice. The first try is refused with the
            // connection prompt, which Button_Ok closes, and neither try may change the saved
            // CountryName.
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("PvpRank", 5))
            {
                string output = game.Run(Account("click WndAccountPlayerInfo/Button_Country", "click WndAccountPlayerInfo/Button_Country_0[1]",
                    "frames 5", "show", "click WndPromptBox/Button_Ok", "frames 300", "click WndAccountPlayerInfo/Button_Country",
                    "click WndAccountPlayerInfo/Button_Country_0[1]", "frames 300"));
                Assert.Contains("WndPromptBox\n  Label_Title \"Notice\"\n  Label_Content \"Cannot connect to the server. Please check your network and try again.\"", output);
                // The prefs file under PrefsDir is read directly, so the check covers the stored
                // value and not only what a window shows.
                Assert.Contains("\"CountryName\": \"China\"", System.IO.File.ReadAllText(System.IO.Path.Combine(game.PrefsDir, "PlayerPrefs.json")));
            }
        }

        [Fact]
        public void TheProfileShowsLevelAndRankAndTheLadderTellsWhatARankNeeds()
        {
            // PlayerExp 350 must give level 2 and Sergeant. The Captain row then asks for 250 more
            // EXP, so that rank is reached at 350 + 250 = 600 EXP.
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("PlayerExp", 350))
            {
                string output = game.Run(Account("click WndAccount/Button_ScopeWeapon", "frames 5", "show", "click WndAccountPlayerInfo/Button_Military",
                    "frames 5", "show", "click WndAccountMilitary/Button_Rank_3", "show"));
                Assert.Contains("Label_Lv \"Lv:2\"", output);
                Assert.Contains("Label_RankIcon \"Sergeant\"", output);
                Assert.Contains("Unit ShowPlayer 1 weapon WQ02001", output);
                // From the first WndAccountMilitary listing on, before Button_Rank_3 is clicked,
                // the current rank row reads as reached.
                string current = output.Substring(output.IndexOf("\nWndAccountMilitary\n"));
                Assert.Contains("Label_RankName \"Sergeant\"\n  Label_Condition \"Rank reached\"", current);
                Assert.Contains("Label_RankName \"Captain\"\n  Label_Condition \"250 more EXP needed\"", Last(output, "WndAccountMilitary"));
            }
        }

        [Fact]
        public void TheStatisticsShowThePlayersRecords()
        {
            // TotalGameTime 125 must print as "02:05", since 125 = 2 × 60 + 5; the other counters
            // print as stored.
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("KilledMonsterNum", 42).WithInt("KilledBossNum", 3)
                .WithInt("DeadTimes", 7).WithInt("MaxHurtValue", 950).WithInt("TotalGameTime", 125))
            {
                string output = game.Run(Account("click WndAccount/Button_WeaponType_1", "frames 30", "show"));
                Assert.Contains("Label_TotalGameTime \"02:05\"", output);
                Assert.Contains("Label_KilledMonsterNum \"42\"", output);
                Assert.Contains("Label_KilledBossNum \"3\"", output);
                Assert.Contains("Label_DeadTimes \"7\"", output);
                Assert.Contains("Label_MaxHurtValue \"950\"", output);
            }
        }

        [Fact]
        public void TheLargestHitOfAFightIsTheStatisticsMaxHurtValue()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // StartLevel1 comes from CampaignTests. Attack is held for 900 frames, the victory
                // screen is closed and the statistics page is opened, where the fight's largest
                // hit, 60, must show.
                string output = game.Run(GameProcess.Then(CampaignTests.StartLevel1, "press WndCombat/Button_Attack", "frames 900",
                    "click WndSettlement_Victory/Sprite_Main", "frames 300", "click WndMenu/Button_Head", "frames 5",
                    "click WndAccount/Button_WeaponType_1", "frames 30", "show"));
                Assert.Contains("Label_MaxHurtValue \"60\"", output);
            }
        }

        [Fact]
        public void AFinishedAchievementPaysItsRewardOnce()
        {
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("LA_1isFinished", 1))
            {
                // Get is clicked twice, but the +10 achievement coins must be paid once: 100
                // becomes 110 and not 120. Diamonds go from 300 to 305, and the button is left
                // disabled with the label Claimed.
                string output = game.Run(Account("click WndAccount/Button_WeaponType_2", "frames 30", "click WndAccountAchievement/Button_Get",
                    "frames 30", "click WndAccountAchievement/Button_Get", "frames 30", "show"));
                Assert.Contains("Label_GoodsNum \"+10\"\n  Sprite_GoodsIcon [ui_common_icon_s_achievementcoin]", output);
                Assert.Contains("Button_Get (button disabled)\n  Label_Get \"Claimed\"", output);
                Assert.Contains("Label_AchievementCoin \"110\"", output);
                Assert.Contains("Label_Diamond \"305\"", output);
            }
        }

        [Fact]
        public void SelectingAnotherAchievementLeavesTheFinishedFirstRowUnlocked()
        {
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("LA_1isFinished", 1))
            {
                // These lines of row 0 pass only when they are printed back to back, so no lock or
                // other widget may sit between the icon and the index after row 1 is selected.
                string output = game.Run(Account("click WndAccount/Button_WeaponType_2", "frames 30",
                    "click WndAccountAchievement/AccountAchievement_1/Sprite_Icon", "frames 5", "show"));
                Assert.Contains("AccountAchievement_0\n      Sprite_Icon [ui_ach_1]\n      Sprite_Index\n      Label_Index \"1\"", output);
            }
        }

        [Fact]
        public void AnUnfinishedAchievementCannotBeClaimed()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // Row 1 is selected and Get is clicked without LA_1isFinished set. Its progress
                // reads 0/10, the button stays disabled and the coins stay at 100.
                string output = game.Run(Account("click WndAccount/Button_WeaponType_2", "frames 30",
                    "click WndAccountAchievement/AccountAchievement_1/Sprite_Icon", "click WndAccountAchievement/Button_Get", "frames 30", "show"));
                Assert.Contains("Label_AchievementName \"Monster Slayer\"", output);
                Assert.Contains("Label_Progress \"0/10\"", output);
                Assert.Contains("Button_Get (button disabled)", output);
                Assert.Contains("Label_AchievementCoin \"100\"", output);
            }
        }
    }
}
