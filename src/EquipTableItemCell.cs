using System;
using UnityEngine;

// An item or grenade in the equip table: shows the owned count; equip hands it to equipAction, buy to the manager.
public class EquipTableItemCell : MonoBehaviour
{
    public EquipManagerLogic manager;
    public WeaponConfiguration.ShopItem item;
    public Action<WeaponConfiguration.ShopItem> equipAction;

    public UISprite icon;
    public UILabel nameLabel;
    public UILabel priceLabel;
    public UILabel numLabel;
    public GameObject equipButton;

    public void updateData()
    {
        var num = GameSetting.GetInstance().getPackItemNum(item.id);
        icon.spriteName = item.atlasName;
        nameLabel.text = item.name;
        priceLabel.text = item.price.ToString();
        numLabel.text = num.ToString();
        equipButton.SetActive(num > 0);
    }

    void OnEquip()
    {
        equipAction(item);
    }

    void OnBuy()
    {
        manager.OnBuyItems(item);
    }
}
