using UnityEngine;

// Asks before buying armour, a glove or a golden item; a bought one goes into its slot if that is empty.
public class ShopCharacterBuyConfirm : MonoBehaviour
{
    public WeaponConfiguration.ShopItem item;
    public GameObject updateGameObject;
    public UISprite icon;
    public UILabel nameLabel;
    public UILabel priceLabel;

    public void updateData()
    {
        icon.spriteName = item.atlasName;
        nameLabel.text = item.name;
        priceLabel.text = item.price.ToString();
    }

    void OnOK()
    {
        var r = GameSetting.GetInstance().buyCharacter(item);
        if (r == null)
        {
            updateGameObject.SendMessage("tryEquipAutomatic", item);
            updateGameObject.SendMessage("UpdateDataInTable");
        }
        else
        {
            updateGameObject.SendMessage("ShowLuckOfMoney", r);
        }
        Destroy(gameObject);
    }

    void OnCancel()
    {
        Destroy(gameObject);
    }
}
