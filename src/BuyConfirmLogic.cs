/*
 * A confirmation box for one weapon. setWeaponInfo must be called first to fill the icon and
 * price. OK tries the purchase through GameSetting, then either refreshes the equip table or
 * reports the shortfall; both buttons destroy the box.
 */
using UnityEngine;

// Asks before buying a weapon on the equip screen.
public class BuyConfirmLogic : MonoBehaviour
{
    public EquipManagerLogic equipManagerLogic;
    public UISprite icon;
    public UILabel priceLabel;

    private UserWeapon weapon;

    public void setWeaponInfo(UserWeapon w)
    {
        weapon = w;
        icon.spriteName = w.name;
        priceLabel.text = w.price.ToString();
    }

    void OnOK()
    {
        var r = GameSetting.GetInstance().buyWeapon(weapon);
        if (r == null)
        {
            equipManagerLogic.UpdateDataInTable();
        }
        else
        {
            equipManagerLogic.ShowLuckOfMoney(r);
        }
        Destroy(gameObject);
    }

    void OnCancel()
    {
        Destroy(gameObject);
    }
}
