/*
 * Connects the settings screen to Settings. Start runs a one-time reset to cloud saving, shows the
 * button that switches to the mode not in use, and loads the stored volume into the slider and the
 * music. The button methods write each choice back.
 */
using UnityEngine;


namespace Assets.GameLogic.MainMenu
{
    internal class SettingsHandel : MonoBehaviour
    {
        public UnityEngine.UI.Slider soundSlider;
        public GameObject TurnLocalSavesOn;
        public GameObject TurnCloudSaveOn;
        public UnityEngine.AudioSource music;

        public void turnOnLocalSaves()
        {
	        Settings.TurnOnLocalSave();
        }
        public void turnOnCloudSaves()
        {
            Settings.TurnOnCloudSave();
        }
        public void setSoundValues()
        {
            Settings.setSoundValue(soundSlider.value);
            this.music.volume = soundSlider.value;
        }
        public void Start()
        {
            // hadPatch records that the reset has run, so LocalSave is forced to 0 only on a Start
            // where that key is still absent.
            if(!PlayerPrefs.HasKey("hadPatch"))
            {
                PlayerPrefs.SetInt("LocalSave", 0);
                PlayerPrefs.SetInt("hadPatch", 1);

            }

 
	        // With local saving on, only the button that switches back to cloud saving is shown,
	        // and the reverse when it is off.
	        if(Settings.UseLocalSave)
	        {
		        TurnCloudSaveOn.SetActive(true);
		        TurnLocalSavesOn.SetActive(false);
	        }
	        else
	        {
		        TurnLocalSavesOn.SetActive(true);
		        TurnCloudSaveOn.SetActive(false);
	        }

	        soundSlider.value = Settings.Sounds;
            this.music.volume = soundSlider.value;
        }
    }
}
