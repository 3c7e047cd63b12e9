/*
 * Sets up a level scene from the LevelInfo in Current and starts spawning. Awake keeps one
 * instance and pauses time. Start applies the scene type's art, music and robot sucker, then
 * either shows a hint window or goes straight to FruitSpawner. FruitSpawner resumes time and
 * creates the fruit spawner after one second, plus a branch spawner on branch-falling levels.
 * Static goals, the spawn limit and the Net flag let other classes read the level's settings.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelStats : MonoBehaviour
{
    public static LevelInformation.LevelInfo Current;
    public static int Goal1Star;
    public static int Goal2Star;
    public static int Goal3Star;
    public static int SpawnLimit;
    public static bool Net;

    public Image Background;
    public List<Sprite> BackgroundImages;
    public Image Cover;
    public List<Sprite> CoverImages;
    public AudioSource Music;
    public List<AudioClip> BackgroundMusic;
    public Button HintBtn;
    public Image HintWindow;
    public List<Sprite> HintWindows;
    public GameObject Spawn;
    public Transform SpawnParent;
    public Transform LeftCorner;
    public Transform FallTop;
    public Image ScoreBoard;
    public List<Sprite> ScoredBoardIcons;
    public List<Sprite> HelperHouseImages;


    public GameObject RobotSucker;
    public GameObject HelperHouse;

    public Sprite RobotHouseOn;

    public static LevelStats Instance = null;

    void Awake()
    {
        SaveInstance();
        // Time stays stopped until FruitSpawner sets timeScale back to 1, so nothing falls while a
        // hint is shown.
        Time.timeScale = 0;
    }

    void SaveInstance()
    {
        // A second copy destroys its own object and leaves the first instance in place.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    void Start()
    {
        StartLevel(Current.LvlNum);
    }

    void StartLevel(int level) 
    {
        Debug.Log(level);
        // Levels above 20 turn on the net behaviour in Fruit.
        if(level > 20)
        {
            Net = true;
        }
        else
        {
            Net = false;
        }
        if(Current.GameType != LevelInformation.GameType.Regular)
        {
            ScoreBoard.sprite = ScoredBoardIcons[1];
        }

        // The scene type indexes the background, cover, music and house lists, so each list needs
        // an entry for every GameSceneType. Factory, value 1, turns on the robot sucker.
        int type = (int)Current.SceneType;

        Background.sprite = BackgroundImages[type];
        Cover.sprite = CoverImages[type];
        Music.clip = BackgroundMusic[type];

        if(type == 1)
        {
            RobotSucker.SetActive(true);
        }
        else
        {
            RobotSucker.SetActive(false);
        }

        HelperHouse.GetComponent<Image>().sprite = HelperHouseImages[type];


        Music.Play();
        SpawnLimit = Current.MaxSpawn;
        HintCheck(level);
    }

    void HintCheck(int level)
    {
        bool show = true;
        // Levels 11, 21, 31, 41, 51 and 61 show hint windows 0 to 5 and wait for the hint button;
        // any other level starts spawning at once.
        switch(level)
        {
            case 11:
                HintWindow.sprite = HintWindows[0];
                break;
            case 21:
                HintWindow.sprite = HintWindows[1];
                break;
            case 31:
                HintWindow.sprite = HintWindows[2];
                break;
            case 41:
                HintWindow.sprite = HintWindows[3];
                break;
            case 51:
                HintWindow.sprite = HintWindows[4];
                break;
                case 61:
                HintWindow.sprite = HintWindows[5];
                break;
            default:
                show = false;
                break;
        }

        if(show)
        {
            HintWindow.transform.parent.gameObject.SetActive(true);
            HintBtn.onClick.AddListener(HintClicked);
        }
        else
        {
            StartCoroutine(FruitSpawner());
        }
    }

    IEnumerator FruitSpawner()
    {
        // Set before the one-second wait, because WaitForSeconds uses scaled time and would not
        // finish while timeScale is 0.
        Time.timeScale = 1;

        yield return new WaitForSeconds(1f);
        GameObject temp = Instantiate(Spawn);
        temp.transform.parent = SpawnParent;
        temp.transform.localScale = new Vector3(1,1,1);
        temp.transform.localPosition = new Vector3(0, 0, 0);

        Spawn tempSp = temp.GetComponent<Spawn>();
        tempSp.StartDrop(SpawnLimit, Current.SpawnBot.SpawnDelay,Current.SpawnBot.SpawnType, Current.SpawnBot.FruitSpeed, (int)Current.SceneType, LeftCorner.position, FallTop.position.y, HelperHouse.transform.position.x);

        // The star goals are copied only after the spawner starts, so until then they keep
        // whatever they last held.
        Goal1Star = Current.Goal1Star;
        Goal2Star = Current.Goal2Star;
        Goal3Star = Current.Goal3Star;

        if(Current.GameType == LevelInformation.GameType.BranchFalling)
        {
            BranchSpawner();
        }
    }

    void BranchSpawner()
    {
        GameObject temp = Instantiate(Spawn);
        temp.transform.parent = SpawnParent;
        temp.transform.localScale = new Vector3(1, 1, 1);
        temp.transform.localPosition = new Vector3(0, 0, 0);

        Spawn tempSp = temp.GetComponent<Spawn>();
        tempSp.StartBranchDrop(Current.BranchDelay, Current.BranchSpeed, (int)Current.SceneType, LeftCorner.position.x, HelperHouse.transform.position.x);

    }

    void HintClicked()
    {
        
        // Removes the listener so a later click does not start a second spawner.
        HintBtn.onClick.RemoveAllListeners();
        HintWindow.transform.parent.gameObject.SetActive(false);
        StartCoroutine(FruitSpawner());
    }

    public static void UnlockLevels()
    {
        if(Current.UnlockLevels.Count > 0)
        {
            foreach(int val in Current.UnlockLevels)
            {
                // SaveLevelData writes 1 only where the stored value is below 1, so existing star
                // scores are kept, while a newly unlocked level adds 1 to the star total.
                Database.SaveLevelData("Level" + val, 1);
            }
        }
    }
}
