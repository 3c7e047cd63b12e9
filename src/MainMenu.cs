/*
 * Routes the main menu buttons: play, options and credits hand their screen to MenuManager, helper
 * opens a window, and exit quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MainMenu : MonoBehaviour {

    public GameObject LevelSelectScreen, OptionsScreen, CreditsScreen;
    public GameObject HelperWindow;

    public Button PlayBtn;
    public Button OptionsBtn;
    public Button HelperBtn;
    public Button ExitBtn;
    public Button CreditBtn;

    void Start()
    {
       
    }

    /// <summary>
    /// Listeners are added on enable and cleared on disable, so each return to this screen leaves
    /// one handler per button.
    /// </summary>
    void OnEnable()
    {
        AddButtonListeners();
    }

    void OnDisable()
    {
        RemoveButtonListeners();
    }

    public void AddButtonListeners()
    {
        PlayBtn.onClick.AddListener(Play);
        OptionsBtn.onClick.AddListener(Options);
        HelperBtn.onClick.AddListener(HelperDisplay);
        ExitBtn.onClick.AddListener(Exit);
        CreditBtn.onClick.AddListener(Credits);
    }

    public void RemoveButtonListeners()
    {
        // RemoveAllListeners removes only listeners added from code, leaving any set in the
        // inspector.
        PlayBtn.onClick.RemoveAllListeners();
        OptionsBtn.onClick.RemoveAllListeners();
        HelperBtn.onClick.RemoveAllListeners();
        ExitBtn.onClick.RemoveAllListeners();
        CreditBtn.onClick.RemoveAllListeners();
    }

    void Play()
    {
        MenuManager.SwitchScreens(LevelSelectScreen);
    }

    void Options()
    {
        MenuManager.SwitchScreens(OptionsScreen);
    }

    void HelperDisplay()
    {
        HelperWindow.SetActive(true);
    }

    void Credits()
    {
        MenuManager.SwitchScreens(CreditsScreen);
    }

    void Exit()
    {
        // Application.Quit has no effect inside the Unity editor.
        Application.Quit();
    }
}
