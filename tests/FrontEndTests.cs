// The front end (main menu, save slots, local/cloud saves, sound, rate prompt, version),
// Escape back to the menu and the explorer alarm, through the host's scenes 0 and 1.
using System;
using System.IO;
using System.Linq;
using Assets.GameLogic.Base;
using Assets.GameLogic.MainMenu;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Webservices;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Character = Assets.GameLogic.Character.Character;
using Object = UnityEngine.Object;

namespace Tests
{
    public class FrontEndTests
    {
        [Fact]
        public void StartFadesTheMenuShowsTheLoadingTextAndLoadsTheVillageOnce()
        {
            // Half a second after Start is tapped, the fade is partway in. The music volume
            // follows 1 minus the fade alpha to three decimals, so an alpha of 0.55 gives a volume
            // of 0.45.
            Play.Menu();
            Play.Tap("StartButton");
            Engine.Run(0.5f);
            float alpha = Play.Find("Fade").GetComponent<Image>().color.a;
            Assert.InRange(alpha, 0.4f, 0.7f);
            Assert.Equal(1 - alpha, Play.Find("Music").GetComponent<AudioSource>().volume, 3);

            // At one second only the loading text is up and Manager does not exist yet. By 1.5 s
            // the village is loaded and the menu's StartButton is gone.
            Engine.Run(0.5f);
            Assert.StartsWith("Loading next scene ", Play.Text("Canvas/LoadInfo/InfoText"));
            Assert.Null(GameObject.Find("Manager"));
            Engine.Run(0.5f);
            GameObject manager = Play.Find("Manager");
            Assert.Null(Setup.Find("StartButton"));

            // The village stays the one that loaded: LoadIfStuck's 30 s timer went with the menu.
            Engine.Run(31);
            Assert.Same(manager, GameObject.Find("Manager"));

            // Something fails while the scene loads (the loading circle is lost): LoadIfStuck loads
            // the village, and it is built once, not again when the async load ends.
            Play.Menu();
            Play.Tap("StartButton");
            Engine.Run(1.0f);
            // No Manager exists at one second. So a Manager found one frame after LodImage is
            // cleared came from LoadIfStuck, not from the async load.
            Assert.Null(GameObject.Find("Manager"));
            Object.FindObjectOfType<MainMenu>().LodImage = null;
            Engine.Frame();
            manager = Play.Find("Manager");
            // The extra 2.5 s let the async load run to its end. The same Manager object and a
            // single Manager component mean it did not build a second village.
            Engine.Run(2.5f);
            Assert.Same(manager, GameObject.Find("Manager"));
            Assert.Single(Object.FindObjectsOfType<Manager>());
            // The village's help OK button is looked up as a sign that the village UI came up
            // after the recovery load.
            Play.Find("HelpOkButton");
        }

