/*
 * Confirm box for unlocking a slot at price: OK calls GameSetting.unlockSlot, which returns null
 * on success or the Resource that is short, and the box closes either way.
 */
using UnityEngine;

// Asks before paying cash to unlock an item slot or the second weapon slot (index -1).
public class UnlockItemConfirm : MonoBehaviour
{
    public EquipSlot slot;
    public int index;
    public GameObject updateObject;
    public int price = 5;
    public UILabel priceLabel;

    public void updateData()
    {
        priceLabel.text = price.ToString();
    }

    void OnOK()
    {
        var r = GameSetting.GetInstance().unlockSlot(slot, price);
        // On success the slot at index and the table are refreshed on updateObject; a shortfall
        // goes to ShowLuckOfMoney instead.
        if (r == null)
        {
            updateObject.SendMessage("updateUnlockItemSlotForce", index);
            updateObject.SendMessage("UpdateDataInTable");
        }
        else
        {
            updateObject.SendMessage("ShowLuckOfMoney", r);
        }
        Destroy(gameObject);
    }

    void OnCancel()
    {
        Destroy(gameObject);
    }
}
