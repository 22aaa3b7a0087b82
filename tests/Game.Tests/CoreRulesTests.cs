/*
 * Checks two core rules. A growth accessor built from a weapon's level range must return that
 * weapon's rows. A country picked through the menu must survive a host restart, both on screen and
 * in the saved prefs file.
 */
using BeldeVia.Deploy;
using Xunit;

namespace BeldeVia.Tests
{
    // Rules of the core the jobs rest on: growth-table lookups and the save kept across a restart.
    public class CoreRulesTests
    {
        [Fact]
        public void AGrowthAccessorFindsEachLevelsRowOfARealTable()
        {
            WEAPON weapon = DataContainer<string, WEAPON>.Instance["WQ02001"];
            // The assertions below require the initial level to map to the row whose ID is
            // LevelGrowthIndex, and the max level to map to a row of this weapon at that level.
            IndexableDataAccessor<WEAPON_GROWTH_LV> levels = new IndexableDataAccessor<WEAPON_GROWTH_LV>(weapon.InitialLevel, weapon.LevelGrowthIndex, weapon.MaxLevel);
            Assert.Equal(weapon.LevelGrowthIndex, levels[weapon.InitialLevel].ID);
            WEAPON_GROWTH_LV last = levels[weapon.MaxLevel];
            Assert.Equal("WQ02001", last.WeaponID);
            Assert.Equal(weapon.MaxLevel, last.Level);
        }

        [Fact]
        public void AValueChangedThroughAJobIsKeptAfterARestart()
        {
            using (GameProcess game = new GameProcess().PastTutorial())
            {
                game.Run("frames 300", "click WndMenu/Button_Head", "frames 5", "click WndAccountPlayerInfo/Button_Country",
                    "click WndAccountPlayerInfo/Button_Country_0[2]", "frames 5");
                // This is a new host process on the same save folder, so the flag shown here can
                // only come from the country that was saved.
                string output = game.Run("frames 300", "click WndMenu/Button_Head", "frames 5", "show");
                Assert.Contains("Sprite_Country [ui_flag_3]", output);
                Assert.Contains("\"CountryName\": \"Brazil\"", System.IO.File.ReadAllText(System.IO.Path.Combine(game.PrefsDir, "PlayerPrefs.json")));
            }
        }
    }
}
