using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace BeldeVia.Tests
{
    public class PvpTests
    {
        // A save past the tutorial whose story progress unlocks the arena (PLAYER.PVPUnlockLevelID 3),
        // with a speed and a scope weapon picked (the resource battle's attack team fights with them).
        static GameProcess Game()
        {
            return new GameProcess().PastTutorial().WithInt("WaitPassLevelIDIndex", 3)
                .WithString("CurSpeedWeaponID", "WQ12003").WithString("CurScopeWeaponID", "WQ02001");
        }

        // Today's daily resets already done, so a save's attempt counts are kept.
        static GameProcess ResetToday(GameProcess game)
        {
            string today = DateTime.Now.ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 05:00:00";
            game.WithString("PvpCopyLastResetTime", today);
            for (int i = 1; i <= 5; i++)
            {
                game.WithString("DailyCopyLastResetTime_" + i, today);
            }
            return game;
        }

        static readonly string[] ToArena = { "frames 300", "click WndMain/Button_Pvp", "frames 30", "click WndPvpMain/Button_Option_0", "frames 300" };
        static readonly string[] ChallengeFirst = { "click WndPvpRanking/Grid_Players/Player_0/Button_Go", "frames 200" };
        static readonly string[] Shoot = { "press WndCombat/Button_Attack", "frames 1200" };
        // The result art's tween shows the continue button; back in the main city the arena window reopens.
        static readonly string[] Continue = { "tween WndPvpVictory/Sprite_Victory", "frames 40", "click WndPvpVictory/Button_Continue", "frames 300" };

        // The resource base: the first tap finds no connection and offers to reconnect, the second enters.
        static readonly string[] ToBase = { "frames 300", "click WndMain/Button_PvpResMain", "frames 5", "click WndPromptBox/Button_Ok", "frames 100", "click WndMain/Button_PvpResMain", "frames 300" };
        static readonly string[] SetDefence = { "click WndPvpResMain/Button_SetRoles", "frames 10", "click WndPvpResRoleInfo/Button_Confirm", "frames 30", "click WndPvpResRoleInfo/Button_Return", "frames 10" };
        static readonly string[] Match = { "click WndPvpResMain/Button_Match", "frames 10", "click WndResourceBattle/Button_Match", "frames 400" };
        static readonly string[] ResContinue = { "tween WndPvpResVictory/Sprite_Victory", "frames 40", "click WndPvpResVictory/Button_Continue", "frames 300" };

        static string[] Commands(params string[][] parts)
        {
            List<string> all = new List<string>();
            foreach (string[] p in parts)
            {
                all.AddRange(p);
            }
            return all.ToArray();
        }

        // The text of that label in the last listing of the window.
        static string Label(string output, string window, string name)
        {
            output = "\n" + output;
            int at = output.LastIndexOf("\n" + window + "\n");
            Assert.True(at >= 0, window + " not shown");
            Match next = Regex.Match(output.Substring(at + 1), "\n[^ ]");
            string block = next.Success ? output.Substring(at, next.Index + 1) : output.Substring(at);
            MatchCollection m = Regex.Matches(block, " " + name + " \"([^\"]*)\"");
            Assert.True(m.Count > 0, name + " not shown in " + window);
            return m[m.Count - 1].Groups[1].Value;
        }

        static string Sprite(string output, string window, string name)
        {
            output = "\n" + output;
            int at = output.LastIndexOf("\n" + window + "\n");
            Assert.True(at >= 0, window + " not shown");
            Match m = Regex.Match(output.Substring(at), "\n *" + name + "( \\[([^\\]]*)\\])?\n");
            Assert.True(m.Success, name + " not shown in " + window);
            return m.Groups[2].Value;
        }

        [Fact]
        public void EnteringTheArenaRanksThePlayerBelowFiveResidentRivals()
        {
            using (GameProcess game = Game())
            {
                string output = game.Run(Commands(ToArena, new[] { "show" }));
                Assert.Equal("6", Label(output, "WndPvpRanking", "Label_Rank"));
                Assert.Contains("Label_Name \"Rival 2\"", output);
                Assert.Contains("Label_Name \"Rival 5\"", output);
                Assert.Equal("1140026 5/5", Label(output, "WndPvpRanking", "Label_ChallengeNum"));
            }
        }

        [Fact]
        public void WinningAnArenaMatchTakesTheRivalsRankAndPaysPvpCoins()
        {
            using (GameProcess game = Game())
            {
                string output = game.Run(Commands(ToArena, ChallengeFirst, Shoot, new[] { "show" }, Continue, new[] { "show", "click WndPvpMain/Button_Option_0", "frames 300", "show" }));
                Assert.Equal("2", Label(output, "WndPvpVictory", "Label_CurRank"));
                Assert.Equal("120", Label(output, "WndMenu", "Label_PvpCoin"));
                Assert.Equal("58/60", Label(output, "WndMenu", "Label_Power"));
                Assert.Equal("2", Label(output, "WndPvpRanking", "Label_Rank"));
                Assert.Equal("1140026 4/5", Label(output, "WndPvpRanking", "Label_ChallengeNum"));
            }
        }

        [Fact]
        public void UsedUpArenaAttemptsCanBeBoughtWithDiamonds()
        {
            using (GameProcess game = ResetToday(Game().WithInt("PvpCopyChallengeRecord", 0).WithInt("PvpCopyPurchaseRecord", 2)))
            {
                string output = game.Run(Commands(ToArena, new[] { "click WndPvpRanking/Grid_Players/Player_0/Button_Go", "frames 10", "show", "click WndPromptBox/Button_Ok", "frames 10", "show" }));
                Assert.Equal("1250022", Label(output, "WndPromptBox", "Label_Title"));
                Assert.Equal("1140026 1/5", Label(output, "WndPvpRanking", "Label_ChallengeNum"));
                Assert.Equal("290", Label(output, "WndMenu", "Label_Diamond"));
            }
        }

        [Fact]
        public void ArenaHistoryRankingAndRulesShowTheFightTheLadderAndTheWeeklyRewards()
        {
            using (GameProcess game = Game())
            {
                string output = game.Run(Commands(ToArena, ChallengeFirst, Shoot, Continue, new[] {
                    "click WndPvpMain/Button_Option_0", "frames 300",
                    "click WndPvpRanking/Button_History", "frames 30", "show", "click WndPvpHistoryRanking/Button_Close",
                    "click WndPvpRanking/Button_Ranking", "frames 30", "show", "click WndPvpMatchRanking/Button_Close", "frames 30",
                    "click WndPvpRanking/Button_Regulation", "frames 5", "show" }));
                Assert.Contains("WndPvpHistoryRanking", output);
                Assert.Contains("Rival 2", output.Substring(output.IndexOf("\nWndPvpHistoryRanking\n")));
                Assert.Equal("1000064 2", Label(output, "WndPvpMatchRanking", "Label_Ranking").Length > 0 ? Regex.Match(output, "Label_Name \"Player123\"\\s+Label_Lv \"[^\"]*\"\\s+Label_Ranking \"([^\"]*)\"").Groups[1].Value : null);
                Assert.Equal("1-10", Label(output, "WndPvpRegulation", "Label_Id").Length > 0 ? Regex.Match(output, "Regulation_1\\s+Label_Id \"([^\"]*)\"").Groups[1].Value : null);
                Assert.Contains("Label_Award \"Diamond x100\"", output);
            }
        }

        [Fact]
        public void TheArenaDefenceWeaponIsSavedAndUploaded()
        {
            using (GameProcess game = Game())
            {
                string output = game.Run(Commands(ToArena, new[] { "click WndPvpRanking/Button_Defend", "frames 10", "show",
                    "click WndPvpRankingDefend/Button_WeaponRight", "click WndPvpRankingDefend/Button_Confirm", "frames 30",
                    "click WndPvpRanking/Button_Defend", "frames 10", "show" }));
                string before = output.Substring(0, output.LastIndexOf("\nWndPvpRankingDefend\n"));
                string first = Label(before, "WndPvpRankingDefend", "Label_WeaponName");
                string second = Label(output, "WndPvpRankingDefend", "Label_WeaponName");
                Assert.NotEqual(first, second);
                Assert.Contains("WndPvpRanking", output);
            }
        }

        [Fact]
        public void EnteringTheResourceBaseShowsTheServersRankPoints()
        {
            using (GameProcess game = Game())
            {
                string output = game.Run(Commands(ToBase, new[] { "show" }));
                Assert.Equal("1000", Label(output, "WndPvpResMain", "Label_RankNum"));
            }
        }

        [Fact]
        public void TheResourceDefenceTeamGetsTheConfirmedRole()
        {
            using (GameProcess game = Game())
            {
                string output = game.Run(Commands(ToBase, new[] { "click WndPvpResMain/Button_SetRoles", "frames 10", "show", "click WndPvpResRoleInfo/Button_Confirm", "frames 30", "show" }));
                string before = output.Substring(0, output.LastIndexOf("\nWndPvpResRoleInfo\n"));
                Assert.Equal(string.Empty, Sprite(before, "WndPvpResRoleInfo", "Sprite_StrikerRole"));
                Assert.Equal("ui_weapon_role_rb_1_2", Sprite(output, "WndPvpResRoleInfo", "Sprite_StrikerRole"));
            }
        }

        [Fact]
        public void TheAttackTeamSlotTakesTheConfirmedRole()
        {
            using (GameProcess game = Game())
            {
                string output = game.Run(Commands(ToBase, new[] { "click WndPvpResMain/Button_Match", "frames 10", "click WndResourceBattle/Button_ChangeAttackRole", "frames 10",
                    "click WndAttackRoleInfo/Sprite_SniperRole", "click WndAttackRoleInfo/Button_Confirm", "frames 10", "show" }));
                Assert.Equal("ui_weapon_role_rb_1_2", Sprite(output, "WndAttackRoleInfo", "Sprite_SniperRole"));
                Assert.Equal(string.Empty, Sprite(output, "WndAttackRoleInfo", "Sprite_StrikerRole"));
            }
        }

        [Fact]
        public void WinningAResourceBattleAddsRankPointsAndPvpCoins()
        {
            using (GameProcess game = Game())
            {
                string output = game.Run(Commands(ToBase, SetDefence, Match, Shoot, new[] { "show" }, ResContinue, new[] { "show" }));
                Assert.Equal("1030", Label(output, "WndPvpResVictory", "Label_RankValue"));
                Assert.Equal("50", Label(output, "WndPvpResVictory", "Label_PvpGold"));
                Assert.Equal("1030", Label(output, "WndPvpResMain", "Label_RankNum"));
                Assert.Equal("150", Label(output, "WndMenu", "Label_PvpCoin"));
                Assert.DoesNotContain("WndResourceBattle\n", output.Substring(output.LastIndexOf("\nWndPvpResMain\n")));
            }
        }

        [Fact]
        public void ResourceRecordsAndLeaderboardShowTheFightAndTheRivals()
        {
            using (GameProcess game = Game())
            {
                string output = game.Run(Commands(ToBase, SetDefence, Match, Shoot, ResContinue, new[] {
                    "click WndPvpResMain/Button_Result", "frames 30", "show", "click WndPvpResMain/Button_Rank", "frames 30", "show" }));
                Assert.Equal("Rival 2", Label(output, "WndPVPResRecord", "Label_Name"));
                Assert.Equal("you win", Label(output, "WndPVPResRecord", "Label_Result"));
                Assert.Matches("Player_0\\s+Sprite_Icon[^\n]*\\s+Sprite_Gj[^\n]*\\s+Label_Name \"Rival 1\"", output);
                Assert.Contains("Label_RankValue \"1030\"", output.Substring(output.LastIndexOf("\nWndPvpResLeaderBoard\n")));
            }
        }
    }
}