        [Fact]
        public void QuitButtonEndsTheHost()
        {
            Play.Menu();
            // Tapping QuitButton is expected to set only the engine's quit flag, which starts out
            // false.
            Assert.False(Engine.QuitRequested);
            Play.Tap("QuitButton");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void SlotTwoIsSelectedAndItsGameIsApartFromTheFirstGameInSlotZero()
        {
            string data = Play.Menu();
            // A fresh data folder starts on slot 0. Tapping slot 2 moves the "(selected)" label
            // there and stores 2 under the SaveSlot key.
            Assert.Equal("Save 0 (selected)", Play.Text("Canvas/SaveSlot0/Text"));
            Play.Tap("SaveSlot2");
            Assert.Equal("Save 2 (selected)", Play.Text("Canvas/SaveSlot2/Text"));
            Assert.Equal("Save 0", Play.Text("Canvas/SaveSlot0/Text"));
            Assert.Equal(2, PlayerPrefs.GetInt("SaveSlot"));

            var manager = Play.Village(data);
            // Building room 3 at 5,5 takes gold from the starting 3500 down to 3250, so that room
            // costs 250. Fifteen seconds pass before the menu is opened again.
            Play.Build(3, "5,5");
            Assert.Equal(3250, manager.Gold);
            Engine.Run(15);

            Play.Menu(data);
            Assert.Equal("Save 2 (selected)", Play.Text("Canvas/SaveSlot2/Text"));
            Play.Tap("SaveSlot0");
            // Slot 0 still holds the untouched game: 3500 gold and dirt at 5,5. Room 9 is then
            // built at 6,5 only in this slot.
            manager = Play.Village(data);
            Assert.Equal(3500, manager.Gold);
            Assert.Equal("Dirt", Play.Find("5,5").tag);
            Play.Build(9, "6,5");
            Engine.Run(15);

            Play.Menu(data);
            Play.Tap("SaveSlot2");
            manager = Play.Village(data);
            // Back in slot 2, the Pub is at 5,5 and 6,5 is still dirt, so neither slot's build
            // shows in the other. Each slot has its own save0.dat or save2.dat file.
            Assert.Equal("Pub", Play.Find("5,5").GetComponent<IRooms>().Name);
            Assert.Equal("Dirt", Play.Find("6,5").tag);
            Assert.True(File.Exists(Path.Combine(data, "save0.dat")));
            Assert.True(File.Exists(Path.Combine(data, "save2.dat")));
        }

        [Fact]
        public void FirstLaunchIsOnCloudAndBothModesSaveAndLoadTheSlot()
        {
            string data = Play.Menu();
            // The first launch sets hadPatch to 1 and LocalSave to 0, so cloud mode is the
            // default. The menu then offers only the button that switches to the other mode.
            Assert.Equal(1, PlayerPrefs.GetInt("hadPatch"));
            Assert.Equal(0, PlayerPrefs.GetInt("LocalSave"));
            Play.Find("LocalSaveButton");
            Assert.Null(Setup.Find("CloudSaveButton"));

            // Cloud: the Google Play Games stand-in is not signed in, so the slot's file is used.
            string log = Logged(() => Play.Village(data));
            // The cloud path logs that it is not signed in and falls back to slot 0's file on the
            // device. That is why the Pub is found after the village reloads.
            Assert.Contains("Not signed in to Google Play Games, save 0 is kept on this device.", log);
            Play.Build(3, "5,5");
            Engine.Run(15);
            Play.Village(data);
            Assert.Equal("Pub", Play.Find("5,5").GetComponent<IRooms>().Name);

            Play.Menu(data);
            // Tapping LocalSaveButton stores 1 under LocalSave and swaps that button for
            // CloudSaveButton.
            Play.Tap("LocalSaveButton");
            Assert.Equal(1, PlayerPrefs.GetInt("LocalSave"));
            Play.Find("CloudSaveButton");
            Assert.Null(Setup.Find("LocalSaveButton"));

            // Local: the same slot's game, saved and loaded without the stand-in.
            log = Logged(() => Play.Village(data));
            // Local mode logs nothing about Google Play. It still loads the Pub built under cloud
            // mode, so both modes read and write the same slot file.
            Assert.DoesNotContain("Google Play", log);
            Assert.Equal("Pub", Play.Find("5,5").GetComponent<IRooms>().Name);
            Play.Build(9, "6,5");
            Engine.Run(15);
            Play.Village(data);
            Assert.Equal("Orchard", Play.Find("6,5").GetComponent<IRooms>().Name);

            Play.Menu(data);
            Play.Find("CloudSaveButton");
            // Switching back stores 0 under LocalSave and brings LocalSaveButton back.
            Play.Tap("CloudSaveButton");
            Assert.Equal(0, PlayerPrefs.GetInt("LocalSave"));
            Play.Find("LocalSaveButton");
        }

        [Fact]
        public void SoundSliderSetsTheMusicAndTheVillageVolumeAndSurvivesARestart()
        {
            string data = Play.Menu();
            // After one frame, the slider change is stored under the Sound key and applied to the
            // menu music.
            Play.Find("SoundSlider").GetComponent<Slider>().value = 0.3f;
            Engine.Frame();
            Assert.Equal(0.3f, PlayerPrefs.GetFloat("Sound"));
            Assert.Equal(0.3f, Play.Find("Music").GetComponent<AudioSource>().volume);

            // The listener volume is forced to 1 first, so only loading the village can set it to
            // 0.3.
            AudioListener.volume = 1f;
            Play.Village(data);
            Assert.Equal(0.3f, AudioListener.volume);

            // On a new menu launch, the slider and the music both take 0.3 back from the stored
            // Sound value.
            Play.Menu(data);
            Assert.Equal(0.3f, Play.Find("SoundSlider").GetComponent<Slider>().value);
            Assert.Equal(0.3f, Play.Find("Music").GetComponent<AudioSource>().volume);
        }

        [Fact]
        public void RatePanelShowsOnTheFourthLaunchAndRateOrNoStopsIt()
        {
            foreach (string answer in new[] { "RateButton", "NoButton" })
            {
                // Each answer gets a fresh data folder, so launch counting starts over. No panel
                // shows on launches one to three, and the prompt shows on the fourth.
                string data = Play.NewData();
                for (int launch = 1; launch <= 3; launch++)
                {
                    Play.Menu(data);
                    Assert.Null(Setup.Find("RatePanel"));
                }
                Play.Menu(data);
                Assert.Equal("Do you like Guilds of Eleridan? Please rate it.", Play.Text("Canvas/RatePrompt/RatePanel/RateText"));

                // The tap's console output is captured, and only the Rate answer logs an OpenURL
                // to the store page. Either answer keeps the panel hidden for the next five
                // launches.
                string log = Logged(() => Play.Tap(answer));
                Assert.Null(Setup.Find("RatePanel"));
                Assert.Equal(answer == "RateButton", log.Contains("OpenURL: https://play.google.com/store/apps/details?id=net.BrareLor.GuildsOfEleridan"));
                for (int launch = 1; launch <= 5; launch++)
                {
                    Play.Menu(data);
                    Assert.Null(Setup.Find("RatePanel"));
                }
            }
        }

        [Fact]
        public void VersionTextShowsTheApplicationVersion()
        {
            Play.Menu();
            // The expected text is "V: ", then the application version, then " A".
            Assert.Equal("V: " + Application.version + " A", Play.Text("Version"));
        }

        [Fact]
        public void EscapeInTheVillageLoadsTheMainMenu()
        {
            Play.Village();
            // An apprentice is recruited before Escape is pressed. A tenth of a second later the
            // village is unloaded and the menu is back with slot 0 selected.
            Apprentice();
            Engine.Press(KeyCode.Escape);
            Engine.Run(0.1f);
            Assert.Null(GameObject.Find("Manager"));
            Assert.Equal("Save 0 (selected)", Play.Text("Canvas/SaveSlot0/Text"));
            Play.Find("StartButton");
        }

        [Fact]
        public void MenuAlarmsLightWhileAnExplorerIsBackAndGoOutWhenNoneIs()
        {
            Play.Village();
            Character apprentice = Apprentice();
            // Clicking the apprentice and waiting a frame brings up the ExploreButton that sends
            // it exploring.
            Engine.Click(apprentice.gameObject);
            Engine.Frame();
            Play.Tap("ExploreButton");

            // Out for two hours, then called back: an hour to go.
            charecterData explorer = SaveManager.GameSave.CharectersExploring.Single();
            // The one explorer's save record is edited in place, so shifting its timestamps moves
            // the explorer along the trip without waiting.
            explorer.ExploringStartTime = DateTime.Now.AddHours(-2);
            Play.Tap("ReturnButton");
            Engine.Run(10);
            // While the return trip is still under way, ten seconds of running leave the HUD alarm
            // off.
            Assert.Null(Setup.Find("MainAlarm"));

            // That hour is over: back now.
            explorer.ExploringStartTime = DateTime.Now.AddHours(-4);
            explorer.ExploringReturnStartTime = DateTime.Now.AddHours(-2);
            // With the return started two hours back, ten seconds light the HUD menu alarm and the
            // main menu's People alarm.
            Engine.Run(10);
            Play.Find("Canvas/Hud/HudButtons/MenuButton/MainAlarm");
            Play.Tap("MenuButton");
            Play.Find("Canvas/MainMenu/CharactersButton/PeopleAlarm");

            Play.Tap("CharactersButton");
            Play.Tap("Canvas/CharacterPanel(Clone)/CharacterList/Content/CharacterRow(Clone)");
            Play.Tap("CollectButton");
            // Collecting through the character row removes the explorer from CharectersExploring.
            // After ten more seconds both alarms are gone.
            Assert.Empty(SaveManager.GameSave.CharectersExploring);
            Engine.Run(10);
            Assert.Null(Setup.Find("MainAlarm"));
            Play.Tap("MenuButton");
            Assert.Null(Setup.Find("PeopleAlarm"));
        }

        // ---- the rules ----

        [Fact]
        public void RatePromptCountsLaunchesToThreeThenAsksAndStopsCountingOnceAnswered()
        {
            // A reset engine and a new data folder give the prompt empty stored settings, so the
            // rate count starts from nothing.
            Engine.Reset();
            Application.persistentDataPath = Play.NewData();
            var panel = new GameObject("RatePanel");
            var prompt = new GameObject("RatePrompt").AddComponent<RatePrompt>();
            prompt.ratePanelGameObject = panel;
            // Each Start steps the stored count 1, 2, 3, and the fourth call wraps it to 0 and
            // shows the panel. The cycle repeats, so the eighth call is 0 again.
            foreach (int count in new[] { 1, 2, 3, 0, 1, 2, 3, 0 })
            {
                panel.SetActive(false);
                prompt.Start();
                Assert.Equal(count, PlayerPrefs.GetInt("rate"));
                Assert.Equal(count == 0, panel.activeSelf);
            }

            // Once answered, the count stays at 1 across five more Start calls and the panel stays
            // hidden.
            prompt.hatesTheGameOrRateing();
            panel.SetActive(false);
            for (int launch = 0; launch < 5; launch++)
            {
                prompt.Start();
                Assert.Equal(1, PlayerPrefs.GetInt("rate"));
                Assert.False(panel.activeSelf);
            }
        }

        [Fact]
        public void SettingsDefaultToCloudSlotZeroAndFullSoundWhenPlayerPrefsIsEmpty()
        {
            Engine.Reset();
            Application.persistentDataPath = Play.NewData();
            // With nothing stored, the settings read as cloud mode, slot 0 and full volume 1.
            Assert.False(Settings.UseLocalSave);
            Assert.Equal(0, Settings.SaveSlot);
            Assert.Equal(1f, Settings.Sounds);
        }

        // ---- the player's taps ----

        // A Recruitment room built and worked at once: the first apprentice.
        private static Character Apprentice()
        {
            Play.Build(1, "7,7");
            return Play.Recruit("7,7");
        }

        private static string Logged(Action act)
        {
            // Console output is redirected into a buffer, and the previous writer comes back in
            // finally. That way later output reaches the console again even if act throws.
            TextWriter was = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                act();
            }
            finally
            {
                Console.SetOut(was);
            }
            return log.ToString();
        }
    }
}
