using UnityEngine;

// A money or cash pack in the shop's bank grid.
public class ShopBankItemCell : MonoBehaviour
{
	public WeaponConfiguration.Payment payment;
	public ShopManagerLogic shopManagerLogic;
	public UILabel nameLabel;
	public UILabel priceLabel;

	public void updateData()
	{
		nameLabel.text = payment.name;
		priceLabel.text = payment.price;
	}

	void OnBuy()
	{
		shopManagerLogic.OnBuyBank(payment);
	}
}
