/*
 * Builds the level select screen and starts levels. Awake spawns five buttons under each group
 * object before OnEnable wires them. Each button's saved progress decides whether it can be
 * clicked and which star sprite it shows. Start reveals later groups once the player's total stars
 * reach set thresholds. Listeners are rebuilt each time the screen is enabled, so progress is
 * reread whenever the screen is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelect : MonoBehaviour {

    public GameObject MainMenuScreen;

    public Button MainMenuBtn;

    public Button HelperBtn;

    public GameObject HelperWindow;

    public GameObject LevelPrefabButton;
    public Sprite OneStar;
    public Sprite TwoStar;
    public Sprite ThreeStar;
    public GameObject LevelGroup2Icon;
    public GameObject LevelGroup2;
    public GameObject LevelGroup3Icon;
    public GameObject LevelGroup3;

    /// <summary>
    /// One parent object per level group; buttons for group i are parented to Levels[i - 1].
    /// </summary>
    public List<GameObject> Levels = new List<GameObject>();
    List<Button> levelsBtn = new List<Button>();

    public GameObject Loading;

    void Awake()
    {
        SpawnLevelButtons();
    }

    // Use this for initialization
    void Start () {

        int Stars = Database.GetStars();
        // The group 3 check sits inside this block, so group 3 is revealed only when group 2 also
        // is.
        if (Stars >= 15)//2group
        {
            LevelGroup2Icon.SetActive(false);
            LevelGroup2.SetActive(true);
            if (Stars >= 40)//3group
            {
                LevelGroup3Icon.SetActive(false);
                LevelGroup3.SetActive(true);
            }
        }
        
    }

    void OnEnable()
    {
        AddButtonListeners();
    }

    void OnDisable()
    {
        RemoveButtonListeners();
    }

    void SpawnLevelButtons()
    {
        for (int i = 1; i < Levels.Count + 1; i++)
        {
            for (int j = 1; j < 6; j++)
            {
                GameObject temp;
                temp = Instantiate(LevelPrefabButton);
                temp.transform.SetParent(Levels[i - 1].transform);
                // The name encodes group and slot: group 2, slot 3 gives 23. This name later forms
                // the save key and the level number.
                temp.name = ((i * 10) + j).ToString();
                temp.transform.localScale = new Vector3(1f, 1f, 1f);

                levelsBtn.Add(temp.GetComponent<Button>());
              
            }
        }
    }

    public void AddButtonListeners()
    {
        MainMenuBtn.onClick.AddListener(MainMenu);

        for (int i = 0; i < levelsBtn.Count; i++)
        {
            Button tempBtn = levelsBtn[i];
            // Declared inside the loop so each lambda captures its own name, not the last one.
            string levelNum = tempBtn.gameObject.name;


            if (CheckLevlStars(tempBtn,levelNum))
                tempBtn.onClick.AddListener(() => PlayLevel(levelNum));
          
        }

        HelperBtn.onClick.AddListener(HelperDisplay);
    }

    bool CheckLevlStars(Button button, string name)
    {
        // Check the stars based on how complete the level is
        int stars = Database.GetLevelData("Level"+name);

        // A saved value of 0 locks the button and skips its listener, and 1 keeps the default
        // sprite. Values 2 to 4 pick one to three stars, and any other value unlocks the button
        // with no sprite change.
        switch (stars)
        {
            case 0://lock
                button.interactable = false;
                return false;
            case 1:
                
                break;
            case 2://1star
                button.GetComponent<Image>().sprite = OneStar;
                break;

            case 3://2star
                button.GetComponent<Image>().sprite = TwoStar;
                break;

            case 4://3star
                button.GetComponent<Image>().sprite = ThreeStar;
                break;

        }
        button.interactable = true;
        return true;

    }

    void RemoveButtonListeners()
    {
        // RemoveAllListeners drops only listeners added from code, so re-enabling the screen does
        // not stack duplicate handlers.
        MainMenuBtn.onClick.RemoveAllListeners();
        for (int i = 0; i < levelsBtn.Count; i++)
        {
            levelsBtn[i].onClick.RemoveAllListeners();
        }
        HelperBtn.onClick.RemoveAllListeners();

    }

    void MainMenu()
    {
        MenuManager.SwitchScreens(MainMenuScreen);
    }

    void HelperDisplay()
    {
        HelperWindow.SetActive(true);
    }

    void PlayLevel(string name)
    {
        // A time scale of 0 left over from a pause is reset so the loaded scene runs.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
        // Stores the level number parsed from the button name, so "23" becomes 23, before loading
        // build index 2.
        Database.SaveLevelSelect(int.Parse(name));
        Loading.SetActive(true);
       SceneManager.LoadScene(2);
    }
}
