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
                Assert.Contains("Label_Gold \"5000\"", output);
                Assert.Contains("Label_Diamond \"300\"", output);
            }
        }
    }
}
