using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings for saving with a static API
/// </summary>
public static class Settings
{
    /// <summary>
    /// whether the local save is used instead of the cloud save
    /// </summary>
    public static bool UseLocalSave
    {
        // Only a stored 1 means local save. A missing key or any other value means cloud save.
        get
        {
            if(PlayerPrefs.HasKey("LocalSave"))
            {
                if(PlayerPrefs.GetInt("LocalSave") == 1)
                    return true;
            }

        return false;
        }
    }

    /// <summary>
    /// Intended as a Toggle callback. It writes the same LocalSave key the getter reads, as 1 or 0.
    /// </summary>
    public static void SetUseLocalSave(UnityEngine.UI.Toggle toggle)
    {
        if(toggle.isOn)
	       PlayerPrefs.SetInt("LocalSave", 1);
        else
	       PlayerPrefs.SetInt("LocalSave", 0);
    }
    /// <summary>
    /// switches to the local save, works only local and is not saved on the cloud.
    /// But it do not deletes your old cloud game.
    /// </summary>
    public static void TurnOnLocalSave()
    {
        PlayerPrefs.SetInt("LocalSave", 1);
    }
    /// <summary>
    /// switches to the default save mode
    /// </summary>
    public static void TurnOnCloudSave()
    {
        PlayerPrefs.SetInt("LocalSave", 0);
    }

    /// <summary>
    /// SaveSelectButton compares against this every frame.
    /// </summary>
    public static int SaveSlot
    {
        get
        {
            // Slot 0 when nothing was stored yet.
            return PlayerPrefs.GetInt("SaveSlot", 0);
        }
    }

    /// <summary>
    /// defines where do store you save data
    /// </summary>
    /// <param name="i">index</param>
    public static void SetSaveSlot(int i)
    {
	   PlayerPrefs.SetInt("SaveSlot", i);

    }

    /// <summary>
    /// the volume of the game
    /// </summary>
    public static float Sounds
    {
        get
        {
            // Full volume 1 when no value was stored yet.
            if(PlayerPrefs.HasKey("Sound"))
	           return PlayerPrefs.GetFloat("Sound");
            else
            {
                return 1f;
            }

        }
    }

    /// <summary>
    /// allows you to set the volume of the game
    /// </summary>
    /// <param name="value">volume between 1 and 0</param>
    public static void setSoundValue(float value)
    {
        // The value is stored as given, without clamping to 0..1.
        PlayerPrefs.SetFloat("Sound", value);
    }
}
