/*
 * Runs a three-tab shop screen (CHARACTOR, ITEMS, BAMK). Start builds the character and item
 * arrays and takes the payments from the shared weapon configuration. updateTable then clears the
 * grid and fills it with one cell per entry of the current tab. The tab handlers rebuild only when
 * the tab actually changes. Buy handlers open a confirm dialog under the camera and hand it this
 * object, and payment callbacks refresh the top bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopManagerLogic : MonoBehaviour
{
	public enum Force { CHARACTOR, ITEMS, BAMK }
	
	public TopBarLogic topBar;
	
	public UIGrid grid;
	
	public Transform characterCell;
	public Transform itemCell;
	public Transform bankCell;
	
	public UIPanel panel;
	/// <summary>
	/// The active tab; updateTable uses it to pick the cell prefab, the data array and the button
	/// sprites.
	/// </summary>
	public Force currentForce;
	public Transform shopCharacterBuyConfirm;
	public Transform shopItemBuyConfirm;
	public Transform shopBankBuyConfirm;
	public Transform camera;
	
	public UISprite characterBtnSprite;
	public UISprite itemsBtnSprite;
	public UISprite bankBtnSprite;
	
	public GameObject luckOfMoneyGameObject;
	public GameObject firstPurchaseBonusObject;
	
	private WeaponConfiguration.ShopItem[] itemList;
	
	/// <summary>
	/// Set by the bank_cash load message or by OnPushToBankLuckOfMoneyCash, and cleared by the next
	/// updateTable that builds the BAMK tab.
	/// </summary>
	private bool needToJumpCash;
	
	public void OnBank()
	{
		// Rebuilding only on a change keeps the cells and scroll position when the active tab is
		// pressed again, so a pending needToJumpCash waits until the bank tab is next built.
		if(currentForce != Force.BAMK)
		{
			currentForce = Force.BAMK;
			updateTable();
		}
	}
	
	public void OnBuyBank(WeaponConfiguration.Payment payment)
	{
		// The dialog is parented to the camera and reset to unit scale at local z -15, so its
		// placement does not depend on where it was instantiated; the other confirm dialogs use
		// the same placement.
		Transform t = Instantiate(shopBankBuyConfirm, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
		t.parent = camera;
		t.localScale = new Vector3(1, 1, 1);
		t.localPosition = new Vector3(0, 0, -15);
		
		t.gameObject.GetComponent<ShopBankBuyConfirm>().payment = payment;
		t.gameObject.GetComponent<ShopBankBuyConfirm>().updateData();
		
		t.gameObject.GetComponent<ShopBankBuyConfirm>().updateGameObject = gameObject;
	}
	
	public void OnBuyCharacter(WeaponConfiguration.ShopItem item)
	{
		Debug.Log("OnBuyCharacter");
		
		Transform t = Instantiate(shopCharacterBuyConfirm, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
		t.parent = camera;
		t.localScale = new Vector3(1, 1, 1);
		t.localPosition = new Vector3(0, 0, -15);
		
		t.gameObject.GetComponent<ShopCharacterBuyConfirm>().item = item;
		t.gameObject.GetComponent<ShopCharacterBuyConfirm>().updateData();
		
		t.gameObject.GetComponent<ShopCharacterBuyConfirm>().updateGameObject = gameObject;
	}
	
	public void OnBuyItems(WeaponConfiguration.ShopItem item)
	{
		Debug.Log("OnBuyItems");
		
		Transform t = Instantiate(shopItemBuyConfirm, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
		t.parent = camera;
		t.localScale = new Vector3(1, 1, 1);
		t.localPosition = new Vector3(0, 0, -15);
		
		t.gameObject.GetComponent<ShopItemBuyConfirm>().item = item;
		t.gameObject.GetComponent<ShopItemBuyConfirm>().updateGameObject = gameObject;
		t.gameObject.GetComponent<ShopItemBuyConfirm>().updateData();
	}
	
	public void OnCharacter()
	{
		if(currentForce != Force.CHARACTOR)
		{
			currentForce = Force.CHARACTOR;
			updateTable();
		}
	}
	
	public void OnItems()
	{
		if(currentForce != Force.ITEMS)
		{
			currentForce = Force.ITEMS;
			updateTable();
		}
	}
	
	void OnLevelWasLoaded()
	{
		// This is a one-shot value from the previous scene, cleared after reading so it affects
		// only this load. A string starting with bank selects BAMK, and exactly bank_cash also
		// requests the downward jump on the next bank rebuild.
		object val = LevelController.GetInstance().transmitObject;
		if(val != null)
		{
			string s = val as string;
			if(s.StartsWith("bank"))
			{
				currentForce = Force.BAMK;
			}
			if(s == "bank_cash")
			{
				needToJumpCash = true;
				Debug.Log("BANK_CASH");
			}
			LevelController.GetInstance().transmitObject = null;
		}
	}
	
	public void OnPaySuccess()
	{
		topBar.updateUserInfo();
	}
	
	public void OnPushToBankLuckOfMoney()
	{
		OnBank();
	}
	
	public void OnPushToBankLuckOfMoneyCash()
	{
		needToJumpCash = true;
		OnBank();
	}
	
	public void ShowLuckOfMoney(Resource r)
	{
		GameObject oo = Instantiate(luckOfMoneyGameObject) as GameObject;
		oo.transform.parent = this.camera;
		oo.transform.localPosition = new Vector3(0, 0, -13);
		oo.transform.localScale = new Vector3(1, 1, 1);
		oo.GetComponent<LuckOfMoneyController>().pushNotificationObject = gameObject;
		oo.GetComponent<LuckOfMoneyController>().resource = r;
		oo.GetComponent<LuckOfMoneyController>().updateData();
	}
	
	// Use this for initialization
	void Start ()
	{
		// One ArrayList is reused for both tables, and the order in which entries are added is the
		// order their cells appear. ToArray with the element type produces a typed ShopItem array.
		ArrayList list = new ArrayList();
		list.AddRange(GameSetting.GetInstance().weaponConfiguration.bulletProofs);
		list.AddRange(GameSetting.GetInstance().weaponConfiguration.gloves);
		list.Add(GameSetting.GetInstance().weaponConfiguration.goldenClip);
		list.Add(GameSetting.GetInstance().weaponConfiguration.goldenBullet);
		
		characterList = (WeaponConfiguration.ShopItem[])list.ToArray(typeof(WeaponConfiguration.ShopItem));
		
		list.Clear();
		
		list.Add(GameSetting.GetInstance().weaponConfiguration.normalGrenade);
		list.Add(GameSetting.GetInstance().weaponConfiguration.highGrenade);
		list.Add(GameSetting.GetInstance().weaponConfiguration.burnGrenade);
		
		list.Add(GameSetting.GetInstance().weaponConfiguration.healthRecover);
		list.Add(GameSetting.GetInstance().weaponConfiguration.timeFreeze);
		
		list.Add(GameSetting.GetInstance().weaponConfiguration.headLargen);
		
		list.Add(GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget);
		
		itemList = (WeaponConfiguration.ShopItem[])list.ToArray(typeof(WeaponConfiguration.ShopItem));
		list.Clear();
		
		payments = GameSetting.GetInstance().weaponConfiguration.payments;
		
		updateTable();
		Screen.showCursor = true;
		
		// The bonus panel is only for players whose isRMBPlayer is false. It shows once when the
		// session flag is set, and the flag is then cleared. Otherwise it shows with a one in
		// three chance, because integer Random.Range(1, 4) returns 1, 2 or 3.
		if(GameSetting.GetInstance().notShowFirstPurchaseBonusThisSession && !GameSetting.GetInstance().playerConfiguration.isRMBPlayer)
		{
			firstPurchaseBonusObject.SetActive(true);
			GameSetting.GetInstance().notShowFirstPurchaseBonusThisSession = false;
		}
		else if(!GameSetting.GetInstance().playerConfiguration.isRMBPlayer && Random.Range(1, 4) == 1)
		{
			firstPurchaseBonusObject.SetActive(true);
		}
		
		// Because this is set last, GetInstance returns null until Start has run, and again after
		// OnDestroy.
		_instance = this;
	}
	
	private static ShopManagerLogic _instance;
	public static ShopManagerLogic GetInstance()
	{
		return _instance;
	}
	
	void OnDestroy()
	{
		_instance = null;
	}
	
	void OnPaymentSuccess(int billingId, string data)
	{
		// curPayment.sku is reported as the paid item, so curPayment must be assigned before a
		// payment completes; billingId is only logged.
		GameSetting.GetInstance().OnPaySuccess(curPayment.sku);
		OnPaySuccess();
		Debug.Log("On billing success : " + billingId);
	}
	
	public void tryEquipAutomatic(WeaponConfiguration.ShopItem item)
	{
		GameSetting.GetInstance().tryEquipCharacter(item);
		topBar.SendMessage("updateUserInfo");
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void UpdateDataInTable()
	{
		// Refreshes existing cells in place. Each child is expected to carry the cell component
		// for currentForce, which holds because updateTable rebuilds the grid on every tab change.
		foreach(Transform t in grid.transform)
		{
			if(currentForce == Force.CHARACTOR)
				t.gameObject.GetComponent<ShopCharacterCell>().updateData();
			else if(currentForce == Force.ITEMS)
				t.gameObject.GetComponent<ShopItemCell>().updateData();
			else if(currentForce == Force.BAMK)
				t.gameObject.GetComponent<ShopBankItemCell>().updateData();
		}
		topBar.SendMessage("updateUserInfo");
	}
	
	private WeaponConfiguration.ShopItem[] characterList;
	
	private WeaponConfiguration.Payment[] payments;
	public WeaponConfiguration.Payment curPayment;
	
	private void updateTable()
	{
		Debug.Log("updateTable:"+currentForce);
		
		// Children are removed from the last index down with DestroyImmediate so they are gone
		// before Reposition runs. A deferred Destroy would leave them in the hierarchy until the
		// end of the frame, and they would still be laid out.
		for (int i = grid.transform.GetChildCount () - 1; i >= 0; i--)
		{
			DestroyImmediate (grid.transform.GetChild (i).gameObject);
		}
		
		if(currentForce == Force.CHARACTOR)
		{
			for(int i = 0; i < characterList.Length; ++i)
			{
				WeaponConfiguration.ShopItem item = characterList[i];
				Transform t = Instantiate(characterCell, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
				// The cell's own UIPanel is removed so the cell is drawn and clipped by the list's
				// panel.
				UIPanel tp = t.GetComponent<UIPanel>();
				if(tp!=null){
					Destroy(tp);
				}
				t.parent = grid.transform;
				t.localScale = new Vector3(1, 1, 1);
				t.localPosition = new Vector3(0, 0, -2);
				
				t.gameObject.GetComponent<ShopCharacterCell>().item = item;
				t.gameObject.GetComponent<ShopCharacterCell>().shopManagerLogic = this;
				t.gameObject.GetComponent<ShopCharacterCell>().updateData();
				
			}
			// The selected tab's button gets the sprite name ending in Force, and the other two
			// get the plain names.
			characterBtnSprite.spriteName = "characterForce";
			itemsBtnSprite.spriteName = "items";
			bankBtnSprite.spriteName = "bank";
		}else if(currentForce == Force.ITEMS)
		{
			for(int i = 0; i < itemList.Length; ++i)
			{
				WeaponConfiguration.ShopItem item = itemList[i];
				Transform t = Instantiate(itemCell, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
				UIPanel tp = t.GetComponent<UIPanel>();
				if(tp!=null){
					Destroy(tp);
				}
				t.parent = grid.transform;
				t.localScale = new Vector3(1, 1, 1);
				t.localPosition = new Vector3(0, 0, -2);
				
				t.gameObject.GetComponent<ShopItemCell>().item = item;
				t.gameObject.GetComponent<ShopItemCell>().shopManagerLogic = this;
				t.gameObject.GetComponent<ShopItemCell>().updateData();
				
			}
			
			characterBtnSprite.spriteName = "character";
			itemsBtnSprite.spriteName = "itemsForce";
			bankBtnSprite.spriteName = "bank";
		}else if(currentForce == Force.BAMK)
		{
			for(int i = 0; i < payments.Length; ++i)
			{
				// Unavailable payments get no cell, so the bank grid can hold fewer cells than
				// payments has entries.
				if(!payments[i].isAvailable)continue;
				
				Transform t = Instantiate(bankCell, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
				UIPanel tp = t.GetComponent<UIPanel>();
				if(tp!=null){
					Destroy(tp);
				}
				t.parent = grid.transform;
				t.localScale = new Vector3(1, 1, 1);
				t.localPosition = new Vector3(0, 0, -2);
				
				t.gameObject.GetComponent<ShopBankItemCell>().payment = payments[i];
				t.gameObject.GetComponent<ShopBankItemCell>().shopManagerLogic = this;
				t.gameObject.GetComponent<ShopBankItemCell>().updateData();
				
			}
			
			characterBtnSprite.spriteName = "character";
			itemsBtnSprite.spriteName = "items";
			bankBtnSprite.spriteName = "bankForce";
		}
		
		grid.Reposition();
		
		if(panel.gameObject.GetComponent<SpringPanel>() != null)
		{
			panel.gameObject.GetComponent<SpringPanel>().enabled = false;
		}
		
		// Resets the scroll to clip y -30 and panel y 0. The clip and the position always move by
		// opposite amounts, so the clip window stays put while the content shifts.
		Vector4 newClipRange = panel.clipRange;
		newClipRange.y = -30;
		Vector3 newPosition = panel.transform.localPosition;
		newPosition.y = 0;
		
		// Scrolls by five cell heights minus 5. With cellHeight 100, clip y becomes -30-500+5 =
		// -525 and panel y becomes 495. The flag is cleared so the jump happens once.
		if(needToJumpCash && currentForce == Force.BAMK)
		{
			newClipRange.y = -30-5*grid.cellHeight+5;
			newPosition.y = newPosition.y + 5*grid.cellHeight-5;
			needToJumpCash = false;
		}
		
		panel.clipRange = newClipRange;
		panel.transform.localPosition = newPosition;
	}
}
