/*
 * A confirmation box for one shop item. OK asks GameSetting to buy the item, then tells
 * updateGameObject to refresh its table when the result is null or to show the shortfall
 * otherwise. Either button destroys the box.
 */
using UnityEngine;

// Asks before buying one more of an item or grenade.
public class ShopItemBuyConfirm : MonoBehaviour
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
        var r = GameSetting.GetInstance().buyItem(item);
        if (r == null)
        {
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
