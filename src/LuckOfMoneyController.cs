using UnityEngine;

// Tells the player which money is short; OK goes to the bank for it.
public class LuckOfMoneyController : MonoBehaviour
{
    public GameObject pushNotificationObject;
    public Resource resource;
    public UILabel label;

    public void updateData()
    {
        label.text = "Not enough " + (resource.isCash ? "cash" : "gold") + ": " + resource.amount + " more needed";
    }

    void OnOK()
    {
        pushNotificationObject.SendMessage(resource.isCash ? "OnPushToBankLuckOfMoneyCash" : "OnPushToBankLuckOfMoney");
        Destroy(gameObject);
    }

    void OnCancel()
    {
        Destroy(gameObject);
    }
}
