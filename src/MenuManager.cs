/*
 * Keeps the active menu screen in static state and applies the saved music and effects settings to
 * an audio mixer. Start must run first, since it sets the current screen and the static mixer that
 * the static methods use.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MenuManager : MonoBehaviour
{

    public AudioMixer SoundMaster;
    public GameObject MainMenuScreen;
    public GameObject LevelSelectScreen;
    public bool Game;
    public static AudioMixer MasterSound;
    static GameObject CurrentScreen;

    void Start()
    {
        // Create database to save game data if it doesn't exist
        Database.DatabaseCheck();

        CurrentScreen = MainMenuScreen;

        // A saved flag can open level select straight away; clearing it makes later loads start on
        // the main menu.
        if (Database.LoadLevel)
        {
            SwitchScreens(LevelSelectScreen);
            Database.LoadLevel = false;
            
        }

        MasterSound = SoundMaster;
        ApplyOptionSettings();

    }

    public static void ApplyOptionSettings()
    {
        bool[] muteOptions;
        muteOptions = Database.GetMuteOptions();

        // A false flag sets the group to -80 dB, which silences it, and true restores 0 dB.
        if (!muteOptions[0])
            MasterSound.SetFloat("MusicVolume", -80f);
        else
            MasterSound.SetFloat("MusicVolume", 0);

        if (!muteOptions[1])
            MasterSound.SetFloat("SfxVolume", -80f);
        else
            MasterSound.SetFloat("SfxVolume", 0);
    }

    public static void SwitchScreens(GameObject Screen)
    {
        CurrentScreen.SetActive(false);
        CurrentScreen = Screen;
        CurrentScreen.SetActive(true);

    }

}
