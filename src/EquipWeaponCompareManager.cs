/*
 * A compare popup. Set leftWeapon and rightWeapon, then call UpdateData to fill icons and prices.
 * With no left weapon it shows the "empty" sprite and a blank price, and closing destroys the
 * popup.
 */
using UnityEngine;

// Shows the equipped weapon (left, may be none) beside another one (right).
public class EquipWeaponCompareManager : MonoBehaviour
{
    public UserWeapon leftWeapon;
    public UserWeapon rightWeapon;
    public UISprite leftIcon;
    public UISprite rightIcon;
    public UILabel leftPriceLabel;
    public UILabel rightPriceLabel;

    public void UpdateData()
    {
        leftIcon.spriteName = leftWeapon != null ? leftWeapon.name : "empty";
        leftPriceLabel.text = leftWeapon != null ? leftWeapon.price.ToString() : "";
        rightIcon.spriteName = rightWeapon.name;
        rightPriceLabel.text = rightWeapon.price.ToString();
    }

    void OnClose()
    {
        Destroy(gameObject);
    }
}
