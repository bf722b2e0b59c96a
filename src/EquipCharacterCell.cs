/*
 * One row of the equip table for armour, gloves and golden items. updateData treats a pack count
 * above zero as owned and shows buy or equip from that. It also marks the row when the matching
 * character slot holds this item's id. The buy and equip handlers pass the item to the manager.
 */
using UnityEngine;

// Armour, a glove or a golden item in the equip table: buy it, or equip it once owned.
public class EquipCharacterCell : MonoBehaviour
{
    public WeaponConfiguration.ShopItem characterItem;
    public EquipManagerLogic manager;

    public UISprite icon;
    public UILabel nameLabel;
    public UILabel priceLabel;
    public GameObject buyButton;
    public GameObject equipButton;
    public GameObject equippedMark;

    public void updateData()
    {
        var owned = GameSetting.GetInstance().getPackItemNum(characterItem.id) > 0;
        icon.spriteName = characterItem.atlasName;
        nameLabel.text = characterItem.name;
        priceLabel.text = characterItem.price.ToString();
        buyButton.SetActive(!owned);
        equipButton.SetActive(owned);
        equippedMark.SetActive(GameSetting.GetInstance().characterSlot(characterItem).itemId == characterItem.id);
    }

    void OnBuy()
    {
        manager.OnBuyCharacter(characterItem);
    }

    void OnEquip()
    {
        manager.OnEquipCharacter(characterItem);
    }
}
