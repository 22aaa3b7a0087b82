/*
 * Checks where a new game process starts: in the tutorial fight from a fresh save, or in the main
 * city with its starting money after PastTutorial. It also checks how the command runner reports
 * targets it cannot click.
 */
using Xunit;

namespace BeldeVia.Tests
{
    public class StartTests
    {
        [Fact]
        public void FreshSaveStartsFromGameManagerIntoTheTutorial()
        {
            using (GameProcess game = new GameProcess())
            {
                // Without PastTutorial the save is fresh, so both the tutorial window and the
                // combat window are expected to be open.
                string output = game.Run("frames 300", "show");
                Assert.Contains("WndTeach", output);
                Assert.Contains("WndCombat", output);
            }
        }

        [Fact]
        public void SaveAfterTheTutorialStartsInTheMainCityWithThePlayersMoney()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                string output = game.Run("frames 300", "show");
                Assert.Contains("WndMain", output);
                // These are the starting amounts that the rewards tests build on: 5000 gold and
                // 300 diamonds.
                Assert.Contains("Label_Gold \"5000\"", output);
                Assert.Contains("Label_Diamond \"300\"", output);
            }
        }

        // A command on a window that is not open, or on an inactive object, says so instead of making an object.
        [Fact]
        public void ACommandOnAWindowNotOpenOrOnAHiddenObjectSaysSo()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                string output = game.Run("frames 300", "click NoSuchWindow/Button_X", "click WndMain/Widget_UploadAndDownload");
                // Each kind of miss prints its own prefix, followed by the full path that was
                // asked for.
                Assert.Contains("not found: NoSuchWindow/Button_X", output);
                Assert.Contains("hidden: WndMain/Widget_UploadAndDownload", output);
            }
        }
    }
}
