using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The game scene's manager, on the "GameManager" object beside LevelStats: keeps the gathered,
/// dropped and branch counts, ends the level (timer or spawn limit), rates it in stars, and runs the
/// helper, net and end window buttons.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public GameObject Bottom;
    public bool NetInUse;
    public bool TimeUP;
    public bool BranchStop;

    public Text ScoreText;
    public Text DropText;
    public Text BranchText;
    public Text CoinText;
    public Text TimerText;
    public Text HelperText;
    public Button HelperBtn;
    public Button NetBtn;
    public GameObject Net;
    /// <summary>
    /// Indexed by scene type, as Database's helpers are: 0 bee, 1 robot.
    /// </summary>
    public List<GameObject> HelperPrefabs;
    public GameObject EndWindow;
    public Image EndStars;
    /// <summary>
    /// Zero to three stars.
    /// </summary>
    public List<Sprite> StarImages;
    public Button MenuBtn;

    int score;
    int dropped;
    int branches;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        UpdateScore(0);
        UpdateDrop(0);
        UpdateBranches(0);
        UpdateCoin();
        ShowHelpers();
        NetBtn.gameObject.SetActive(LevelStats.Net);
        HelperBtn.onClick.AddListener(UseHelper);
        NetBtn.onClick.AddListener(SwitchNet);
        MenuBtn.onClick.AddListener(BackToMenu);
        StartCoroutine(LevelTimer());
    }

    IEnumerator LevelTimer()
    {
        if (LevelStats.Current.GameType == LevelInformation.GameType.Time)
        {
            // Scaled time, so the countdown holds while the hint pauses the game.
            float time = LevelStats.Current.Timer;
            while (time > 0)
            {
                TimerText.text = System.Math.Ceiling(time).ToString();
                yield return null;
                time -= Time.deltaTime;
            }
            TimerText.text = "0";
            TimeUP = true;
        }
        else
        {
            yield return new WaitWhile(() => score + dropped < LevelStats.SpawnLimit);
        }
        EndLevel();
    }

    void EndLevel()
    {
        BranchStop = true;
        int stars = 0;
        if (score >= LevelStats.Goal3Star)
            stars = 3;
        else if (score >= LevelStats.Goal2Star)
            stars = 2;
        else if (score >= LevelStats.Goal1Star)
            stars = 1;

        if (stars > 0)
        {
            // Saved as stars + 1: 1 means unlocked with no stars.
            Database.SaveLevelData("Level" + LevelStats.Current.LvlNum, stars + 1);
            LevelStats.UnlockLevels();
        }
        EndStars.sprite = StarImages[stars];
        EndWindow.SetActive(true);
        StartCoroutine(Pause());
    }

    IEnumerator Pause()
    {
        // One more physics step lets branches and netted fruit clear before the game stops.
        yield return new WaitForFixedUpdate();
        Time.timeScale = 0;
    }

    public void UpdateScore(int val)
    {
        score += val;
        ScoreText.text = score.ToString();
    }

    public void UpdateDrop(int val)
    {
        dropped += val;
        DropText.text = dropped.ToString();
    }

    public void UpdateBranches(int val)
    {
        branches += val;
        BranchText.text = branches.ToString();
    }

    public void UpdateCoin()
    {
        CoinText.text = Database.GetCoins().ToString();
    }

    void UseHelper()
    {
        int type = (int)LevelStats.Current.SceneType;
        int left = Database.GetHelperNumber(type);
        if (left > 0)
        {
            Instantiate(HelperPrefabs[type]);
            Database.SaveHelperNumber(type, left - 1);
            ShowHelpers();
        }
    }

    void ShowHelpers()
    {
        HelperText.text = Database.GetHelperNumber((int)LevelStats.Current.SceneType).ToString();
    }

    void SwitchNet()
    {
        NetInUse = !NetInUse;
        Net.SetActive(NetInUse);
    }

    void BackToMenu()
    {
        // MenuManager opens the level picker when this is set.
        Database.LoadLevel = true;
        SceneManager.LoadScene(1);
    }
}
