/*
 * Lets the player toggle music and sound on the options screen. OnEnable loads the saved flags
 * into local fields and shows matching sprites. The toggles change only those fields and sprites,
 * and nothing is saved or heard until Done.
 */
using UnityEngine;
using UnityEngine.UI;

public class Options : MonoBehaviour
{

    public GameObject MainMenuScreen;
    public Button DoneBtn;
    public Button MusicBtn;
    public Button SoundBtn;
    public Sprite MusicOn;
    public Sprite MusicOff;
    public Sprite SoundOn;
    public Sprite SoundOff;

    /// <summary>
    /// Working copies of the saved flags, overwritten on every enable, so toggles are lost if the
    /// screen is left without Done.
    /// </summary>
    bool music = true;
    bool sound = true;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    void OnEnable()
    {
        bool[] temp;
        temp = Database.GetMuteOptions();

        // Index 0 is music and 1 is sound, the same order MenuManager reads.
        music = temp[0];
        sound = temp[1];
        ShowMusicState();
        ShowSoundState();

        AddButtonListeners();
    }

    void OnDisable()
    {
        RemoveButtonListeners();
    }

    public void AddButtonListeners()
    {
        DoneBtn.onClick.AddListener(Done);
        MusicBtn.onClick.AddListener(Music);
        SoundBtn.onClick.AddListener(Sound);
    }

    void RemoveButtonListeners()
    {
        DoneBtn.onClick.RemoveAllListeners();
        MusicBtn.onClick.RemoveAllListeners();
        SoundBtn.onClick.RemoveAllListeners();
    }

    private void ShowMusicState()
    {
        if (music)
            MusicBtn.GetComponent<Image>().sprite = MusicOn;
        else
            MusicBtn.GetComponent<Image>().sprite = MusicOff;
    }

    private void ShowSoundState()
    {
        if (sound)
            SoundBtn.GetComponent<Image>().sprite = SoundOn;
        else
            SoundBtn.GetComponent<Image>().sprite = SoundOff;
    }

    void Done()
    {
        // Saving comes before ApplyOptionSettings because that method reads the flags back from
        // Database, not from these fields.
        Database.SaveMuteOptions(music,sound);
        MenuManager.SwitchScreens(MainMenuScreen);
        MenuManager.ApplyOptionSettings();
    }

    void Music()
    {
        music = !music;
        ShowMusicState();
    }

    void Sound()
    {
        sound = !sound;
        ShowSoundState();
    }

}
