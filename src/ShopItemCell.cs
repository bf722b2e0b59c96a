using UnityEngine;

// An item or grenade in the shop grid, with the count the player owns.
public class ShopItemCell : MonoBehaviour
{
	public WeaponConfiguration.ShopItem item;
	public ShopManagerLogic shopManagerLogic;
	public UISprite icon;
	public UILabel nameLabel;
	public UILabel priceLabel;
	public UILabel numLabel;

	public void updateData()
	{
		icon.spriteName = item.atlasName;
		nameLabel.text = item.name;
		priceLabel.text = item.price.ToString();
		numLabel.text = GameSetting.GetInstance().getPackItemNum(item.id).ToString();
	}

	void OnBuy()
	{
		shopManagerLogic.OnBuyItems(item);
	}
}
