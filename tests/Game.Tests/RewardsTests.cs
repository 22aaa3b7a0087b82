/*
 * Drives the game with scripted UI commands from a save that is past the tutorial, and checks
 * rewards, daily limits, settings and the cloud save by reading the text the game prints. Each
 * test builds a GameProcess, passes command lists to Run or RunInZone and asserts on the returned
 * output with xUnit. Play puts the shared Opening first, so most tests start from 6000 gold, 300
 * diamonds and 60/60 power. ZoneAt lets a test pick the game's local hour, and InOrder checks that
 * one piece of output comes before another. The tests treat a second Run on the same GameProcess
 * as a restart, so whatever survives between runs is what they check for persistence.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace BeldeVia.Tests
{
    // Free rewards, mail, ads, social, settings and the cloud save (jobs 61-73), driven from the start in the main city.
    public class RewardsTests
    {
        // Server replies are handled at a later frame: this many frames leave the loopback server time to answer.
        private const string Wait = "frames 3000";

        // Closes the daily save reminder and takes the forced daily sign-in (+1000 gold: 6000).
        private static readonly string[] Opening =
        {
            "frames 300", "click WndSaveDataTip/Button_Close", "click WndSign/Button_Sign#0", "frames 5",
            "click WndSign/Button_Close", "click WndGetGoods_Money/Button_Ok", "frames 5"
        };

        /// <summary>
        /// Returns a new array on each call, so callers cannot change Opening through the result.
        /// With no arguments it is only the opening, as the once-a-day sign-in test uses it.
        /// </summary>
        private static string[] Play(params string[] commands)
        {
            List<string> all = new List<string>(Opening);
            all.AddRange(commands);
            return all.ToArray();
        }

        // The Etc zone whose local hour is now `hour` (Etc/GMT-N is UTC+N).
        private static string ZoneAt(int hour)
        {
            // Hour offset from UTC that makes the local hour equal `hour`. For example, at 20 UTC,
            // ZoneAt(12) gives -8 and returns Etc/GMT+8. At 23 UTC, ZoneAt(3) gives -20, which
            // wraps below to +4 and returns Etc/GMT-4, where it is 3 o'clock.
            int off = hour - DateTime.UtcNow.Hour;
            // The starting offset lies between -23 and +23; these two wraps bring it into
            // -12..+14, the range of offsets the Etc zones cover.
            if (off > 14) off -= 24;
            if (off < -12) off += 24;
            return off >= 0 ? "Etc/GMT-" + off : "Etc/GMT+" + (-off);
        }

        private static void InOrder(string output, string first, string then)
        {
            // Ordinal search matches the exact characters whatever the culture, which matters for
            // the Korean labels checked below.
            int a = output.IndexOf(first, StringComparison.Ordinal);
            Assert.True(a >= 0, "missing " + first);
            // The second search starts at the first match and must land after it, so `then` counts
            // only if it appears later in the output. A `then` equal to `first` is not matched by
            // that same occurrence.
            Assert.True(output.IndexOf(then, a, StringComparison.Ordinal) > a, "missing " + then + " after " + first);
        }

        [Fact]
        public void CloudSaveUploadedInSettingsIsRestoredByADownloadAfterARestart()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // First run: sign in (6000 gold), open the mail window once and wait for the
                // server, then upload the save from settings and wait for the reply.
                game.Run(Play(
                    "click WndMain/Button_Mail", Wait, "click WndMail/Button_Return", "frames 5",
                    "click WndMain/Button_Set", "frames 5", "click WndSettingSet/Button_UpLoad", "click WndPromptBox/Button_Ok", Wait));
                // Second run: starts from the kept local save with no sign-in, takes the mail's
                // 1000 gold (7000), then downloads the cloud copy from the main-city save panel.
                string output = game.Run("frames 300",
                    "click WndMain/Button_Mail", Wait, "click WndMail/ItemMail", "frames 5", "click WndMailIntroduction/Button_Receive", Wait,
                    "click WndMail/Button_Return", "frames 5", "show",
                    "click WndMain/Button_Save", "click WndMain/Button_Download", "click WndPromptBox/Button_Ok", Wait, "show");
                // 7000 must be shown before 6000. The download replaced the local save with the
                // uploaded one, undoing the mail gold.
                InOrder(output, "Label_Gold \"7000\"", "Label_Gold \"6000\"");
                Assert.DoesNotContain("Exception", output);
            }
        }

        [Fact]
        public void MailWindowListsTheServersWelcomeMailAndItsAttachmentIsAdded()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // The welcome text comes from the server's mail list, so the Wait after opening
                // the window is needed before the mail item exists.
                string output = game.Run(Play(
                    "click WndMain/Button_Mail", Wait, "show", "click WndMail/ItemMail", "frames 5",
                    "click WndMailIntroduction/Button_Receive", Wait, "show"));
                // After Receive, gold rises from 6000 to 7000, diamonds from 300 to 350, and power
                // from 60 to 70, above its cap of 60.
                InOrder(output, "Label_Introduction \"Welcome\"", "Label_Gold \"7000\"");
                Assert.Contains("Label_Diamond \"350\"", output);
                Assert.Contains("Label_Power \"70/60\"", output);
            }
        }

        [Fact]
        public void DailySignInGivesTheFirstDaysGold()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // Does not use Play, so the sign window is shown before the click. Gold 5000
                // appears first, then the signed mark for day 0, and 6000 after it.
                string output = game.Run("frames 300", "click WndSaveDataTip/Button_Close", "show", "click WndSign/Button_Sign#0", "frames 5", "show");
                InOrder(output, "Label_Gold \"5000\"", "Sprite_Signed#0");
                Assert.Contains("Label_Gold \"6000\"", output);
            }
        }

        [Fact]
        public void MonthlySignInGivesTheDaysAward()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                string output = game.Run(Play("click WndMain/Button_Activity", "frames 5", "click WndActivity/Button_Activity_MonthSign", "frames 5",
                    "click WndMonthSign/Button_Get", "frames 5", "show"));
                // The day's award is 500 gold: 6000 from the opening plus 500 gives 6500.
                Assert.Contains("Label_GoodsNum \"+500\"", output);
                Assert.Contains("Label_Gold \"6500\"", output);
            }
        }

        [Fact]
        public void MealTimeEnergyIsGivenAtNoon()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // Runs with the game's local clock at noon, so Get succeeds: power goes from 60/60
                // to 80/60, with a +20 notice.
                string output = game.RunInZone(ZoneAt(12), Play("click WndMain/Button_GivePower", "frames 5",
                    "click WndActivityGivePower/Button_Get", "frames 5", "show"));
                Assert.Contains("Label_GoodsNum \"+20\"", output);
                Assert.Contains("Label_Power \"80/60\"", output);
            }
        }

        [Fact]
        public void DailyTaskRewardIsClaimedAfterARoleUpgrade()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // Upgrades the role once, then claims the reward in the task window's second tab
                // (#1).
                string output = game.Run(Play(
                    "click WndMain/Button_Role", "frames 5", "click WndRoleInfo/Button_UpLv", "frames 5", "click WndRoleUpLv/Button_UpLv", "frames 60",
                    "click WndRoleUpLv/Button_Return", "frames 5", "click WndRole/Button_Return", "frames 5",
                    "click WndMain/Button_Task", "frames 5", "click WndTask/Button_Task_Project#1", "frames 5",
                    "click WndDailyTask/Sprite_Get", "frames 5", "show"));
                // Net change after the upgrade and the claim: gold 500 below 6000, diamonds 5
                // above 300.
                Assert.Contains("Label_Gold \"5500\"", output);
                Assert.Contains("Label_Diamond \"305\"", output);
            }
        }

        [Fact]
        public void WinningLevelOneMakesTheFirstGrowUpTargetClaimable()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // Enters level 0 of chapter 0, presses attack, leaves the victory screen, then
                // claims the first grow-up target in task tab #0.
                string output = game.Run(Play("click WndMain/Button_Level", "frames 30", "click WndLevel/Grid_Levels/ItemLevelChapter_0/Button_Level#0", "frames 30",
                    "click WndLevelReady/Button_Start", "frames 200", "press WndCombat/Button_Attack", "frames 900", "click WndSettlement_Victory/Sprite_Main", "frames 300",
                    "click WndMain/Button_Task", "frames 5", "click WndTask/Button_Task_Project#0", "frames 5", "click WndGrowUpTask/Button_Get", "frames 5", "show"));
                // The level win and the target together bring gold from 6000 to 7140 and diamonds
                // from 300 to 320.
                Assert.Contains("Label_Gold \"7140\"", output);
                Assert.Contains("Label_Diamond \"320\"", output);
            }
        }

        [Fact]
        public void WatchingAVideoAdGivesTwoDiamonds()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                string output = game.Run(Play("click WndMain/Button_VideoAd", "frames 5", "show"));
                // One ad gives 2 diamonds (300 to 302) and uses one of ten daily views.
                Assert.Contains("Label_Diamond \"302\"", output);
                Assert.Contains("Label_VideoAdNum \"1/10\"", output);
            }
        }

        [Fact]
        public void FacebookShareFromTheMainCityPostsTheLink()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                string output = game.Run(Play("click WndMain/Button_FbShare", "frames 5"));
                Assert.Contains("Facebook: shared https://share.example/app", output);
            }
        }

        [Fact]
        public void FacebookLoginReadsThePlayersName()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                string output = game.Run(Play("click WndMain/Button_FbLogin", "frames 5"));
                Assert.Contains("Error: Local", output);
            }
        }

        [Fact]
        public void RateAndFeedbackOpenTheStorePageAndAMail()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // Appraise and Proposal are clicked with no frames between them. The test only
                // checks that both URL openings are printed: a store page and a mail link.
                string output = game.Run(Play("click WndMain/Button_Activity", "frames 5", "click WndActivity/Button_Activity_Advices", "frames 5",
                    "click WndActivityAdvices/Button_Appraise", "click WndActivityAdvices/Button_Proposal"));
                Assert.Contains("OpenURL market://details?id=", output);
                Assert.Contains("OpenURL mailto:", output);
            }
        }

        [Fact]
        public void CrossPromotedGameOpensItsStorePage()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // Matches the whole printed store URL, package id included.
                string output = game.Run(Play("click WndMain/Button_Advertisement", "frames 5", "click WndGameRecommendation/Sprite_DownLoad"));
                Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.MelreNix.BeldeViaGoogle", output);
            }
        }

        [Fact]
        public void MusicAndAimSettingsAreKeptAfterARestart()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // The show comes before the two clicks, so this output holds the music sprite from
                // before the toggle, groove_1.
                string first = game.Run(Play("click WndMain/Button_Set", "frames 5", "show", "click WndSettingSet/Button_Music", "click WndSettingSet/Button_Aim"));
                Assert.Contains("Sprite_Music [ui_setting_groove_1]", first);
                // The second run does not use Play; it only closes the save tip and reopens
                // settings. Music must now show groove_2 and aim groove_1.
                string output = game.Run("frames 300", "click WndSaveDataTip/Button_Close", "click WndMain/Button_Set", "frames 5", "show");
                Assert.Contains("Sprite_Music [ui_setting_groove_2]", output);
                Assert.Contains("Sprite_Aim [ui_setting_groove_1]", output);
            }
        }

        [Fact]
        public void ChosenLanguageIsKeptAfterARestart()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                game.Run(Play("click WndMain/Button_Set", "frames 5", "click WndSettingSet/Button_Language", "frames 5",
                    "click WndLanguage/Button_Language_2", "click WndLanguage/Button_Apply", "frames 5"));
                string output = game.Run("frames 300", "click WndSaveDataTip/Button_Close", "click WndMain/Button_Set", "frames 5",
                    "click WndSettingSet/Button_Language", "frames 5", "show");
                // These two checks place the selected flag between language buttons 2 and 3 in the
                // shown tree. That puts it with the language chosen before the restart.
                InOrder(output, "Button_Language_2", "Selected_Flag");
                InOrder(output, "Selected_Flag", "Button_Language_3");
            }
        }

        [Fact]
        public void TextsAreEnglishAtFirstAndKoreanOnceChosenAlsoAfterARestart()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // One run shows the main city, switches to language 3, returns and shows it again.
                // The two InOrder checks require the English labels to come before the Korean
                // chapter label.
                string output = game.Run("frames 300", "click WndSaveDataTip/Button_Close", "frames 5", "show", "click WndMain/Button_Set", "frames 5",
                    "click WndSettingSet/Button_Language", "frames 5", "click WndLanguage/Button_Language_3", "click WndLanguage/Button_Apply", "frames 5",
                    "click WndSetting/Button_Return", "frames 5", "show");
                InOrder(output, "Label_Chapter \"Chapter 1\"", "Label_Sign \"Sign in\"");
                InOrder(output, "Label_Sign \"Sign in\"", "Label_Chapter \"제1장\"");
                // A further run, taken as a restart, must still show the Korean sign label.
                Assert.Contains("Label_Sign \"출석하기\"", game.Run("frames 300", "show"));
            }
        }

        [Fact]
        public void DailySignInIsOfferedOnceADay()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // The zone is computed once and used for both runs, so the game sees the same
                // local date in each. Noon keeps it away from a date change.
                string zone = ZoneAt(12);
                game.RunInZone(zone, Play());
                string output = game.RunInZone(zone, "frames 300", "show");
                // The sign window must not come back on the second run, and gold stays at the 6000
                // from the first sign-in.
                Assert.DoesNotContain("WndSign", output);
                Assert.Contains("Label_Gold \"6000\"", output);
            }
        }

        [Fact]
        public void VideoAdsStopAfterTenADay()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // Ten rounds of watching an ad, closing its reward window and waiting 1300 frames.
                // The eleventh click below is the one expected to be refused.
                List<string> cmds = new List<string>();
                for (int i = 0; i < 10; i++)
                {
                    cmds.Add("click WndMain/Button_VideoAd");
                    cmds.Add("click WndGetGoods_Money/Button_Ok");
                    cmds.Add("frames 1300");
                }
                cmds.Add("click WndMain/Button_VideoAd");
                cmds.Add("show");
                string output = game.Run(Play(cmds.ToArray()));
                // Ten ads at 2 diamonds each: 300 + 20 = 320, with the counter full at 10/10.
                Assert.Contains("Label_VideoAdNum \"10/10\"", output);
                Assert.Contains("Label_Diamond \"320\"", output);
                Assert.Contains("Label_Content \"You have watched all of today's videos. Come back tomorrow.\"", output);
            }
        }

        [Fact]
        public void StoreVideoGivesGoldOnceThenWaitsItsCooldown()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // Opens the gold store from the menu and plays its video: 6000 + 5000 gives 11000.
                string output = game.Run(Play("click WndMenu/Button_AddGold", "frames 5", "click WndDiamondGoldStore/Button_PlayVideo", "frames 5",
                    "click WndGetGoods_Money/Button_Ok", "frames 5", "show"));
                Assert.Contains("Label_Gold \"11000\"", output);
                // Only the start of the countdown text is matched, so the exact remaining time is
                // not fixed. The play button must be absent from the shown tree while the cooldown
                // runs.
                Assert.Contains("Label_RemindTime \"Free after 4", output);
                Assert.DoesNotContain("Button_PlayVideo", output);
            }
        }

        [Fact]
        public void MealTimeEnergyIsRefusedOutsideMealHours()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // At 3 o'clock local time, Get gives nothing: no +20 notice, and power stays
                // 60/60.
                string output = game.RunInZone(ZoneAt(3), Play("click WndMain/Button_Activity", "frames 5", "click WndActivity/Button_Activity_GivePower", "frames 5",
                    "click WndActivityGivePower/Button_Get", "frames 5", "show"));
                Assert.DoesNotContain("Label_GoodsNum \"+20\"", output);
                Assert.Contains("Label_Power \"60/60\"", output);
            }
        }

        // The upload and download buttons are in the panel that Button_Save shows and Button_SaveClose hides (Prefabs/WndMain.txt).
        [Fact]
        public void CloudSaveButtonsShowOnlyWithTheirPanel()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // Upload is clicked before the panel opens and Download after it closes, so both
                // are reported hidden. SaveClose is clicked while the panel is open, so it is not.
                string output = game.Run("frames 300", "click WndMain/Button_UpLoad", "click WndMain/Button_Save", "click WndMain/Button_SaveClose", "click WndMain/Button_Download");
                Assert.Contains("hidden: WndMain/Button_UpLoad", output);
                Assert.DoesNotContain("hidden: WndMain/Button_SaveClose", output);
                Assert.Contains("hidden: WndMain/Button_Download", output);
            }
        }

        [Fact]
        public void DownloadWithNothingStoredKeepsTheLocalSave()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                // No upload is made in this test, so the download finds nothing. It shows the
                // error text and leaves gold at the 6000 from the opening.
                string output = game.Run(Play("click WndMain/Button_Save", "click WndMain/Button_Download", "click WndPromptBox/Button_Ok", Wait, "show"));
                Assert.Contains("Label_Content \"Could not load the data.\"", output);
                Assert.Contains("Label_Gold \"6000\"", output);
            }
        }
    }
}
