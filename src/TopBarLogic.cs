using UnityEngine;

// The bar above the equip and shop screens: the player's money, and a loading overlay.
public class TopBarLogic : MonoBehaviour
{
    public UILabel moneyLabel;
    public UILabel cashLabel;
    public GameObject loading;

    void Start()
    {
        updateUserInfo();
    }

    public void updateUserInfo()
    {
        var player = GameSetting.GetInstance().playerConfiguration;
        moneyLabel.text = player.money.ToString();
        cashLabel.text = player.cash.ToString();
    }

    public void showLoading()
    {
        loading.SetActive(true);
    }
}
