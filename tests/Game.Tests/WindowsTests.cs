/*
 * Opens several game windows from their buttons in three separate game processes, checks each
 * window's listing through Block, and then checks that no output mentions an exception.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace BeldeVia.Tests
{
    public class WindowsTests
    {
        // The listing of that window in the output (from its name to the next unindented line).
        static string Block(string output, string window)
        {
            // The newline right after the name keeps WndPvpRanking from matching the
            // WndPvpRankingDefend line; only the first listing is returned, and a name with no
            // indented lines below it yields just its own line.
            Match m = Regex.Match(output, "(?m)^" + window + "\n(  .*\n)*");
            Assert.True(m.Success, window + " not shown");
            return m.Value;
        }

        // The windows written after the first commit open from the buttons that open them in the game, without an exception.
        [Fact]
        public void TheWindowsMissingFromTheFirstCommitOpenFromTheirButtons()
        {
            // Each process is disposed before its output is checked, and the three outputs are
            // kept for the exception check at the end.
            string role;
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                role = game.Run("frames 300", "click WndMain/Button_Role", "frames 30", "show");
            }
            Assert.Contains("ItemRole_2", Block(role, "WndRole"));
            Assert.Contains("Label_Name \"Hunter\"", Block(role, "WndRoleInfo"));

            string arena;
            // The arena process starts from overridden saved values, an index and a weapon id.
            using (GameProcess game = new GameProcess().PastTutorial().WithInt("WaitPassLevelIDIndex", 3)
                .WithString("CurSpeedWeaponID", "WQ12003"))
            {
                // Each ranking sub-window is shown and then closed back to WndPvpRanking; after
                // that a fight is held with the attack button pressed, the victory screen is
                // continued, and the ranking is reopened for its history.
                arena = game.Run("frames 300", "click WndMain/Button_Pvp", "frames 30", "click WndPvpMain/Button_Option_0", "frames 300",
                    "click WndPvpRanking/Button_Defend", "frames 30", "show", "click WndPvpRankingDefend/Button_Return", "frames 10",
                    "click WndPvpRanking/Button_Regulation", "frames 30", "show", "click WndPvpRegulation/Button_Close", "frames 10",
                    "click WndPvpRanking/Button_Ranking", "frames 60", "show", "click WndPvpMatchRanking/Button_Close", "frames 10",
                    "click WndPvpRanking/Grid_Players/Player_0/Button_Go", "frames 200", "press WndCombat/Button_Attack", "frames 1200",
                    "frames 40", "click WndPvpVictory/Button_Continue", "frames 300",
                    "click WndPvpMain/Button_Option_0", "frames 300", "click WndPvpRanking/Button_History", "frames 60", "show");
            }
            Assert.Contains("Label_RoleName \"Hunter\"", Block(arena, "WndPvpRankingDefend"));
            Assert.Contains("Label_Award \"Diamond x100\"", Block(arena, "WndPvpRegulation"));
            // The lazy (.*\n)*? lets any lines sit between the Player_5 entry and the first
            // Label_Name "Player123" after it.
            Assert.Matches("Player_5\\s+(.*\\n)*?\\s+Label_Name \"Player123\"", Block(arena, "WndPvpMatchRanking"));
            Assert.Contains("Label_Name \"Rival 2\"", Block(arena, "WndPvpHistoryRanking"));

            string res;
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                res = game.Run("frames 300", "click WndMain/Button_PvpResMain", "frames 5", "click WndPromptBox/Button_Ok", "frames 100",
                    "click WndMain/Button_PvpResMain", "frames 300", "click WndPvpResMain/Button_Rank", "frames 60", "show");
            }
            Assert.Contains("Label_RankValue \"1000\"", Block(res, "WndPvpResLeaderBoard"));

            // The three outputs are joined, so one check covers every window opened.
            Assert.DoesNotContain("Exception", role + arena + res);
        }
    }
}
