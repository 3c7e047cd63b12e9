using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The helper window that MainMenu and LevelSelect open: shows the bee and robot counts and the
/// coins, and buys one helper of either kind through Database.BuyHelper.
/// </summary>
public class HelperWindow : MonoBehaviour
{
    public Text BeeText;
    public Text RobotText;
    public Text CoinText;
    public Button BuyBeeBtn;
    public Button BuyRobotBtn;
    public Button CloseBtn;

    void OnEnable()
    {
        ShowHelpers();
        BuyBeeBtn.onClick.AddListener(() => Buy(0));
        BuyRobotBtn.onClick.AddListener(() => Buy(1));
        CloseBtn.onClick.AddListener(Close);
    }

    void OnDisable()
    {
        BuyBeeBtn.onClick.RemoveAllListeners();
        BuyRobotBtn.onClick.RemoveAllListeners();
        CloseBtn.onClick.RemoveAllListeners();
    }

    //0 - bee 1 - robot
    void Buy(int helper)
    {
        Database.BuyHelper(helper, Database.GetHelperNumber(helper));
        ShowHelpers();
    }

    void ShowHelpers()
    {
        BeeText.text = Database.GetHelperNumber(0).ToString();
        RobotText.text = Database.GetHelperNumber(1).ToString();
        CoinText.text = Database.GetCoins().ToString();
    }

    void Close()
    {
        gameObject.SetActive(false);
    }
}
