/*
 * Tests the arena and the resource base by scripting the host. Game() seeds a save at story
 * progress 3 with a speed weapon set. Command arrays walk into the arena or the base, and Label
 * and Sprite read one value from the last listing of one window. Most tests run a single host
 * process per run. TwoPlayers instead keeps two hosts alive on one local port so one can attack
 * the other's defence. The expected numbers imply save defaults of 100 PvP coins, 300 diamonds,
 * 5000 gold and 60 power.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace BeldeVia.Tests
{
    /// <summary>
    /// DisableParallelization keeps this collection from running at the same time as other
    /// collections, so no other test's hosts compete with TwoPlayers' shared local server.
    /// </summary>
    [CollectionDefinition("Alone", DisableParallelization = true)]
    public class AloneCollection
    {
    }

    public class PvpTests
    {
        // A save past the tutorial whose story progress unlocks the arena (PLAYER.PVPUnlockLevelID 3).
        static GameProcess Game()
        {
            return new GameProcess().PastTutorial().WithInt("WaitPassLevelIDIndex", 3)
                .WithString("CurSpeedWeaponID", "WQ12003");
        }

        // Today's daily resets already done, so a save's attempt counts are kept.
        static GameProcess ResetToday(GameProcess game)
        {
            // The invariant culture keeps month/day/year order whatever the machine's locale. The
            // same time goes to the arena and to all five daily-copy reset keys.
            string today = DateTime.Now.ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 05:00:00";
            game.WithString("PvpCopyLastResetTime", today);
            for (int i = 1; i <= 5; i++)
            {
                game.WithString("DailyCopyLastResetTime_" + i, today);
            }
            return game;
        }

        /// <summary>
        /// Option_0 is the arena entry. The final 300 frames let the ranking load before any click.
        /// </summary>
        static readonly string[] ToArena = { "frames 300", "click WndMain/Button_Pvp", "frames 30", "click WndPvpMain/Button_Option_0", "frames 300" };
        /// <summary>
        /// Player_0 is the first rival row. Its Go starts a match, and the 200 frames let combat
        /// begin.
        /// </summary>
        static readonly string[] ChallengeFirst = { "click WndPvpRanking/Grid_Players/Player_0/Button_Go", "frames 200" };
        /// <summary>
        /// The button is never released, so fire continues for all 1800 frames.
        /// </summary>
        static readonly string[] Shoot = { "press WndCombat/Button_Attack", "frames 1800" };
        // The result art's tween shows the continue button (Prefabs/WndPvpVictory.txt); back in the main city the arena window reopens.
        static readonly string[] Continue = { "frames 40", "click WndPvpVictory/Button_Continue", "frames 300" };

        // The resource base: the first tap finds no connection and offers to reconnect, the second enters.
        static readonly string[] ToBase = { "frames 300", "click WndMain/Button_PvpResMain", "frames 5", "click WndPromptBox/Button_Ok", "frames 300", "click WndMain/Button_PvpResMain", "frames 300" };
        /// <summary>
        /// Confirming without choosing a role still sets a defence, which the later base tests rely
        /// on.
        /// </summary>
        static readonly string[] SetDefence = { "click WndPvpResMain/Button_SetRoles", "frames 10", "click WndPvpResRoleInfo/Button_Confirm", "frames 30", "click WndPvpResRoleInfo/Button_Return", "frames 10" };
        /// <summary>
        /// The 400 frames after the second Match give the base time to find an opponent and start
        /// combat.
        /// </summary>
        static readonly string[] Match = { "click WndPvpResMain/Button_Match", "frames 10", "click WndResourceBattle/Button_Match", "frames 400" };
        static readonly string[] ResContinue = { "frames 40", "click WndPvpResVictory/Button_Continue", "frames 300" };

        /// <summary>
        /// Unlike DailyCopyTests there is no leading wait here. ToArena and ToBase each start with
        /// their own 300 frames.
        /// </summary>
        static string[] Commands(params string[][] parts)
        {
            List<string> all = new List<string>();
            foreach (string[] p in parts)
            {
                all.AddRange(p);
            }
            return all.ToArray();
        }

        // The last listing of the window.
        // The text of that label in the last listing of the window.
        static string Label(string output, string window, string name)
        {
            // Searching only the window's last block keeps a same-named label in another window
            // from matching.
            MatchCollection m = Regex.Matches(GameProcess.Block(output, window), " " + name + " \"([^\"]*)\"");
            Assert.True(m.Count > 0, name + " not shown in " + window);
            return m[m.Count - 1].Groups[1].Value;
        }

        // The sprite name of that object in the last listing of the window (empty when it has none).
        static string Sprite(string output, string window, string name)
        {
            // A sprite object prints as its name followed by its sprite in brackets, e.g.
            // `Sprite_StrikerRole [ui_weapon_role_rb_1_2]` gives the sprite name. A bare name
            // leaves group 2 empty.
            Match m = Regex.Match(GameProcess.Block(output, window), "\n *" + name + "( \\[([^\\]]*)\\])?\n");
            Assert.True(m.Success, name + " not shown in " + window);
            return m.Groups[2].Value;
        }

        [Fact]
        public void EnteringTheArenaRanksThePlayerBelowFiveResidentRivals()
        {
            using (GameProcess game = Game())
            {
                string output = game.Run(Commands(ToArena, new[] { "show" }));
                // A new player enters at 6, one place below the five resident rivals.
                Assert.Equal("6", Label(output, "WndPvpRanking", "Label_Rank"));
                Assert.Contains("Label_Name \"Rival 2\"", output);
                Assert.Contains("Label_Name \"Rival 5\"", output);
                Assert.Equal("Challenges 5/5", Label(output, "WndPvpRanking", "Label_ChallengeNum"));
            }
        }

        [Fact]
        public void WinningAnArenaMatchTakesTheRivalsRankAndPaysPvpCoins()
        {
            using (GameProcess game = Game())
            {
                string output = game.Run(Commands(ToArena, ChallengeFirst, Shoot, new[] { "show" }, Continue, new[] { "show", "click WndPvpMain/Button_Option_0", "frames 300", "show" }));
                // Beating the first listed rival takes its rank, 2.
                Assert.Equal("2", Label(output, "WndPvpVictory", "Label_CurRank"));
                // 100 + 20 PvP coins for the win = 120. The match cost 2 of the 60 power.
                Assert.Equal("120", Label(output, "WndMenu", "Label_PvpCoin"));
                Assert.Equal("58/60", Label(output, "WndMenu", "Label_Power"));
                Assert.Equal("2", Label(output, "WndPvpRanking", "Label_Rank"));
                // The win used one of the five daily challenges.
                Assert.Equal("Challenges 4/5", Label(output, "WndPvpRanking", "Label_ChallengeNum"));
            }
        }

        [Fact]
        public void UsedUpArenaAttemptsCanBeBoughtWithDiamonds()
        {
            // The challenge record of 0 leaves no attempts, so Go opens the buy prompt. OK then
            // buys one attempt.
            using (GameProcess game = ResetToday(Game().WithInt("PvpCopyChallengeRecord", 0).WithInt("PvpCopyPurchaseRecord", 2)))
            {
                string output = game.Run(Commands(ToArena, new[] { "click WndPvpRanking/Grid_Players/Player_0/Button_Go", "frames 10", "show", "click WndPromptBox/Button_Ok", "frames 10", "show" }));
                Assert.Equal("Buy attempts", Label(output, "WndPromptBox", "Label_Title"));
                Assert.Equal("Challenges 1/5", Label(output, "WndPvpRanking", "Label_ChallengeNum"));
                // The attempt cost 10 diamonds: 300 − 10 = 290.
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
                Assert.Equal("Rival 2", Label(output, "WndPvpHistoryRanking", "Label_Name"));
                Assert.Equal("Win", Label(output, "WndPvpHistoryRanking", "Label_Result"));
                // After the win the ladder lists the player at Rank 2 and the beaten rival pushed
                // down to Rank 6, the player's old place.
                Assert.Matches("Label_Name \"Player123\"\\s+Label_Lv \"[^\"]*\"\\s+Label_Ranking \"Rank 2\"", GameProcess.Block(output, "WndPvpMatchRanking"));
                Assert.Matches("Label_Name \"Rival 2\"\\s+Label_Lv \"[^\"]*\"\\s+Label_Ranking \"Rank 6\"", GameProcess.Block(output, "WndPvpMatchRanking"));
                // The rules window lists the weekly reward of ranks 1 to 10.
                Assert.Matches("Label_Id \"1-10\"\\s+Label_Award \"Diamond x100\"", GameProcess.Block(output, "WndPvpRegulation"));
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
                // Cutting the output at the last defence listing leaves the earlier listing last,
                // so Label reads the weapon shown before the switch.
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
                // 1000 is the rank value the server reports for a new base.
                Assert.Equal("1000", Label(output, "WndPvpResMain", "Label_RankNum"));
            }
        }

        [Fact]
        public void TheResourceDefenceTeamGetsTheConfirmedRole()
        {
            using (GameProcess game = Game())
            {
                string output = game.Run(Commands(ToBase, new[] { "click WndPvpResMain/Button_SetRoles", "frames 10", "show", "click WndPvpResRoleInfo/Button_Confirm", "frames 30", "show" }));
                // Before the confirm the striker slot has no sprite, so Sprite returns empty.
                // After the confirm it shows the role.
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
                // The confirmed role fills only the slot that was tapped, the sniper slot, and
                // leaves the striker slot empty.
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
                // A won battle adds 30 to the 1000 rank points, and the base shows the same 1030
                // after Continue.
                Assert.Equal("1030", Label(output, "WndPvpResVictory", "Label_RankValue"));
                Assert.Equal("50", Label(output, "WndPvpResVictory", "Label_PvpGold"));
                Assert.Equal("ui_pvpresmain_block", Sprite(output, "WndPvpResVictory", "Sprite_DuanWei"));
                Assert.Equal("1030", Label(output, "WndPvpResMain", "Label_RankNum"));
                // 100 + 50 PvP coins from the battle = 150.
                Assert.Equal("150", Label(output, "WndMenu", "Label_PvpCoin"));
                // After Continue the battle window no longer follows the base in the last listing.
                Assert.DoesNotContain("WndResourceBattle\n", output.Substring(output.LastIndexOf("\nWndPvpResMain\n")));
            }
        }

        [Fact]
        public void EachWonResourceBattlePaysTheGoldOfTheDefenderBeaten()
        {
            using (GameProcess game = Game())
            {
                // The same fight is played twice in one run, and the second starts from the first
                // one's save.
                string[] fight = Commands(Match, Shoot, new[] { "show" }, ResContinue);
                string output = game.Run(Commands(ToBase, SetDefence, fight, fight, new[] { "show" }));
                Assert.Equal("500", Label(output, "WndPvpResVictory", "Label_Gold"));
                // Each beaten defender pays 500 gold, so 5000 + 2 × 500 = 6000.
                Assert.Equal("6000", Label(output, "WndMenu", "Label_Gold"));
            }
        }

        [Fact]
        public void ADefenderPaysGoldWhenCollectedAndDoubleWhenBoosted()
        {
            using (GameProcess game = Game())
            {
                // "1" taps the model of role 1 standing in the base
                string output = game.Run(Commands(ToBase, SetDefence, new[] { "click 1", "frames 10", "show",
                    "click WndPvpResMain/Button_FinishNow", "click 1", "frames 10", "show",
                    "click WndPvpResMain/Button_Boost", "click WndPvpResMain/Button_FinishNow", "click 1", "frames 10", "show" }));
                // ToBase and SetDefence print no listing, so each of the three shows gives exactly
                // one gold label.
                MatchCollection gold = Regex.Matches(output, "Label_Gold \"(\\d+)\"");
                Assert.Equal(3, gold.Count);
                Assert.Equal("5000", gold[0].Groups[1].Value);
                // The first show has nothing to collect yet (5000). FinishNow makes the defender
                // ready, and collecting pays 500 (5500). After a boost, collecting pays 1000
                // (6500).
                Assert.Equal("5500", gold[1].Groups[1].Value);
                Assert.Equal("6500", gold[2].Groups[1].Value);
                // The first remaining-time label comes from the first show, before FinishNow.
                Assert.Equal("2H59M", Regex.Match(output, "Label_RemainTime \"([^\"]*)\"").Groups[1].Value);
                // The boost cost 20 diamonds: 300 − 20 = 280.
                Assert.Equal("280", Label(output, "WndMenu", "Label_Diamond"));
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
                string board = GameProcess.Block(output, "WndPvpResLeaderBoard");
                Assert.Matches("Label_Name \"Rival 1\"\\s+Label_Lv \"[^\"]*\"\\s+Label_Ranking \"Rank 1\"", board);
                // The player sits at Rank 2 with the 1030 points from the won battle.
                Assert.Matches("Label_Ranking \"Rank 2\"\\s+Sprite_DuanWei[^\\n]*\\s+Label_RankValue \"1030\"", board);
            }
        }

        [Fact]
        public void AnArenaMatchWithTheChosenWeaponStartsRunningAndPausesOnlyFromThePauseButton()
        {
            using (GameProcess game = Game())
            {
                // Button_WeaponSwitch_1#1 picks the weapon for role 1 before the challenge, so the
                // unit must carry WQ02001.
                string output = game.Run(Commands(ToArena, new[] { "click WndPvpRanking/Button_WeaponSwitch_1#1" }, ChallengeFirst, new[] { "show", "click WndCombat/Button_Pause", "frames 30", "show",
                    "click WndPvpPause/Button_Continue", "frames 60", "show" }));
                Assert.Contains("Unit LocalPlayer 1 weapon WQ02001", output);
                int pause = output.IndexOf("\nWndPvpPause\n");
                // The first combat listing must come before the first pause listing. Otherwise the
                // match opened paused.
                Assert.True(pause > 0 && output.IndexOf("\nWndCombat\n") < pause, "the match began paused");
                // No frames pass between that show and the pause click, so the pause window's time
                // must equal the combat clock just before it.
                Assert.Equal(Label(output, "WndPvpPause", "Label_LevelTimeS"), Label(output.Substring(0, pause), "WndCombat", "Label_Seconds"));
                // Reads the digits between a closing and an opening bracket in the label text.
                Func<string, int> seconds = text => int.Parse(Regex.Match(text, "\\](\\d+)\\[").Groups[1].Value);
                // After Continue and 60 frames the combat clock must be past the paused time.
                Assert.True(seconds(Label(output, "WndCombat", "Label_Seconds")) > seconds(Label(output, "WndPvpPause", "Label_LevelTimeS")), "the match did not go on");
            }
        }

        [Fact]
        public void LosingAnArenaMatchPaysTheSmallRewardAndKeepsTheRank()
        {
            using (GameProcess game = Game())
            {
                // No fire is held for 2400 frames, so the match is lost.
                string output = game.Run(Commands(ToArena, new[] { "click WndPvpRanking/Grid_Players/Player_0/Button_Go", "frames 2400", "show",
                    "click WndPvpFailing/Button_Continue", "frames 300", "click WndMain/Button_Pvp", "frames 30", "click WndPvpMain/Button_Option_0", "frames 300", "show" }));
                // The output begins with the failure screen, because the first show is the first
                // thing printed.
                Assert.StartsWith("WndPvpFailing\n", output);
                // 100 + 5 PvP coins for a loss = 105. The rank stays 6, but a challenge and 2
                // power are still used.
                Assert.Equal("105", Label(output, "WndMenu", "Label_PvpCoin"));
                Assert.Equal("58/60", Label(output, "WndMenu", "Label_Power"));
                Assert.Equal("6", Label(output, "WndPvpRanking", "Label_Rank"));
                Assert.Equal("Challenges 4/5", Label(output, "WndPvpRanking", "Label_ChallengeNum"));
            }
        }

        [Fact]
        public void BeatingALowerRankedRivalKeepsTheRank()
        {
            using (GameProcess game = Game())
            {
                string output = game.Run(Commands(ToArena, ChallengeFirst, Shoot, Continue, new[] { "click WndPvpMain/Button_Option_0", "frames 300",
                    "click WndPvpRanking/Grid_Players/Player_1/Button_Go", "frames 200" }, Shoot, Continue, new[] { "click WndPvpMain/Button_Option_0", "frames 300", "show" }));
                Assert.Equal("2", Label(output, "WndPvpRanking", "Label_Rank"));
                // 120 + 20 for the second win = 140, while the rank stays at 2.
                Assert.Equal("140", Label(output, "WndMenu", "Label_PvpCoin"));
                Assert.Equal("Challenges 3/5", Label(output, "WndPvpRanking", "Label_ChallengeNum"));
            }
        }

        // Below the level that unlocks it, the arena option shows its lock and does not enter.
        [Fact]
        public void TheArenaStaysLockedBelowItsUnlockLevel()
        {
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("WaitPassLevelIDIndex", 2))
            {
                string output = game.Run(Commands(ToArena, new[] { "show" }));
                Assert.Contains("Sprite_Lock_0", GameProcess.Block(output, "WndPvpMain"));
                // The ranking window never appears, so the locked option did not enter.
                Assert.DoesNotContain("\nWndPvpRanking\n", output);
            }
        }

        [Fact]
        public void WithoutAttemptsOrPurchasesLeftTheArenaRefusesTheMatch()
        {
            // A purchase record of 0 refuses the purchase outright, unlike the 2 in
            // UsedUpArenaAttemptsCanBeBoughtWithDiamonds.
            using (GameProcess game = ResetToday(Game().WithInt("PvpCopyChallengeRecord", 0).WithInt("PvpCopyPurchaseRecord", 0)))
            {
                string output = game.Run(Commands(ToArena, new[] { "click WndPvpRanking/Grid_Players/Player_0/Button_Go", "frames 30", "show" }));
                Assert.Equal("No more purchases today.", Label(output, "WndPromptBox", "Label_Content"));
                Assert.Equal("Challenges 0/5", Label(output, "WndPvpRanking", "Label_ChallengeNum"));
                Assert.DoesNotContain("\nWndCombat\n", output);
            }
        }

        [Fact]
        public void AnArenaAttemptIsNotSoldWithoutEnoughDiamonds()
        {
            using (GameProcess game = ResetToday(Game().WithInt("PvpCopyChallengeRecord", 0).WithInt("PvpCopyPurchaseRecord", 2).WithInt("PlayerDiamond", 5)))
            {
                string output = game.Run(Commands(ToArena, new[] { "click WndPvpRanking/Grid_Players/Player_0/Button_Go", "frames 10", "click WndPromptBox/Button_Ok", "frames 10", "show" }));
                // With 5 diamonds the 10-diamond attempt is refused. The count stays 0/5 and the
                // diamonds stay 5.
                Assert.Equal("You don't have enough diamonds. Go to the store?", Label(output, "WndPromptBox", "Label_Content"));
                Assert.Equal("Challenges 0/5", Label(output, "WndPvpRanking", "Label_ChallengeNum"));
                Assert.Equal("5", Label(output, "WndMenu", "Label_Diamond"));
            }
        }

        // A new player has picked no scope weapon: the attack team's scope role fights with the owned scope rifle.
        [Fact]
        public void AFreshPlayerPastTheTutorialWinsAResourceBattle()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                string output = game.Run(Commands(ToBase, SetDefence, Match, Shoot, new[] { "show" }));
                // Role 2 of the attack team carries WQ02001, although the save names no scope
                // weapon.
                Assert.Contains("Unit LocalPlayer 2 weapon WQ02001", output);
                Assert.Equal("1030", Label(output, "WndPvpResVictory", "Label_RankValue"));
            }
        }

        // A host kept running (standard input open) on the game server at 127.0.0.1:port: its own server if it is the first there.
        sealed class Player : IDisposable
        {
            /// <summary>
            /// The host process stays alive across Play calls until Dispose, so every call
            /// continues the same game.
            /// </summary>
            private readonly Process mProcess;
            /// <summary>
            /// Filled by the output event on a worker thread, so every read and write takes the
            /// lock on it.
            /// </summary>
            private readonly StringBuilder mOutput = new StringBuilder();

            public Player(GameProcess game, int port)
            {
                ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "run.dll") + "\"");
                info.RedirectStandardInput = info.RedirectStandardOutput = info.RedirectStandardError = true;
                info.UseShellExecute = false;
                info.Environment["BELDEVIA_PREFS_DIR"] = game.PrefsDir;
                // Points this host at the shared local server on the chosen port.
                info.Environment["BELDEVIA_SERVER"] = "127.0.0.1:" + port;
                mProcess = Process.Start(info);
                // Each received line is appended with a newline, keeping the listings the same
                // shape that Block expects.
                mProcess.OutputDataReceived += (s, e) => { lock (mOutput) mOutput.Append(e.Data).Append('\n'); };
                // Error lines are read and dropped, so a full error pipe cannot stall the host.
                mProcess.ErrorDataReceived += (s, e) => { };
                mProcess.BeginOutputReadLine();
                mProcess.BeginErrorReadLine();
            }

            // Feeds the commands and answers what they printed. A bare "frames" is answered with the usage line
            // "usage: frames N": once that is printed, all the commands before it have run.
            public string Play(params string[] commands)
            {
                int from;
                // Output printed before these commands is skipped by starting the returned text at
                // the current length.
                lock (mOutput) from = mOutput.Length;
                foreach (string c in commands)
                {
                    mProcess.StandardInput.WriteLine(c);
                }
                mProcess.StandardInput.WriteLine("frames");
                // The flush sends the commands now, not when the buffer fills.
                mProcess.StandardInput.Flush();
                Stopwatch watch = Stopwatch.StartNew();
                while (true)
                {
                    string text;
                    lock (mOutput) text = mOutput.ToString(from, mOutput.Length - from);
                    // It polls every 50 ms. After 60 seconds it returns whatever was printed, so a
                    // stalled host ends the wait and the test's assertions then fail.
                    if (text.Contains("usage: frames N") || watch.Elapsed.TotalSeconds > 60)
                    {
                        return text;
                    }
                    Thread.Sleep(50);
                }
            }

            public void Dispose()
            {
                // quit and closing input end the host. After 30 seconds it is killed, so the test
                // can go on.
                mProcess.StandardInput.WriteLine("quit");
                mProcess.StandardInput.Close();
                if (!mProcess.WaitForExit(30000))
                {
                    mProcess.Kill();
                }
                mProcess.Dispose();
            }
        }

        // Two hosts share one server here: run it alone.
        [Collection("Alone")]
        public class TwoPlayers
        {
            [Fact]
            public void ADefenceLostToAnotherPlayerCanBeAvenged()
            {
                // Port 0 lets the system pick a free port. The listener is stopped right away so
                // the first host can take that port for its server.
                TcpListener free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                int port = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
                using (GameProcess defender = Game())
                using (GameProcess attacker = Game())
                using (Player a = new Player(defender, port))
                {
                    // Host a, on the defender's save, sets its defence first, so it is there when
                    // host b matches.
                    a.Play(Commands(ToBase, SetDefence, new[] { "show" }));
                    // Host b is disposed right after its win. The defence record a reads next
                    // comes from that single fight.
                    using (Player b = new Player(attacker, port))
                    {
                        string fight = b.Play(Commands(ToBase, SetDefence, Match, Shoot, new[] { "show" }));
                        Assert.Equal("1030", Label(fight, "WndPvpResVictory", "Label_RankValue"));
                    }
                    string log = a.Play("click WndPvpResMain/Button_Result", "frames 30", "click WndPVPResRecord/Button_Defenselog", "frames 5", "show");
                    Assert.Equal("you defence lose", Label(log, "WndPVPResRecord", "Label_Result"));
                    // A lost defence offers revenge, shown as an enabled button.
                    Assert.Contains("Button_Revenge (button)", GameProcess.Block(log, "WndPVPResRecord"));
                    // Revenge starts a fight against the attacker's team. The attack log is then
                    // opened to read that fight's record.
                    string revenge = a.Play(Commands(new[] { "click WndPVPResRecord/Grid_DefenseRecord/ItemPvpResHistory/Button_Revenge", "frames 400" }, Shoot, ResContinue,
                        new[] { "click WndPvpResMain/Button_Result", "frames 30", "click WndPVPResRecord/Button_Attacklog", "frames 5", "show" }));
                    // the revenge fight itself may go either way: its record says which, and only a won revenge says it succeeded
                    string attack = GameProcess.Block(revenge, "WndPVPResRecord");
                    // The fight counts as won when its rank change starts with the marker and a
                    // plus that the code checks for.
                    bool won = Regex.Match(attack, "Label_RankChangeValue \"([^\"]*)\"").Groups[1].Value.StartsWith("[13EE42FF]+");
                    // A won revenge must show the escaped success text, and a lost one "you lost".
                    Assert.Equal(won ? "\u590d\u4ec7\u6210\u529f" : "you lost", Regex.Match(attack, "Label_Result \"([^\"]*)\"").Groups[1].Value);
                }
            }
        }
    }
}
