/*
 * Confirm box for a bank pack: updateData shows its name and price, and OK hands the pack's sku to
 * Billing.Pay.
 */
using UnityEngine;

// Asks before paying real money for a bank pack, through billing.
public class ShopBankBuyConfirm : MonoBehaviour
{
	public WeaponConfiguration.Payment payment;
	public GameObject updateGameObject;
	public UILabel label;

	public void updateData()
	{
		label.text = payment.name + " for " + payment.price;
	}

	void OnOK()
	{
		updateGameObject.GetComponent<ShopManagerLogic>().curPayment = payment;
		// On false the box stays open with a failure text, and curPayment has already been set.
		if (Billing.Pay(payment.sku, updateGameObject))
		{
			Destroy(gameObject);
		}
		else
		{
			label.text = "The payment was not made.";
		}
	}

	void OnCancel()
	{
		Destroy(gameObject);
	}
}
