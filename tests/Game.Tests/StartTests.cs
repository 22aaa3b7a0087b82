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
    }
}
