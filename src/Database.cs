/*
 * Stores player progress in PlayerPrefs: coins, stars, per-level star values, mute options, the
 * selected level and bee and robot helper counts. Coin and star totals are changed by reading the
 * stored total and writing it back with the change added. DatabaseCheck is the setup step: it
 * makes sure Level11 is unlocked and, for a save with no version, wipes all keys and seeds
 * defaults.
 */
using UnityEngine;

public static class Database
{
    public static bool LoadLevel = false;

    static int versionNum = 1;

    public static void SaveCoins(int coinVal)
    {

        // Adds to the stored total rather than replacing it; a negative value spends coins, as
        // BuyHelper does with -100.
        coinVal += GetCoins();
        PlayerPrefs.SetInt("Coins", coinVal);
    }

    public static int GetCoins()
    {
        return PlayerPrefs.GetInt("Coins");
    }

    public static void SaveMuteOptions(bool music, bool sound)
    {
        PlayerPrefs.SetInt("Music", System.Convert.ToInt32(music));
        PlayerPrefs.SetInt("Sound", System.Convert.ToInt32(sound));
    }

    public static bool[] GetMuteOptions()
    {
        bool[] val = new bool[2];
        // Keys that were never written read as 0, so both options then come back false.
        val[0] = System.Convert.ToBoolean(PlayerPrefs.GetInt("Music"));
        val[1] = System.Convert.ToBoolean(PlayerPrefs.GetInt("Sound"));

        return val;
    }

    //sets star amout for each level if new star is greater
    public static void SaveLevelData(string starKey, int starVal)
    {
        int values = PlayerPrefs.GetInt(starKey);

        if (values < starVal)
        {
            if (starVal != 0)
            {
                // Adds the gain to the star total. The expression equals starVal - values, so a
                // level stored at 1 and now scored 3 adds 2 stars, and a level never stored that
                // is unlocked at 1 adds 1.
                SaveStars(starVal - 1 - (values - 1));
            }
                PlayerPrefs.SetInt(starKey, starVal);
        }
    }

    public static int GetLevelData(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public static void SaveStars(int stars)
    {
        int grabStars = GetStars();

        PlayerPrefs.SetInt("Stars", stars + grabStars);
    }

    public static int GetStars()
    {
        return PlayerPrefs.GetInt("Stars");
    }

    public static void SaveLevelSelect(int num)
    {
        PlayerPrefs.SetInt("LevelSelect", num);
    }

    public static int GetLevelSelect()
    {
        return PlayerPrefs.GetInt("LevelSelect");
    }

    //0 - bee 1 - robot
    public static void SaveHelperNumber(int helper, int val)
    {
        // Any helper value other than 0 selects the robot count.
        if (helper == 0)
        {
            PlayerPrefs.SetInt("BeeHelpers", val);
        }
        else
        {
            PlayerPrefs.SetInt("RobotHelpers", val);
        }
    }

    public static int GetHelperNumber(int helper)
    {
        if (helper == 0)
        {
            return PlayerPrefs.GetInt("BeeHelpers");
        }
        else
        {
            return PlayerPrefs.GetInt("RobotHelpers");
        }
    }

    public static int GetVersionNum() { return PlayerPrefs.GetInt("VersionNum", 0); }

    public static void SaveVersionNum(int newVerison) { PlayerPrefs.SetInt("VersionNum", newVerison); }

    public static void DatabaseCheck()
    {
        if(GetLevelData("Level11") == 0)
        {
            SaveLevelData("Level11", 1);
        }

        int curVersion = GetVersionNum();
        if(curVersion != versionNum)
        {
            // Version 0 means no version was ever saved. That branch clears every key, gives 5 of
            // each helper, 500 coins and both sounds on, and steps curVersion to 1 to match
            // versionNum.
            switch(curVersion)
            {
                case 0:
                    PlayerPrefs.DeleteAll();
                    SaveHelperNumber(0, 5);
                    SaveHelperNumber(1, 5);
                    SaveLevelData("Level11", 1);//for default unlocked levels
                    SaveCoins(500);
                    curVersion +=1;
                    SaveMuteOptions(true, true);
                    break;
                case 1:
                    break;
                default:
                    break;
            }
            
            SaveVersionNum(curVersion);
        }
    }

    public static bool BuyHelper(int helper, int currentAmount)
    {
        int coins = GetCoins();
        // Needs 100 coins; with fewer, nothing is saved and false is returned. The new count is
        // built from the caller's currentAmount, not from the stored value.
        if(coins < 100)
        {
            return false;
        }
        else
        {
            SaveCoins(-100);
            SaveHelperNumber(helper, currentAmount + 1);
            return true;
        }
    }
}
