// Scene 0, the main menu, wired as the Unity editor would.
using UnityEngine;
using UnityEngine.UI;
using Assets.GameLogic.MainMenu;
using Assets.UILogic.Misc;

namespace Host
{
    public static class MenuScene
    {
        public static void Build()
        {
            GameObject canvas = Ui.Obj("Canvas");
            canvas.AddComponent<Canvas>();

            // The menu music, faded by MainMenu and set by the sound slider.
            AudioSource music = Ui.Add<AudioSource>("Music", canvas);

            // SettingsHandel: the sound slider and the local/cloud save switch (only one shows).
            var settings = Ui.Add<SettingsHandel>("Settings", canvas);
            settings.music = music;
            settings.soundSlider = Ui.Slider("SoundSlider", settings.gameObject, 1f);
            // The slider's value v is ignored; setSoundValues reads the slider.
            settings.soundSlider.onValueChanged.AddListener(v => settings.setSoundValues());
            GameObject local = Ui.Button("LocalSaveButton", settings.gameObject).gameObject;
            GameObject cloud = Ui.Button("CloudSaveButton", settings.gameObject).gameObject;
            settings.TurnLocalSavesOn = local;
            settings.TurnCloudSaveOn = cloud;
            // The editor's listeners: each switch calls the handler, then shows the other switch.
            local.GetComponent<Button>().onClick.AddListener(() =>
            {
                settings.turnOnLocalSaves();
                cloud.SetActive(true);
                local.SetActive(false);
            });
            cloud.GetComponent<Button>().onClick.AddListener(() =>
            {
                settings.turnOnCloudSaves();
                local.SetActive(true);
                cloud.SetActive(false);
            });

            // The three save slots; each button's label is its SaveSelectButton's LableText.
            for (int slot = 0; slot < 3; slot++)
            {
                // Slots 0, 1 and 2 carry their index as SaveSlot.
                Button b = Ui.Button("SaveSlot" + slot, canvas);
                var select = b.gameObject.AddComponent<SaveSelectButton>();
                select.SaveSlot = slot;
                // Relies on the button having a child named "Text". Otherwise Find returns null
                // and GetComponent throws.
                select.LableText = b.transform.Find("Text").GetComponent<Text>();
                b.onClick.AddListener(select.select);
            }

            // MainMenu's buttons.
            var menu = Ui.Add<Assets.GameLogic.MainMenu.MainMenu>("MainMenu", canvas);
            Ui.Button("StartButton", canvas, menu.startGame);
            Ui.Button("QuitButton", canvas, menu.quit);

            // RatePrompt: the panel shows on the fourth start (three counted first); either answer closes it.
            var rate = Ui.Add<RatePrompt>("RatePrompt", canvas);
            GameObject panel = Ui.Obj("RatePanel", rate.gameObject, active: false);
            rate.ratePanelGameObject = panel;
            Ui.Text("RateText", panel, "Do you like Guilds of Eleridan? Please rate it.");
            Ui.Button("RateButton", panel, () =>
            {
                rate.wantsToRateYaya();
                panel.SetActive(false);
            });
            Ui.Button("NoButton", panel, () =>
            {
                rate.hatesTheGameOrRateing();
                panel.SetActive(false);
            });

            var version = Ui.Add<VersionDisplay>("Version", canvas);
            version.versionText = version.gameObject.AddComponent<Text>();

            // Last, so they cover the menu: the fade (img) shown by startGame, and the
            // loading screen (loodInfo) shown when the fade is done. LodImage turns every frame.
            menu.img = Ui.Image("Fade", canvas);
            menu.img.color = new Color(1f, 1f, 1f, 0f);
            menu.img.gameObject.SetActive(false);
            menu.music = music;
            GameObject load = Ui.Obj("LoadInfo", canvas, active: false);
            menu.loodInfo = load;
            menu.InfoText = Ui.Text("InfoText", load, "Loading");
            menu.LodImage = Ui.Image("LoadCircle", load);
        }
    }
}
