// Test helper: runs the game as the host joins it, in a fresh data folder per test.
using System;
using System.IO;
using System.Linq;
using Assets.GameLogic.Base;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Every test shares the engine's static state and SaveManager.GameSave, so the assembly turns
    /// off parallel test runs and Menu resets the engine before each start.
    /// </summary>
    public static class Play
    {
        public static string NewData()
        {
            // A GUID in the folder name keeps each test's save files apart from every other test
            // and run.
            string dir = Path.Combine(Path.GetTempPath(), "eleridan-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // Scene 0, as the host starts it.
        public static string Menu(string data = null)
        {
            data = data ?? NewData();
            Engine.Reset();
            // A fixed seed makes each start draw the same random values, so the dungeon layout and
            // tile names such as "10,33" repeat between runs.
            UnityEngine.Random.InitState(1);
            Setup.Start(data);
            // One frame lets scene 0 create its objects, so Find can reach the start button.
            Engine.Frame();
            return data;
        }

        // Scene 0, then the start button, until the village has loaded.
        public static Manager Village(string data = null)
        {
            Menu(data);
            Tap("StartButton");
            Engine.Run(4);
            var manager = GameObject.Find("Manager").GetComponent<Manager>();
            // Fails here rather than later if the map is still loading after the run.
            Assert.False(manager.mapIsLoading);
            return manager;
        }

        public static GameObject Find(string path)
        {
            var go = Setup.Find(path);
            Assert.True(go != null, "no such object: " + path);
            return go;
        }

        // The player's tap, and the frame that shows it.
        public static void Tap(string path)
        {
            Engine.Click(Find(path));
            Engine.Frame();
        }

        // The menu's build button, the room's row, then the tile to build it on.
        public static void Build(int id, string tile)
        {
            Tap("MenuButton");
            Tap("BuildButton");
            Tap("Canvas/BuildPanel(Clone)/BuildList/Content/BuildRow" + id + "/BuildRoomButton");
            Tap(tile);
            Engine.Frame();
        }

        // A Recruitment room's points set as done, then a tap on its marker: the new apprentice.
        public static Assets.GameLogic.Character.Character Recruit(string recruitment)
        {
            // The list is taken before the tap so the new apprentice can be found by difference;
            // Single fails unless exactly one appeared.
            var before = UnityEngine.Object.FindObjectsOfType<Assets.GameLogic.Character.Character>();
            var room = Find(recruitment).GetComponent<Assets.GameLogic.RoomInterfaces.IProductionRoom>();
            // Marking the points as reached finishes production at once instead of waiting for it.
            room.pointsGained = room.NeededPoints;
            Engine.Run(1);
            Tap(recruitment);
            Engine.Frame();
            return UnityEngine.Object.FindObjectsOfType<Assets.GameLogic.Character.Character>().Single(c => !before.Contains(c));
        }

        // A code typed into the menu's promo-code field, then submitted.
        public static void Code(string code)
        {
            Tap("MenuButton");
            Find("CodeField").GetComponent<UnityEngine.UI.InputField>().text = code;
            Tap("SubmitCodeButton");
        }

        public static string Text(string path)
        {
            return Find(path).GetComponent<UnityEngine.UI.Text>().text;
        }

        // What the game reports as errors (Unity's console) while it does that.
        public static string Errors(Action act)
        {
            TextWriter was = Console.Error;
            var log = new StringWriter();
            Console.SetError(log);
            // finally puts the old writer back even when act throws, so later output does not go
            // to a writer nobody reads.
            try
            {
                act();
            }
            finally
            {
                Console.SetError(was);
            }
            return log.ToString();
        }
    }
}
