// The rules that the game rests on, at their edges.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RuleTests : Play
{
    [Fact]
    public void DatabaseCheckWipesASaveWithNoVersion()
    {
        // With no version saved, DatabaseCheck resets everything: coins 7 become 500, Level12 3
        // becomes 0, Level11 opens at 1 and version 1 is written.
        PlayerPrefs.SetInt("Coins", 7);
        PlayerPrefs.SetInt("Level12", 3);
        Database.DatabaseCheck();
        Assert.Equal((500, 0, 1, 1), (Database.GetCoins(), Database.GetLevelData("Level12"), Database.GetLevelData("Level11"), Database.GetVersionNum()));
    }

    [Fact]
    public void SaveLevelDataNeverLowersAndCreditsOnlyTheGain()
    {
        // Stars rise only by the gain: 1 then 3 adds 1 + 2 = 3, a lower 2 changes nothing, and 4
        // adds 1 more.
        Database.SaveLevelData("Level11", 1);
        Database.SaveLevelData("Level11", 3);
        Assert.Equal(3, Database.GetStars());
        Database.SaveLevelData("Level11", 2);
        Assert.Equal((3, 3), (Database.GetLevelData("Level11"), Database.GetStars()));
        Database.SaveLevelData("Level11", 4);
        Assert.Equal((4, 4), (Database.GetLevelData("Level11"), Database.GetStars()));
    }

    static void OpenPicker(int stars)
    {
        Do("wait 3");
        // Stars are set after the splash and before the picker opens and reads them.
        PlayerPrefs.SetInt("Stars", stars);
        Do("click PlayBtn");
    }

    [Fact]
    public void PickerMapsSavedValuesToStarsAndLocks()
    {
        Do("wait 3");
        // Saved values 4, 3 and 2 go to levels 12 to 14 and show three, two and one star; Level11
        // at 1 is open but starless, and Level15 at 0 is locked.
        for (int level = 12; level <= 14; level++) PlayerPrefs.SetInt("Level" + level, 16 - level);
        Do("click PlayBtn");
        Assert.Equal(new[] { "Level", "ThreeStar", "TwoStar", "OneStar" }, new[] { "11", "12", "13", "14" }.Select(Sprite));
        Assert.Equal(new[] { true, true, true, true, false }, new[] { "11", "12", "13", "14", "15" }.Select(n => GameObject.Find(n).GetComponent<Button>().interactable));
    }

    [Theory]
    [InlineData(14, false, false)]
    [InlineData(15, true, false)]
    [InlineData(39, true, false)]
    [InlineData(40, true, true)]
    public void GroupsShowAtFifteenAndFortyStars(int stars, bool two, bool three)
    {
        // Group 2 needs 15 stars and group 3 needs 40; each locked group shows its icon instead.
        OpenPicker(stars);
        Assert.Equal((two, three), (Shown("LevelGroup2"), Shown("LevelGroup3")));
        Assert.Equal((!two, !three), (Shown("LevelGroup2Icon"), Shown("LevelGroup3Icon")));
    }

    [Theory]
    [InlineData(11, "Hint1")]
    [InlineData(21, "Hint2")]
    [InlineData(31, "Hint3")]
    [InlineData(32, null)]
    public void LevelStatsPlaysTheSelectedLevelWithHintsOnTheFirstOfAGroup(int level, string hint)
    {
        // The level is saved and the scene loaded directly; only the first level of a group shows
        // a hint, and fruit start at once when there is none.
        Database.SaveLevelSelect(level);
        SceneManager.LoadScene(2);
        Do("wait 2");
        Assert.Equal(level, LevelStats.Current.LvlNum);
        Assert.Equal(hint != null, Shown("Hint"));
        if (hint != null) Assert.Equal(hint, Sprite("HintWindow"));
        Assert.Equal(hint == null, Object.FindObjectsOfType<Fruit>().Length > 0);
        Assert.Equal(level > 30, Shown("RobotSucker"));
    }

    [Theory]
    [InlineData(3, 0, "NoStar")]
    [InlineData(4, 2, "OneStar")]
    [InlineData(7, 3, "TwoStar")]
    [InlineData(9, 4, "ThreeStar")]
    public void LevelEndRatesTheGatheredCountAgainstTheGoals(int taps, int saved, string shown)
    {
        // The taps bracket the goals: 3 earn nothing, 4 one star, 7 two and 9 three; Level11 keeps
        // 1 when nothing is earned, and Level12 opens only with a star.
        GatherApples(taps);
        Assert.Equal(shown, Sprite("EndStars"));
        Assert.Equal(System.Math.Max(saved, 1), Database.GetLevelData("Level11"));
        Assert.Equal(saved > 0 ? 1 : 0, Database.GetLevelData("Level12"));
    }
}
