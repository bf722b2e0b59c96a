/*
 * Shows one shop item with its icon, name and price. Once the player's count for its id is above
 * zero, an owned mark replaces the buy button. Pressing buy passes the item to ShopManagerLogic.
 */
using UnityEngine;

// Armour, a glove or a golden item in the shop grid.
public class ShopCharacterCell : MonoBehaviour
{
	public WeaponConfiguration.ShopItem item;
	public ShopManagerLogic shopManagerLogic;
	public UISprite icon;
	public UILabel nameLabel;
	public UILabel priceLabel;
	public GameObject buyButton;
	public GameObject ownedMark;

	public void updateData()
	{
		bool owned = GameSetting.GetInstance().getPackItemNum(item.id) > 0;
		icon.spriteName = item.atlasName;
		nameLabel.text = item.name;
		priceLabel.text = item.price.ToString();
		buyButton.SetActive(!owned);
		ownedMark.SetActive(owned);
	}

	void OnBuy()
	{
		shopManagerLogic.OnBuyCharacter(item);
	}
}
