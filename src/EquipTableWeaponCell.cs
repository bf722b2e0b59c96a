/*
 * One weapon row of the equip table. updateData shows equip or buy from the weapon's owned flag.
 * It marks the row when the weapon is GameSetting's main or second weapon, compared by reference.
 * Buying goes through the manager's confirmation box.
 */
using UnityEngine;

// A weapon in the equip table: equip when owned, buy when not, compare.
public class EquipTableWeaponCell : MonoBehaviour
{
    public EquipManagerLogic manager;
    public UserWeapon weapon;

    public UISprite icon;
    public UILabel priceLabel;
    public GameObject equipButton;
    public GameObject buyButton;
    public GameObject equippedMark;

    public void updateData()
    {
        icon.spriteName = weapon.name;
        priceLabel.text = weapon.price.ToString();
        equipButton.SetActive(weapon.owned);
        buyButton.SetActive(!weapon.owned);
        equippedMark.SetActive(weapon == GameSetting.GetInstance().mainWeapon || weapon == GameSetting.GetInstance().secondWeapon);
    }

    void OnEquip()
    {
        manager.OnEquipWeapon(weapon);
    }

    void OnBuy()
    {
        manager.showBuyConfirm(weapon);
    }

    void OnCompare()
    {
        manager.ShowCompare(weapon);
    }
}
