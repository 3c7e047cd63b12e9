// The host: does Unity's part for this game and no more. It builds the three scenes as the editor
// laid them out (in code; art and sound are blank placeholders with names), loads the level data,
// runs the frames, and turns typed commands into taps and clicks.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static bool Running;

    public static void Main()
    {
        Boot();
        string line;
        while (Running && (line = System.Console.ReadLine()) != null) Do(line);
    }

    public static void Boot()
    {
        SceneManager.Register(0, SplashScene);
        SceneManager.Register(1, MenuScene);
        SceneManager.Register(2, GameScene);
        Application.quitting -= Stop;
        Application.quitting += Stop;
        Running = true;
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
        PlayerLoop.Frame();
    }

    static void Stop() { Running = false; }

    // One typed command: wait S, click NAME, tap NAME, show, quit.
    public static void Do(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait":
                PlayerLoop.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "click":
                PlayerLoop.Frame(() => Click(arg));
                break;
            case "tap":
                PlayerLoop.Frame(() => Tap(arg));
                break;
            case "show":
                foreach (Transform t in Object.FindObjectsOfType<Transform>()) Show(t.gameObject);
                break;
            case "quit":
                Running = false;
                break;
            case "":
                break;
            default:
                System.Console.WriteLine("commands: wait S, click NAME, tap NAME, show, quit");
                break;
        }
    }

    // Input comes within a frame, after Start, so a screen that just opened can be clicked.
    static void Click(string name)
    {
        Button b = Object.FindObjectsOfType<Button>().FirstOrDefault(x => x.gameObject.name == name && x.interactable);
        if (b == null) System.Console.WriteLine("nothing to click: " + name);
        else b.onClick.Invoke();
    }

    static void Tap(string name)
    {
        Collider2D c = Object.FindObjectsOfType<Collider2D>().FirstOrDefault(x => x.enabled && x.gameObject.name.StartsWith(name));
        if (c == null) System.Console.WriteLine("nothing to tap: " + name);
        else PlayerLoop.Tap(c.gameObject);
    }

    static void Show(GameObject g)
    {
        Text text = g.GetComponent<Text>();
        Image image = g.GetComponent<Image>();
        Button button = g.GetComponent<Button>();
        SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
        if (!text && !image && !button && !sprite) return;
        string s = g.name;
        if (text) s += " \"" + text.text + "\"";
        if (image && image.sprite) s += " [" + image.sprite.name + "]";
        if (sprite && sprite.sprite) s += " [" + sprite.sprite.name + "] at " + g.transform.position;
        if (button) s += button.interactable ? " (click)" : " (locked)";
        System.Console.WriteLine(s);
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.position = new Vector3(x, y);
        g.SetActive(active);
        return g;
    }

    static Image Img(string name, Transform parent, string sprite = null, float x = 0, float y = 0)
    {
        Image i = Obj(name, parent, x, y).AddComponent<Image>();
        i.sprite = sprite == null ? null : new Sprite(sprite);
        return i;
    }

    static Button Btn(string name, Transform parent)
    {
        return Img(name, parent, name).gameObject.AddComponent<Button>();
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static List<Sprite> Sprites(params string[] names)
    {
        return names.Select(n => new Sprite(n)).ToList();
    }

    static SpriteRenderer Art(GameObject g)
    {
        SpriteRenderer r = g.AddComponent<SpriteRenderer>();
        r.sprite = new Sprite(g.name);
        return r;
    }

    static void Helper(GameObject helper)
    {
        Art(helper);
        BoxCollider2D reach = helper.AddComponent<BoxCollider2D>();
        reach.isTrigger = true;
        reach.size = new Vector2(2, 1.5f);
    }

    // A private [SerializeField], filled as Unity's loader fills it.
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static void SplashScene()
    {
        GameObject cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().orthographicSize = 5;
        GameObject back = Obj("Background", cam.transform);
        back.AddComponent<SpriteRenderer>().sprite = new Sprite("Splash", 4, 3);
        back.AddComponent<SpriteFitScreen>();
        Obj("Splash").AddComponent<Splash>();
    }

    static void MenuScene()
    {
        Transform ui = Obj("Canvas").transform;
        GameObject main = Obj("MainMenuScreen", ui), options = Obj("OptionsScreen", ui, active: false);
        GameObject credits = Obj("CreditsScreen", ui, active: false), select = Obj("LevelSelectScreen", ui, active: false);
        GameObject helpers = Obj("HelperWindow", ui, active: false);
        Transform prefabs = Obj("Prefabs", active: false).transform;

        MenuManager manager = Obj("MenuManager").AddComponent<MenuManager>();
        manager.SoundMaster = new AudioMixer();
        manager.MainMenuScreen = main;
        manager.LevelSelectScreen = select;

        MainMenu menu = main.AddComponent<MainMenu>();
        menu.LevelSelectScreen = select;
        menu.OptionsScreen = options;
        menu.CreditsScreen = credits;
        menu.HelperWindow = helpers;
        menu.PlayBtn = Btn("PlayBtn", main.transform);
        menu.OptionsBtn = Btn("OptionsBtn", main.transform);
        menu.HelperBtn = Btn("HelperBtn", main.transform);
        menu.CreditBtn = Btn("CreditBtn", main.transform);
        menu.ExitBtn = Btn("ExitBtn", main.transform);
        UnityAdsExample ads = Obj("Ads").AddComponent<UnityAdsExample>();
        Btn("AdBtn", main.transform).onClick.AddListener(ads.ShowAd);

        Options o = options.AddComponent<Options>();
        o.MainMenuScreen = main;
        o.MusicBtn = Btn("MusicBtn", options.transform);
        o.SoundBtn = Btn("SoundBtn", options.transform);
        o.DoneBtn = Btn("DoneBtn", options.transform);
        o.MusicOn = new Sprite("MusicOn");
        o.MusicOff = new Sprite("MusicOff");
        o.SoundOn = new Sprite("SoundOn");
        o.SoundOff = new Sprite("SoundOff");

        Txt("CreditsText", credits.transform, "Fruit game: design, code and art by its developers");
        Btn("BackBtn", credits.transform).onClick.AddListener(() => MenuManager.SwitchScreens(main));

        LevelSelect levels = select.AddComponent<LevelSelect>();
        levels.MainMenuScreen = main;
        levels.HelperWindow = helpers;
        levels.MainMenuBtn = Btn("MainMenuBtn", select.transform);
        levels.HelperBtn = Btn("HelperBtn", select.transform);
        levels.LevelPrefabButton = Btn("Level", prefabs).gameObject;
        levels.OneStar = new Sprite("OneStar");
        levels.TwoStar = new Sprite("TwoStar");
        levels.ThreeStar = new Sprite("ThreeStar");
        levels.Levels.Add(Obj("LevelGroup1", select.transform));
        levels.LevelGroup2Icon = Img("LevelGroup2Icon", select.transform, "Locked").gameObject;
        levels.LevelGroup2 = Obj("LevelGroup2", select.transform, active: false);
        levels.LevelGroup3Icon = Img("LevelGroup3Icon", select.transform, "Locked").gameObject;
        levels.LevelGroup3 = Obj("LevelGroup3", select.transform, active: false);
        levels.Levels.Add(levels.LevelGroup2);
        levels.Levels.Add(levels.LevelGroup3);
        levels.Loading = Txt("Loading", select.transform, "Loading...").gameObject;
        levels.Loading.SetActive(false);

        HelperWindow window = helpers.AddComponent<HelperWindow>();
        window.BeeText = Txt("BeeText", helpers.transform);
        window.RobotText = Txt("RobotText", helpers.transform);
        window.CoinText = Txt("CoinText", helpers.transform);
        window.BuyBeeBtn = Btn("BuyBeeBtn", helpers.transform);
        window.BuyRobotBtn = Btn("BuyRobotBtn", helpers.transform);
        window.CloseBtn = Btn("CloseBtn", helpers.transform);
    }

    static List<LevelInformation.LevelInfo> LoadLevels()
    {
        JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
        string text = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Levels.json"));
        return JsonSerializer.Deserialize<List<LevelInformation.LevelInfo>>(text, json);
    }

    // Fruit falls from FallTop between LeftCorner and the house; the net's line is LeftCorner's
    // height; helpers walk on the ground line (the negated Cover height), above Bottom.
    static void GameScene()
    {
        Transform ui = Obj("Canvas").transform;
        Transform prefabs = Obj("Prefabs", active: false).transform;
        GameObject manager = Obj("GameManager");
        manager.AddComponent<LevelInformation>().LevelsInfo = LoadLevels();
        LevelStats stats = manager.AddComponent<LevelStats>();
        GameManager game = manager.AddComponent<GameManager>();

        stats.Background = Img("Background", ui);
        stats.BackgroundImages = Sprites("ForestBackground", "FactoryBackground");
        stats.Cover = Img("Cover", ui, null, 0, 3);
        stats.CoverImages = Sprites("ForestCover", "FactoryCover");
        stats.Music = Obj("Music").AddComponent<AudioSource>();
        stats.BackgroundMusic = new List<AudioClip> { new AudioClip("ForestMusic"), new AudioClip("FactoryMusic") };
        stats.ScoreBoard = Img("ScoreBoard", ui, "ScoreBoard");
        stats.ScoredBoardIcons = Sprites("ScoreBoard", "ScoreBoardSpecial");
        GameObject hint = Obj("Hint", ui, active: false);
        stats.HintWindow = Img("HintWindow", hint.transform);
        stats.HintWindows = Sprites("Hint1", "Hint2", "Hint3", "Hint4", "Hint5", "Hint6");
        stats.HintBtn = Btn("HintBtn", hint.transform);
        stats.LeftCorner = Obj("LeftCorner", null, -7, -2).transform;
        stats.FallTop = Obj("FallTop", null, 0, 5.5f).transform;
        stats.SpawnParent = stats.FallTop;
        stats.HelperHouse = Img("HelperHouse", null, null, 6, 2).gameObject;
        stats.HelperHouseImages = Sprites("BeeHouse", "RobotHouse");
        stats.RobotHouseOn = new Sprite("RobotHouseOn");
        stats.RobotSucker = Obj("RobotSucker", null, 6, 3);
        Obj("Ground", null, 0, -3.5f).AddComponent<BoxCollider2D>().size = new Vector2(20, 1);
        game.Bottom = Obj("Bottom", null, 0, -5);

        game.ScoreText = Txt("ScoreText", ui);
        game.DropText = Txt("DropText", ui);
        game.BranchText = Txt("BranchText", ui);
        game.CoinText = Txt("CoinText", ui);
        game.TimerText = Txt("TimerText", ui);
        game.HelperText = Txt("HelperText", ui);
        game.HelperBtn = Btn("HelperBtn", ui);
        game.NetBtn = Btn("NetBtn", ui);
        game.Net = Img("Net", null, "Net", 0, -2).gameObject;
        game.Net.SetActive(false);
        GameObject end = game.EndWindow = Obj("EndWindow", ui, active: false);
        game.EndStars = Img("EndStars", end.transform);
        game.StarImages = Sprites("NoStar", "OneStar", "TwoStar", "ThreeStar");
        game.MenuBtn = Btn("MenuBtn", end.transform);

        Spawn spawn = Obj("Spawn", prefabs).AddComponent<Spawn>();
        stats.Spawn = spawn.gameObject;
        GameObject splash = Obj("SplashEffect", prefabs), pickUp = Obj("PickUpEffect", prefabs);
        GameObject plus1 = Txt("Plus1", prefabs, "+1").gameObject;
        spawn.ForestFruits = new List<GameObject>();
        foreach (string name in new[] { "Apple", "Pear", "Peach", "Plum" })
        {
            Fruit fruit = Obj(name, prefabs).AddComponent<Fruit>();
            fruit.FruitRender = Art(fruit.gameObject);
            fruit.gameObject.AddComponent<CircleCollider2D>();
            fruit.SplashEffect = splash;
            fruit.PickUpEffect = pickUp;
            fruit.Plus1 = plus1;
            spawn.ForestFruits.Add(fruit.gameObject);
        }
        spawn.FactoryFruits = spawn.ForestFruits;
        spawn.Branches = new List<GameObject>();
        foreach (string name in new[] { "ForestBranch", "FactoryBranch" })
        {
            Branch branch = Obj(name, prefabs).AddComponent<Branch>();
            branch.gameObject.tag = "Branch";
            branch.BranchRender = Art(branch.gameObject);
            branch.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 0.5f);
            branch.PickUpEffect = pickUp;
            spawn.Branches.Add(branch.gameObject);
        }

        // Each helper has exactly one child: a second one is the fruit it carries.
        GameObject bee = Obj("Bee", prefabs);
        Helper(bee);
        bee.AddComponent<Helpers>().PickUp = Obj("PickUp", bee.transform, 0, -0.5f).transform;
        GameObject robot = Obj("Robot", prefabs);
        Helper(robot);
        Robot r = robot.AddComponent<Robot>();
        r.PickUp = robot.transform;
        Set(r, "robAnim", robot.AddComponent<Animator>());
        Set(r, "Booster", Obj("Booster", robot.transform, 0, -0.6f, false));
        game.HelperPrefabs = new List<GameObject> { bee, robot };
    }
}
