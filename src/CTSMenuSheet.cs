using UnityEngine;

// A sheet of the main menu with the game data, the player, the server client and the funds line.
public class CTSMenuSheet : MenuSheet
{
	public UILabel FundsLabel;

	protected GameData _data;
	protected LocalPlayer _local;
	protected APIManager _api;
	protected MenuManager _manager;

	protected void Awake()
	{
		_data= GameData.Instance();
		_local= LocalPlayer.Instance();
		_api= APIManager.Instance;
		_manager= NGUITools.FindInParents<MenuManager>(gameObject);
	}

	public void UpdateFunds()
	{
		if (FundsLabel != null) FundsLabel.text= "$" + _local.Funds;
	}
}
