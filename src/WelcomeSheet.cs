/*
 * Runs the welcome menu screen: it connects the active profile to the game server, shows fuel and
 * funds for the current vehicle, and lets the player browse, buy, sell and refuel vehicles before
 * starting a run. On fade-in it either registers the profile through /save/ or calls /introduce/.
 * The save callback always ends by calling Introduce, whose reply overwrites funds, jobs, prices,
 * owned items, owned vehicles and purchases in _local, and may then request /getsave/. The left
 * and right buttons step an index over vehicle slots, spawn that vehicle in the garage and refresh
 * the buy/sell panel. Fuel and vehicle changes edit _data and _local directly, and each path
 * persists them with _local.Save(_data).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class WelcomeSheet : CTSMenuSheet
{
	public UILabel FuelLevel;
	public UIButton FuelBtn;
	public MenuSheet ProfileSheet;
	public CameraPathAnimator ProfileAnim;
	public CameraPathBezierAnimator ProfileAnim_;
	public MenuSheet OptionsSheet;
	public CameraPathAnimator OptionsAnim;
	public CameraPathBezierAnimator OptionsAnim_;
	public MenuSheet ShopSheet;
	public CameraPathAnimator ShopAnim;
	public CameraPathBezierAnimator ShopAnim_;
	public GarageSheet Garage;
	public CameraPathAnimator GarageAnim;
	public CameraPathBezierAnimator GarageAnim_;
	public SelectSaveSheet SelectSave;
	public MenuSheet Loadlevel;
	public ExitGameSheet ExitGame;
	public AudioClip StartEngine;
	public BuyFuelUI BuyFuel;
	public MessageUI Message;
	public RateUI Rate;
	public ControlsSheet Controls;
	
	/// <summary>
	/// Set to true as soon as any /introduce/ reply arrives, whether it succeeded or failed.
	/// </summary>
	private bool _introDone = false;
	
	public VehiclesSheet Vehicle;
 
 	/// <summary>
 	/// Vehicle slot shown by the left/right buttons, kept within 0..7 and written to PlayerPrefs
 	/// under "CarIndex".
 	/// </summary>
 	public int index= 0;
	public UILabel ItemPrice;
	public UIButton BuySellBtn;
	public Color DefaultColor;

	public GameObject BtStart;
	public GameObject Locked;

	/// <summary>
	/// Vehicle last reached with BtLeft or BtRight; OnBuySellButton acts on this one, not on
	/// _local.VehicleID.
	/// </summary>
	VehicleProperties _current;
	
	/// <summary>
	/// Assigned in Awake, so it stays null until this sheet has woken.
	/// </summary>
	private static WelcomeSheet _instance= null;
	public static WelcomeSheet Instance
	{
		get { return _instance; }
	}

	private VehicleInputManager _vim= null;

	// Hide Start Button until car gets spawned
	void Awake ()
	{
		base.Awake ();
		BtStart.SetActive(false);
		// The start button stays hidden until UpdateBuySellInfo finds an owned vehicle.
		_instance= this;
	}
	/// <summary>
	/// This field is static, so once OnFadeInCompleted clears it, it stays false for the rest of
	/// the session even if the sheet is created again.
	/// </summary>
	public static bool gbFirstTime=true;

	
	public override void ActivateSheet()
	{
		// Funds are refreshed before the base activation, and the fuel and buy/sell displays after
		// it, both for the vehicle stored in _local.VehicleID.
		UpdateFunds();
		base.ActivateSheet();

		UpdateFuelUI(_data.GetVehicle(_local.VehicleID));
		UpdateBuySellInfo(_data.GetVehicle(_local.VehicleID));
	}
	
	/// <summary>
	/// Asks the server for its copy of the save game. The reply is handled by GetSaveCallback.
	/// </summary>
	private void CheckServerSaveGame()
	{
		Dictionary<string, object> call= new Dictionary<string, object>();
		call.Add("id", _local.ActiveProfile.ID);
		call.Add("device", string.Empty);
		call.Add("savekey", _local.ActiveProfile.SaveKey);
		
		_api.SendRequest("/getsave/", call, GetSaveCallback, null);
	}
	private void DoBuyFuel(bool funds, int amount, int fuelprice)
	{
		OnBuyFuelComplete(amount, fuelprice);
	}
	
	/// <summary>
	/// The returned save key is stored even when no save is loaded. A save is applied only when the
	/// "save" entry is a non-empty string, and the garage vehicle is respawned only if loading
	/// succeeds.
	/// </summary>
	private void GetSaveCallback(APIResponse r)
	{
		if (r.IsResponseSuccess())
		{
			_local.ActiveProfile.SaveKey= SSTools.GetDictString("savekey", r.Dict);
			
			int flags= SSTools.GetDictInt("flags", r.Dict);
			
			// Should we load the save
			if (r.Dict.Contains("save") && !string.IsNullOrEmpty(r.Dict["save"] as string))
			{
				if (_local.LoadServerSave(r.Dict, _data, _api.Offset))
				{
					_local.Save(_data);
					
					_manager.Notification.Add("Server save game loaded!", false);
					
					Garage.SpawnVehicle(_local.VehicleID);
				}
				else
				{
					_manager.Notification.Add("Unable to load server save game!", false);
				}
			}
		}
		else if (r.Error == "errNoAccess")
		{
			_manager.Notification.Add("Unable to access server save game", true);
		}
	}
	
	/// <summary>
	/// Sends the profile's id and unique id to /introduce/. Every profile flow (first fade-in,
	/// later fade-ins while offline, and each SaveProfileCallback outcome) ends here.
	/// </summary>
	private void Introduce()
	{
		Dictionary<string, object> call= new Dictionary<string, object>();
		call.Add("id", _local.ActiveProfile.ID);
		call.Add("uniqueid", _local.ActiveProfile.UniqueId);
		call.Add("device", string.Empty);
		call.Add("description", SSTools.GetDeviceDescription());
		call.Add("platform", 0);
		
		_api.ResetDux();
		
		
		_api.SendRequest("/introduce/", call, IntroduceCallback, null);
	}
	
	private void IntroduceCallback(APIResponse r)
	{
		// Set before the result is checked, so a failed reply also counts as done.
		_introDone= true;
		
		if (r.IsResponseSuccess())
		{
			_local.Funds= SSTools.GetDictInt("funds", r.Dict);
			_local.Jobs= SSTools.GetDictInt("jobs", r.Dict);
			_local.FuelPrice= SSTools.GetDictFloat("fuelprice", r.Dict);
			_local.AdValue= SSTools.GetDictInt("advalue", r.Dict);
			
			_local.Token= SSTools.GetDictString("token", r.Dict);
			
			_local.ActiveProfile.StatSerial= SSTools.GetDictInt("statserial", r.Dict);
			_local.ActiveProfile.Secure= SSTools.GetDictBool("secure", r.Dict);
			
			// If the server's save key differs from the local one, the server save is fetched and
			// may replace local progress.
			if (SSTools.GetDictString("savekey", r.Dict) != _local.ActiveProfile.SaveKey)
			{
				CheckServerSaveGame();
			}
			
			bool itemsUpdated= false;
			
			if (r.Dict.Contains("items"))
			{
				// The server list replaces the local items; nothing is merged.
				_local.ClearItems();
				
				foreach (object o in (r.Dict["items"] as IList))
				{
					int ii= (int)(long)o;
					_local.AddItem(ii);
				}
				
				itemsUpdated= _data.UpdateActiveItems();
			}
			
			if (r.Dict.Contains("vehicles"))
			{
				bool localVehicleOwned= false;
				// Each entry is a three-number list: vehicle id, jobs done with it, and mileage.
				IList vehicles= (r.Dict["vehicles"] as IList);
				VehicleProperties first= null;
				
				// [id, jobs, mileage]
				
				foreach (object o in vehicles)
				{
					IList l= (o as IList);

					
					int id= (int)(long)l[0];
					int jobs= (int)(long)l[1];
					int mileage= (int)(long)l[2];
				
					
					
					
					VehicleProperties vp= _data.GetVehicle(id);
					
					
					
					
					if (id == _local.VehicleID)
					{
						
						localVehicleOwned= true;
					}
					
					vp.Owned= true;
					vp.Jobs= jobs;
					vp.Mileage= mileage;
					
					if (first == null)
					{
						first= vp;
					}
				}
				
				// If the current vehicle is not in the server's owned list, the first listed
				// vehicle becomes the active one and is spawned. Otherwise the garage is only
				// reset when the item update changed something.
				if (!localVehicleOwned && first != null)
				{
					_local.VehicleID= first.ID;
					_local.Jobs= first.Jobs;
					
					Garage.SpawnVehicle(_local.VehicleID);
					
					_local.Save(_data);
				}
				else if (itemsUpdated)
				{
					Garage.ResetProperties();
					
					_local.Save(_data);
				}
			}
			
			// Purchases are always cleared, even when the reply has no "iap" entry.
			_local.ClearIap();
			
			if (r.Dict.Contains("iap"))
			{
				foreach (object o in (r.Dict["iap"] as IList))
				{
					string iap= (string)o;
					_local.AddIap(iap);
				}
			}
			
			// Display Notification(s)
			
			if (r.Dict.Contains("info"))
			{
				string info= SSTools.GetDictString("info", r.Dict);
				
				if (!string.IsNullOrEmpty(info))
				{
					// A multi-line server message becomes one notification per line. "Connected to
					// server!" is shown only when the "info" key is absent.
					string[] infos= info.Split('\n');
					
					foreach (string s in infos)
					{
						_manager.Notification.Add(s, true);
					}
				}
			}
			else
			{
				_manager.Notification.Add("Connected to server!", true);
			}
			
			UpdateFunds();
			UpdateFuelUI(_data.GetVehicle(_local.VehicleID));
			
			// The rating prompt appears on each successful introduce until Rated is set, once the
			// player has at least 5 jobs. Declining the prompt sets Rated so it is not shown
			// again.
			if (!_local.Rated && _local.Jobs >= 5)
			{
				Rate.Show(_local.AdValue, OnRateOk, delegate()
				{
					_local.Rated= true;
					_local.Save(_data);
				});
			}
		}
		else if (r.Error == "errNoAccess")
		{
			_manager.Notification.Add("Profile authentication failed, damaged local save!", true);
			
			// The profile is reset to id -1 with no unique id or name and then re-sent.
			// SaveProfile's callback calls Introduce again with that reset profile.
			_local.ActiveProfile.ID= -1;
			_local.ActiveProfile.UniqueId= null;
			_local.ActiveProfile.Name= null;
			
			SaveProfile(_local.ActiveProfile);
		}
		else if (r.Error == "errNoProfile")
		{
			_manager.Notification.Add("Profile does not exist!", true);
			
			_local.ActiveProfile.ID= -1;
			_local.ActiveProfile.UniqueId= null;
			_local.ActiveProfile.Name= null;
			
			SaveProfile(_local.ActiveProfile);
		}
		else if (r.Error == "HTTP Error")
		{
			MessageManager.Instance.AddMessage("Connection to server failed!\nCheck your Internet connection, or try again later,\n\nCTS Team", "Info");
		}
		else
		{
			_manager.Notification.Add("Unable to authenticate profile!", true);
		}
	}
	
	/// <summary>
	/// args must be a boxed int of fuel units. The tank is filled by that amount but never past the
	/// active engine's capacity.
	/// </summary>
	public void OnAdFuelCallback(object args)
	{
		VehicleProperties vp= _data.GetVehicle(_local.VehicleID);
		
		vp.Fuel+= (int)args;
		
		if (vp.Fuel > vp.GetEngine(vp.ActiveEngine).Tank)
		{
			vp.Fuel= vp.GetEngine(vp.ActiveEngine).Tank;
		}
		
		_manager.Notification.Add("Fuel added!", true);
		
		LocalPlayer.Instance().Fuel = (int)vp.Fuel;
		
		UpdateFuelUI(vp);
		
		_local.Save(_data);
	}
	
	public void OnBuyFuel()
	{
		VehicleProperties vp= _data.GetVehicle(_local.VehicleID);
		EngineProperties	ep= vp.GetEngine(vp.ActiveEngine);
		
		BuyFuel.Show(ep.Tank, vp.Fuel, _local.FuelPrice, _local.AdValue, true);
	}
	
	/// <summary>
	/// The fuel amount passed in is only logged: the amount bought is the whole tank size, priced
	/// at tank × price × 1.05. For example, a tank of 60 at price 2 costs 126. The purchase goes
	/// ahead only if LocalPlayer's funds cover that cost; otherwise nothing happens.
	/// </summary>
	public void OnBuyFuelCallback(float engine_Tank, float vehicle_Fuel,float FuelPrice)
	{
		print ("engine_Tank= ="+engine_Tank +"  :  vehicle_Fuel"+vehicle_Fuel);
		vehicle_Fuel = (int)engine_Tank;
		FuelPrice = (int)vehicle_Fuel*FuelPrice*1.05f;
		if (LocalPlayer.Instance ().Funds >= FuelPrice) {
			DoBuyFuel (true, (int)vehicle_Fuel, (int)FuelPrice);
		}
	}
	
	/// <summary>
	/// Funds are clamped at zero rather than going negative. Fuel is added and capped at the tank
	/// size, then LocalPlayer, the labels and the save are all updated.
	/// </summary>
	private void OnBuyFuelComplete(int amount, int price)
	{
		if (_local.Funds - price < 0) 		// Funds will not go into negative numbers
		{
			_local.Funds =0;
		}
		else _local.Funds -= price;	// Subtract player cash
		
		VehicleProperties vp= _data.GetVehicle(_local.VehicleID);
		
		vp.Fuel+= amount;
		
		if (vp.Fuel > vp.GetEngine(vp.ActiveEngine).Tank)
		{
			vp.Fuel= vp.GetEngine(vp.ActiveEngine).Tank;
		}
		
		_manager.Notification.Add("Fuel added!", true);
		
		LocalPlayer.Instance().Fuel = (int)vp.Fuel;
		
		LocalPlayer.Instance().Funds =_local.Funds;
		UpdateFuelUI(vp);
		UpdateFunds();
		
		_local.Save(_data);
	}
	
	private void OnCancelFuelCallback()
	{
		// Do nothing
	}
	
	public void OnExitGame()
	{
		if (_manager.ActivateSheet(ExitGame, false))
		{
		}
	}
	
	public void OnFacebook()
	{
		StaticInterop.CallOpenFacebookProfile();
	}
	
	/// <summary>
	/// The first fade-in in a session either registers an unsaved profile, which leads to Introduce
	/// through the callback, or introduces a saved one directly. Later fade-ins reconnect only
	/// while _local.Online is false.
	/// </summary>
	public override void OnFadeInCompleted()
	{
		
		base.OnFadeInCompleted();
		if (gbFirstTime)
		{
			gbFirstTime= false;
			
			
			if (!_local.ActiveProfile.Saved)
			{
				SaveProfile(_local.ActiveProfile);
				
			}
			else
			{
				Introduce();
			}

		}
		else 
			if (!_local.Online)
			Introduce();
	}
	
	public void OnGarage()
	{
		Sheet_913_manager._instance.NextSheet_ = Sheet.Garage;
	}
	
	/// <summary>
	/// Works like the fade-in flow: save or introduce, then show the server's lines, or "Connected
	/// to server!" when the text is empty.
	/// </summary>
	private void OnInfoCompleted(APIResponse r)
	{
		if (r.IsResponseSuccess())
		{
			// Save Profile
			
			if (!_local.ActiveProfile.Saved)
			{
				SaveProfile(_local.ActiveProfile);
				
			}
			else
			{
				Introduce();
			}
			
			string info= r.Data as string;
			
			if (!string.IsNullOrEmpty(info))
			{
				string[] infos= info.Split('\n');
				
				foreach (string s in infos)
				{
					_manager.Notification.Add(s, true);
				}
			}
			else
			{
				_manager.Notification.Add("Connected to server!", true);
			}
		}
		else if (r.Error == "HTTP Error")
		{
			MessageManager.Instance.AddMessage("Connection to server failed!\nCheck your Internet connection, or try again later,\n\nCTS Team", "Info");
		}
		else
		{
			_manager.Notification.Add(r.Error, true);
		}
	}
	
	public void OnOptions()
	{
		Sheet_913_manager._instance.NextSheet_ = Sheet.Option;
		if (_manager.ActivateSheet(OptionsSheet, false))
		{
			// Do nothing for now
		}
	}
	
	public void OnProfileChange()
	{
		Sheet_913_manager._instance.NextSheet_ = Sheet.Company;
			if (_manager.ActivateSheet(ProfileSheet, false, ProfileAnim_.pathTime))
			{
				// Do nothing for now
			}
		
	}
	
	/// <summary>
	/// The server checks the rating with the session token from /introduce/. "errRated" means the
	/// reward was already given, so the profile is just marked as rated.
	/// </summary>
	private void OnRateOk()
	{
		Dictionary<string, object> call= new Dictionary<string, object>();
		call.Add("id", _local.ActiveProfile.ID);
		call.Add("token", _local.Token);
		
		_api.SendRequest("/rate/", call, (APIResponse r) =>
		                 {
		                 	if (r.IsResponseSuccess())
		                 	{
		                 		StaticInterop.CallShowDetailStorePage();
		                 		
		                 		_local.Funds= SSTools.GetDictInt("funds", r.Dict);
		                 		UpdateFunds();
		                 		
		                 		_local.Rated= true;
		                 		_local.Save(_data);
		                 	}
		                 	else if (r.Error == "errRated")
		                 	{
		                 		_local.Rated= true;
		                 		_local.Save(_data);
		                 	}
		                 	else
		                 	{
		                 		_manager.Notification.Add(r.Error, true);
		                 	}
		                 });
	}
	
	public void OnShop()
	{
		Sheet_913_manager._instance.NextSheet_ = Sheet.Shop;
			if (_manager.ActivateSheet(ShopSheet, false, ShopAnim_.pathTime))
			{
				// Do nothing for now
			}
	}
	
	public void OnStartGame()
	{
		StartPlayGame();
	}
	
	/// <summary>
	/// A player with zero jobs is shown the controls sheet instead of the level. Otherwise the
	/// engine sound plays and "IW_World" is queued for the load-level sheet. The interstitial ad is
	/// shown in both cases.
	/// </summary>
	public void StartPlayGame() {
		if (_local.Jobs == 0) {
			
			_manager.ActivateSheet(Controls, true, 0.0f);
		}
		else
		{
			NGUITools.PlaySound(StartEngine, 0.5f);
			
			CTSGlobals.NextLevelName = "IW_World";
			
			_manager.ActivateSheet(Loadlevel, false, 0.0f);
		}
		
		// Show the interstitial ads
		CytarenSdk.Instance.ShowInterstitial();
	}
	
	/// <summary>
	/// The unique id is sent only when one is set, and the name and id only when the id is not
	/// negative. So a reset profile (id -1) sends just the device description and the empty device
	/// value.
	/// </summary>
	private void SaveProfile(Profile pro)
	{
		Dictionary<string, object> inargs= new Dictionary<string, object>();
		
		if (!string.IsNullOrEmpty(pro.UniqueId))
		{
			inargs.Add("uniqueid", pro.UniqueId);
		}

		inargs.Add("description", SSTools.GetDeviceDescription());
		inargs.Add("device", string.Empty);

		if (pro.ID >= 0)
		{
			inargs.Add("name", pro.Name);
			inargs.Add("id", pro.ID);
		}
		
		
		_api.SendRequest("/save/", inargs, SaveProfileCallback);
	}
	
	/// <summary>
	/// The name-taken, no-access and no-password errors still take the id, name and unique id the
	/// server returns and mark the profile as saved. Every outcome, including an unknown error,
	/// ends by calling Introduce.
	/// </summary>
	private void SaveProfileCallback(APIResponse r)
	{
		if (r.IsResponseSuccess())
		{
			_local.ActiveProfile.Saved= true;
			_local.ActiveProfile.ID= SSTools.GetDictInt("id", r.Dict);
			_local.ActiveProfile.Name= r.Dict["name"] as string;
			_local.ActiveProfile.UniqueId= r.Dict["uniqueid"] as string;
			_local.ActiveProfile.SaveKey= SSTools.GetDictString("savekey", r.Dict);
			_local.Save(_data);
			
			_manager.Notification.Add("Saved", false);
		}
		else if (r.Error == "errNameNotAvailable")
		{
			_manager.Notification.Add("Sorry '" + _local.ActiveProfile.Name + "' is taken!", false);
			
			_local.ActiveProfile.ID= SSTools.GetDictInt("id", r.Dict);
			_local.ActiveProfile.Name= r.Dict["name"] as string;
			_local.ActiveProfile.UniqueId= r.Dict["uniqueid"] as string;
			_local.ActiveProfile.Saved= true;
			_local.Save(_data);
		}
		else if (r.Error == "errNoAccess")
		{
			_manager.Notification.Add("Profile not available!", true);
			
			_local.ActiveProfile.ID= SSTools.GetDictInt("id", r.Dict);
			_local.ActiveProfile.Name= r.Dict["name"] as string;
			_local.ActiveProfile.UniqueId= r.Dict["uniqueid"] as string;
			_local.ActiveProfile.Saved= true;
			_local.Save(_data);
		}
		else if (r.Error == "errNoPassword")
		{
			_manager.Notification.Add("Enter password for profile!", true);
			
			_local.ActiveProfile.ID= SSTools.GetDictInt("id", r.Dict);
			_local.ActiveProfile.Name= r.Dict["name"] as string;
			_local.ActiveProfile.UniqueId= r.Dict["uniqueid"] as string;
			_local.ActiveProfile.Saved= true;
			_local.Save(_data);
		}
		else
		{
			_manager.Notification.Add(r.Error, true);
		}
		
		Introduce();
	}
	
	/// <summary>
	/// Shows fuel as a rounded percentage of the active engine's tank, capped at 100. For example,
	/// fuel 30 in a tank of 70 gives 42.86, which rounds to 43 and shows yellow. Above 50 is white,
	/// above 25 is yellow, and anything lower is red.
	/// </summary>
	private void UpdateFuelUI(VehicleProperties vp)
	{
		if (vp != null)
		{
			EngineProperties ep= vp.GetEngine(vp.ActiveEngine);
			
			LocalPlayer.Instance().Fuel = (int)vp.Fuel;
			
			int pc= Mathf.RoundToInt((vp.Fuel * 100) / ep.Tank);
			
			if (pc > 100) pc= 100;
			
			FuelLevel.text= pc.ToString() + "%";
			
			if (pc > 50)
			{
				FuelLevel.color= Color.white;
				FuelBtn.defaultColor= Color.white;
			}
			else if (pc > 25)
			{
				FuelLevel.color= Color.yellow;
				FuelBtn.defaultColor= Color.yellow;
			}
			else
			{
				FuelLevel.color= Color.red;
				FuelBtn.defaultColor= Color.red;
			}
		}
	}

	/// <summary>
	/// Steps down and skips slots 2 and 4. For example, 3 goes to 1, 5 goes to 3, and 0 wraps to 7.
	/// The new slot is spawned and becomes _current.
	/// </summary>
	public void BtLeft(){
		index--;
		if(index == 2 ||index ==4){
			index--;
		}
		if(index <0){
			index=7;
		}
		
		PlayerPrefs.SetInt("CarIndex",index);
		Debug.Log ("index"+index);
		Garage.SpawnVehicle(index);
		
		UpdateBuySellInfo(_data.GetVehicle(index));

		_current= _data.GetVehicle(index);
	}
	/// <summary>
	/// Steps up and skips slots 2 and 4. For example, 1 goes to 3, 3 goes to 5, and 7 wraps to 0.
	/// </summary>
	public void BtRight(){
		index++;
		if(index == 2 ||index ==4){
			index++;
		}
		if(index >7){
			index=0;
		}
		PlayerPrefs.SetInt("CarIndex",index);
		Debug.Log ("index"+index);
		Garage.SpawnVehicle(index);
		UpdateBuySellInfo(_data.GetVehicle(index));

		_current= _data.GetVehicle(index);
	}
	public void BtColor(){
		
		Garage.ColorVehicle();

	}

	/// <summary>
	/// Buying is blocked when the vehicle needs more jobs than the player has, costs more than
	/// their funds, or has a negative price. An owned vehicle also becomes _local.VehicleID here,
	/// so browsing onto it selects it.
	/// </summary>
	private void UpdateBuySellInfo(VehicleProperties vp)
	{
		// Update buy / sell button

		BuySellBtn.gameObject.SetActive(true);

		bool disabled = vp.UnlockValue > _local.Jobs || vp.Price > _local.Funds  ||vp.Price <0;

		// Update button
		UILabel label= BuySellBtn.GetComponentInChildren<UILabel>();

		if (vp.Owned)
		{
			_local.VehicleID = vp.ID;
			label.text= "Owned";
			ItemPrice.text= string.Empty;
			
			label.color= DefaultColor;
			
			BtStart.SetActive(true);
		}
		else
		{
			BuySellBtn.gameObject.SetActive(true);
			BtStart.SetActive(false);
			
			{
				label.text= "Buy";
				
				label.color= Color.green;
				
				if (vp.Price > 0)
				{
					ItemPrice.text= "$" + vp.Price.ToString();
				}
				else
				{
					ItemPrice.text= string.Empty;	
				}



				// Vehicle Locker Message
		
				WidgetHelper wh= Locked.GetComponent<WidgetHelper>();
					// The lock text reports the first shortfall. For example, UnlockValue 10 with
					// 4 jobs and price 5000 shows "6 jobs, $5000", while price 5000 with funds
					// 3000 shows "$2000 needed". For a negative price with an IAP id set, the
					// label text is left as it was.
					if (vp.UnlockValue > _local.Jobs)
				{
					(wh.Widgets[0] as UILabel).text = (vp.UnlockValue - _local.Jobs).ToString() + " jobs, $"+vp.Price;
				}
				else if (vp.Price > _local.Funds)
				{
					(wh.Widgets[0] as UILabel).text = "$" + (vp.Price - _local.Funds).ToString() + " needed";
				}
				else if (vp.Price < 0)		// IAP Vehicle will not show $ 0
				{
					if (!string.IsNullOrEmpty (vp.IAPId)) {
					}
					else {(wh.Widgets[0] as UILabel).text = string.Empty;}
				}
				else
				{
					(wh.Widgets[0] as UILabel).text = string.Empty;
				}
				

			}
		}
		
		// The lock overlay and the enabled state of the buy button use the same check, so at most
		// one of them is active at a time.
		Locked.SetActive(disabled && !vp.Owned);

		BuySellBtn.isEnabled = !vp.Owned && !disabled;
		BuySellBtn.UpdateColor (true);
	}

	/// <summary>
	/// The button is disabled before a purchase so a second tap cannot repeat it while the purchase
	/// runs.
	/// </summary>
	public void OnBuySellButton()
	{
		if (_current.Owned)
		{
			SellVehicleCallback(_current.ID);
		}
		else
		{
			BuySellBtn.isEnabled= false;
			BuyVehicleCallback(_current.ID);
		}
	}

	/// <summary>
	/// Funds are subtracted without a check here; UpdateBuySellInfo keeps the button disabled when
	/// the price exceeds funds. The new vehicle's fuel is set to the tank of engine 0.
	/// </summary>
	private void BuyVehicleCallback(int id)
	{
			VehicleProperties vp= _data.GetVehicle(id);
			
			vp.Owned= true;
			_local.Funds = _local.Funds - vp.Price;
			vp.Fuel= vp.GetEngine(0).Tank;
			
			if ( _current == vp)
			{
				_local.VehicleID= _current.ID;
				
				List<int> tempList=LocalPlayer.Instance().UsedDestinations;
				tempList.Remove(tempList.Count-1);
				LocalPlayer.Instance().UsedDestinations = tempList;
				PlayerPrefs.SetInt("Count",0);
				_local.Save(_data);
				
				UpdateBuySellInfo(_current);
			}
			
			UpdateFunds();
			
			_local.Save(_data);
		
	}

	/// <summary>
	/// Selling changes only ownership, not funds. If the sold vehicle is the one on display, the
	/// first owned vehicle in _data.Vehicles becomes active, or -1 if there is none.
	/// </summary>
	private void SellVehicleCallback(int id)
	{
		VehicleProperties vp= _data.GetVehicle(id);
		
		vp.Owned= false;
		
		if (_current == vp)
		{
			_local.VehicleID= -1;
			
			foreach (VehicleProperties p in _data.Vehicles)
			{
				if (p.Owned)
				{
					_local.VehicleID= p.ID;
					break;
				}
			}
			
			UpdateBuySellInfo(_current);
		}
		
		_local.Save(_data);
		
		UpdateFunds();
	}
}
