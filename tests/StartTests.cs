// The host starts the game, as the Unity player would.
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The host opens the menu, then loads the village from a fresh save.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void StartButtonLoadsTheVillageWithAFreshSaveThatTheAutosaveWrites()
        {
            string data = Play.Menu();
            Assert.Equal("StartButton", Play.Find("StartButton").name);

            var manager = Play.Village(data);
            Assert.Equal("Dirt", Play.Find("5,5").tag);
            Assert.Equal("Background", Play.Find("2,2").tag);
            // A fresh save holds 3500 gold and 1000 gems, both shown in the HUD texts.
            Assert.Equal(3500, manager.Gold);
            Assert.Equal("3500", Play.Text("GoldText"));
            Assert.Equal("1000", Play.Text("GemText"));

            string save = Path.Combine(data, "save0.dat");
            // The save file is deleted first, so its return after sixteen seconds shows that the
            // autosave wrote it.
            File.Delete(save);
            Engine.Run(16);
            Assert.True(File.Exists(save));
        }
    }
}
