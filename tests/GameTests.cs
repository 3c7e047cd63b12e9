// One test a feature of the game, played through the example's scenes.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
    [Fact]
    public void SplashLoadsTheMenuAfterThreeSeconds()
    {
        Do("wait 2.9");
        Assert.True(Shown("Splash"));
        Do("wait 0.1");
        Assert.False(Shown("Splash"));
        Assert.True(Shown("PlayBtn"));
    }

    [Fact]
    public void MenuButtonsOpenTheirScreensAndExitQuits()
    {
        Do("wait 3", "click PlayBtn");
        Assert.True(Shown("LevelSelectScreen"));
        Assert.False(Shown("MainMenuScreen"));
        Do("click MainMenuBtn", "click OptionsBtn");
        Assert.True(Shown("OptionsScreen"));
        Do("click DoneBtn", "click CreditBtn");
        Assert.True(Shown("CreditsScreen"));
        Do("click BackBtn", "click HelperBtn");
        Assert.True(Shown("HelperWindow"));
        Do("click CloseBtn", "click ExitBtn");
        Assert.False(Program.Running);
    }

    [Fact]
    public void FirstStartSetsUpTheSaveAndLaterStartsKeepIt()
    {
        // The first start writes 500 coins, five of each helper, Level11 at 1 and both sounds on;
        // SaveCoins adds to the total, and a second Boot in this folder keeps the save, so 500 −
        // 200 = 300.
        Do("wait 3");
        Assert.Equal(500, Database.GetCoins());
        Assert.Equal(5, Database.GetHelperNumber(0));
        Assert.Equal(5, Database.GetHelperNumber(1));
        Assert.Equal(1, Database.GetLevelData("Level11"));
        Assert.Equal(new[] { true, true }, Database.GetMuteOptions());
        Database.SaveCoins(-200);
        Program.Boot();
        Do("wait 3");
        Assert.Equal(300, Database.GetCoins());
    }

    [Fact]
    public void OptionsToggleAndDoneSavesAndSetsTheMixer()
    {
        // The toggle's sprite is checked before Done, and the save and mixer after it, where the
        // muted music reads -80 and the sound 0.
        Do("wait 3", "click OptionsBtn", "click MusicBtn");
        Assert.Equal("MusicOff", Sprite("MusicBtn"));
        Assert.Equal("SoundOn", Sprite("SoundBtn"));
        Do("click DoneBtn");
        Assert.True(Shown("MainMenuScreen"));
        Assert.Equal(new[] { false, true }, Database.GetMuteOptions());
        MenuManager.MasterSound.GetFloat("MusicVolume", out float music);
        MenuManager.MasterSound.GetFloat("SfxVolume", out float sfx);
        Assert.Equal((-80f, 0f), (music, sfx));
    }

    [Fact]
    public void LevelPickerLocksLevelsAndShowsStars()
    {
        Do("wait 3", "click PlayBtn");
        Transform group = GameObject.Find("LevelGroup1").transform;
        Assert.Equal(new[] { "11", "12", "13", "14", "15" }, Enumerable.Range(0, group.childCount).Select(i => group.GetChild(i).gameObject.name));
        // On a fresh save only Level11 is open, so clicking 13 leaves the picker up, and with no
        // stars group 2 stays hidden.
        Do("click 13");
        Assert.True(Shown("LevelSelectScreen"));
        Assert.False(Shown("LevelGroup2"));
        Do("click HelperBtn");
        Assert.True(Shown("HelperWindow"));
        Do("click MainMenuBtn");
        Assert.True(Shown("MainMenuScreen"));
    }

    [Fact]
    public void HelperWindowBuysForAHundredCoinsAndRefusesBelow()
    {
        Do("wait 3");
        PlayerPrefs.SetInt("Coins", 100);
        Do("click HelperBtn");
        Assert.Equal(("5", "5", "100"), (Text("BeeText"), Text("RobotText"), Text("CoinText")));
        // A bee takes the whole 100 (5 to 6, 100 to 0), so the robot then finds 0 coins and its
        // count stays 5 on screen and in the save.
        Do("click BuyBeeBtn");
        Assert.Equal(("6", "0"), (Text("BeeText"), Text("CoinText")));
        Do("click BuyRobotBtn");
        Assert.Equal(("5", "0"), (Text("RobotText"), Text("CoinText")));
        Assert.Equal(5, Database.GetHelperNumber(1));
    }

    [Fact]
    public void PlayingALevelLoadsItsSettingsAndHoldsForTheHint()
    {
        // Level 11 opens with its hint, which holds the fruit back: three seconds pass and no
        // apple appears until HintBtn is clicked.
        Do("wait 3", "click PlayBtn", "click 11", "wait 3");
        Assert.Equal(11, LevelStats.Current.LvlNum);
        Assert.Equal("ForestBackground", Sprite("Background"));
        Assert.Equal("ForestMusic", GameObject.Find("Music").GetComponent<AudioSource>().clip.name);
        Assert.Equal("Hint1", Sprite("HintWindow"));
        Assert.False(Shown("Apple(Clone)"));
        Do("click HintBtn", "wait 1.6");
        Fruit apple = GameObject.Find("Apple(Clone)").GetComponent<Fruit>();
        Assert.Equal((FruitType.Apple, 0.2f, -2f), (apple.TypeOfFruit, apple.Speed, apple.Fall));
        Do("wait 1.5");
        Assert.Equal(2, Object.FindObjectsOfType<Fruit>().Length);
    }

    [Fact]
    public void TappingGathersFruitAndFruitBelowBottomIsDropped()
    {
        StartLevel(11);
        // After 1.1 seconds the first apple is there to tap; in the next five seconds the
        // following apple falls untouched and counts as one drop.
        Do("wait 1.1", "tap Apple");
        Assert.Equal(("1", "0"), (Text("ScoreText"), Text("DropText")));
        Do("wait 5");
        Assert.Equal(("1", "1"), (Text("ScoreText"), Text("DropText")));
    }

    [Fact]
    public void HelpersCarryFruitHomeWhileAnyAreLeft()
    {
        StartLevel(34);
        Assert.True(Shown("RobotSucker"));
        PlayerPrefs.SetInt("RobotHelpers", 1);
        // With one robot in the save, the first click uses it up and the second finds none, so
        // only one Robot exists.
        Do("click HelperBtn", "click HelperBtn");
        Transform robot = Assert.Single(Object.FindObjectsOfType<Robot>()).transform;
        Assert.Equal(("0", 0), (Text("HelperText"), Database.GetHelperNumber(1)));
        // The first fruit it carries is let go at the house.
        while (robot.childCount < 2) Do("wait 0.02");
        while (robot.childCount > 1) Do("wait 0.02");
        // A second child means a fruit is carried and a return to one means it was let go, so the
        // robot stands at the house, within 0.1.
        Assert.Equal(LevelStats.Instance.HelperHouse.transform.position.x, robot.position.x, 0.1f);
        Do("wait 20");
        Assert.NotEqual("0", Text("ScoreText"));
        // After 20 more seconds every fruit of the level has been either scored or dropped, the
        // two adding to 20.
        Assert.Equal(20, int.Parse(Text("ScoreText")) + int.Parse(Text("DropText")));
    }

    [Fact]
    public void TheNetGathersFruitBelowItsLineWhileItIsOn()
    {
        StartLevel(24);
        // The net starts off; while it is on, drops stay at 0 over six seconds, and a second click
        // turns it off so fruit are dropped again.
        Assert.False(GameManager.Instance.NetInUse);
        Do("click NetBtn");
        Assert.True(Shown("Net"));
        Do("wait 6");
        Assert.Equal("0", Text("DropText"));
        Assert.NotEqual("0", Text("ScoreText"));
        Do("click NetBtn", "wait 6");
        Assert.NotEqual("0", Text("DropText"));
    }

    [Fact]
    public void TimedLevelsCountDownThenStopAndClearTheFruit()
    {
        StartLevel(22);
        // The level counts down from 30: ten seconds leave 20, and 20.1 more pass zero.
        Do("wait 10");
        Assert.Equal("20", Text("TimerText"));
        Do("wait 20.1");
        Assert.True(GameManager.Instance.TimeUP);
        Assert.True(Shown("EndWindow"));
        // A second after time is up, no fruit still has an enabled collider, so none can be
        // tapped.
        Do("wait 1");
        Assert.DoesNotContain(Object.FindObjectsOfType<Collider2D>(), c => c.enabled && c.GetComponent<Fruit>());
    }

    [Fact]
    public void BranchesFallAndAreGatheredByTapping()
    {
        StartLevel(23);
        // Level 23 drops a branch within four seconds; the tapped one stays counted after the
        // level ends, and the rest are gone.
        Do("wait 4");
        GameObject branch = GameObject.Find("ForestBranch(Clone)");
        Assert.Equal("Branch", branch.tag);
        Do("tap ForestBranch");
        Assert.Equal("1", Text("BranchText"));
        Do("wait 30");
        Assert.True(Shown("EndWindow"));
        Assert.Empty(Object.FindObjectsOfType<Branch>());
        Assert.Equal("1", Text("BranchText"));
    }

    [Fact]
    public void EndingALevelSavesStarsUnlocksAndReturnsToThePicker()
    {
        // With all ten apples tapped, Level11 saves 4 (three stars), Level12 opens at 1, and the
        // total is the 40 set by StartLevel plus 4, so 44.
        GatherApples(10);
        Assert.Equal("ThreeStar", Sprite("EndStars"));
        Assert.Equal((4, 1, 44), (Database.GetLevelData("Level11"), Database.GetLevelData("Level12"), Database.GetStars()));
        Do("click MenuBtn");
        Assert.True(Shown("LevelSelectScreen"));
        Assert.Equal("ThreeStar", Sprite("11"));
        Assert.True(GameObject.Find("12").GetComponent<Button>().interactable);
    }

    [Fact]
    public void RewardedAdIsShownAndItsResultLogged()
    {
        // Debug.Log writes to Console, so swapping Console.Out captures the ad script's message.
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        Do("wait 3", "click AdBtn", "wait 2");
        Assert.Contains("The ad was successfully shown.", log.ToString());
    }

    [Fact]
    public void SpriteFitScreenStretchesTheSplashToTheView()
    {
        // The expected scale is the camera view, 10 units high (twice orthographic size 5) and 10
        // × 1920 / 1080 ≈ 17.78 wide, divided by 4 and by 3: about 4.44 and 3.33.
        Do("wait 0.1");
        Vector3 scale = GameObject.Find("Background").transform.localScale;
        Assert.Equal(10f / 1080 * 1920 / 4, scale.x, 3);
        Assert.Equal(10f / 3, scale.y, 3);
    }

    [Fact]
    public void InspectorSampleAppendsADefaultEntry()
    {
        ExampleClass sample = new GameObject("Sample").AddComponent<ExampleClass>();
        // AddNew appends one entry with default values: zero numbers and an empty, not null,
        // array.
        sample.AddNew();
        ExampleClass.MyClass entry = Assert.Single(sample.MyList);
        Assert.Equal((0, 0f, 0), (entry.AnInt, entry.AnFloat, entry.AnIntArray.Length));
    }
}
