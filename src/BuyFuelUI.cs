using UnityEngine;

// The buy-fuel box: the tank, the fuel in it, the price of a litre and the fuel an ad gives.
public class BuyFuelUI : MonoBehaviour
{
	public UILabel FuelInfo;
	public UILabel PriceInfo;
	public UILabel AdInfo;

	private float _tank;
	private float _fuel;
	private float _price;

	public void Show(float tank, float fuel, float price, int adValue, bool showAd)
	{
		_tank= tank;
		_fuel= fuel;
		_price= price;
		FuelInfo.text= Mathf.RoundToInt(fuel) + " / " + Mathf.RoundToInt(tank);
		PriceInfo.text= "$" + price.ToString("0.00") + " / l";
		AdInfo.text= "+" + adValue + " l for an ad";
		AdInfo.gameObject.SetActive(showAd);
		gameObject.SetActive(true);
	}

	void OnOk()
	{
		gameObject.SetActive(false);
		WelcomeSheet.Instance.OnBuyFuelCallback(_tank, _fuel, _price);
	}

	void OnCancel()
	{
		gameObject.SetActive(false);
	}
}
