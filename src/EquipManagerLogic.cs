/*
 * Runs an equipment screen where the player focuses one slot at a time: weapons, numbered item
 * slots, grenade, bullet-proof, glove, golden clip or golden bullet. Focusing a slot fills a
 * scrolling grid with cells for that category, and each cell is handed this manager. Equip
 * callbacks write the choice into GameSetting, then UpdateDataInTable asks every cell to refresh
 * and redraws the slot sprites and the top bar. lastForceSlotName is the shared state: it records
 * the focused slot and decides which slot OnEquipWeapon, OnEquipItem, ShowCompare and
 * currentForceItemSlotShopItem act on. Start must build the category arrays before its first
 * SetForceSlot, because the item, grenade, bullet-proof and glove branches iterate them. Locked
 * slots open an unlock confirmation popup instead of taking focus.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class EquipManagerLogic : MonoBehaviour
{
    /// <summary>
    /// Parent transform for every popup created here: buy confirms, unlock confirms, the weapon
    /// compare view and the luck-of-money view.
    /// </summary>
    public Transform CameraObject;
    /// <summary>
    /// Popup prefabs. showBuyConfirm uses buyConfirmObject, OnBuyItems uses itemBuyConfirm,
    /// SetForceSlot uses unlockItemSlotConfirm for locked slots, and OnBuyCharacter uses
    /// characterBuyConfirm.
    /// </summary>
    public Transform buyConfirmObject;
    public Transform itemBuyConfirm;
    public Transform unlockItemSlotConfirm;
    public Transform characterBuyConfirm;
    
    /// <summary>
    /// Start focuses this object and uses its GameObject name as the slot name, so the name must be
    /// one that SetForceSlot recognises, such as "mainWeaponSlot" or "item1Slot".
    /// </summary>
    public GameObject defaultForceGameObject;
    
    /// <summary>
    /// Cell prefabs for the grid. Weapon slots use weaponCell (EquipTableWeaponCell), item and
    /// grenade slots use itemCell (EquipTableItemCell), and bullet-proof, glove and golden slots
    /// use characterCell (EquipCharacterCell).
    /// </summary>
    public GameObject weaponCell;
    public GameObject itemCell;
    public GameObject characterCell;

    /// <summary>
    /// Grid whose children are the current cells. SetForceSlot also expects the parent of its
    /// transform to carry a UIPanel.
    /// </summary>
    public UIGrid table;
    public UIScrollBar scrollBar;

    public UISprite mainWeaponSprite;
    public UISprite secondWeaponSprite;
    /// <summary>
    /// Indexed in parallel with playerConfiguration.itemSlots, so it needs at least as many
    /// entries, and each sprite needs a ScaleToFitBound component for the locked look.
    /// </summary>
    public UISprite[] items;
    public UISprite grenadeSprite;

    /// <summary>
    /// Slot objects indexed like playerConfiguration.itemSlots. SetForceSlot passes their
    /// GameObject names back to itself as slot names, so each name must follow the "itemNSlot"
    /// pattern with N at character index 4.
    /// </summary>
    public GameObject[] itemSlots;

    public UISprite bulletProofSprite;
    public UISprite gloveSprite;
    public UISprite goldenBulletSprite;
    public UISprite goldenClipSprite;

    /// <summary>
    /// Scroll panel whose clip range and local position SetForceSlot resets whenever it rebuilds
    /// the grid.
    /// </summary>
    public UIPanel panel;

    /// <summary>
    /// Focused slot name: "mainWeaponSlot", "secondWeaponSlot", "grenadeSlot", "bulletProofSlot",
    /// "gloveSlot", "goldenClipSlot", "goldenBulletSlot" or "itemNSlot", where the single digit N
    /// is read from character index 4. A locked slot never becomes the focus.
    /// </summary>
    public string lastForceSlotName;

    public GameObject topBar;
    public GameObject compareGameObject;
    public GameObject luckOfMoneyGameObject;

    /// <summary>
    /// Shows the pack count of the equipped grenade, or is given -1 when no known grenade is
    /// equipped.
    /// </summary>
    public EquipItemNumController greneradeNumController;
    /// <summary>
    /// One counter per item slot, indexed like items and playerConfiguration.itemSlots.
    /// </summary>
    public EquipItemNumController[] itemsNumController;

    /// <summary>
    /// Category lists filled once in Start. Their order is the order of the cells in the grid.
    /// </summary>
    private WeaponConfiguration.ShopItem[] bulletProofList;
    private WeaponConfiguration.ShopItem[] grenadeList;
    private WeaponConfiguration.ShopItem[] gloveList;
    /// <summary>
    /// Slot object currently drawn with the "equip_frame_selected" sprite, so the next focus change
    /// can reset it to "equip_frame".
    /// </summary>
    private GameObject forceGameObject;

    private WeaponConfiguration.ShopItem[] itemList;

    public GameObject secondWeaponSlot;

    /// <summary>
    /// Empties the grid before it is refilled.
    /// </summary>
    private void clearTable()
    {
        // Walks backwards because each destroyed child leaves the list, which would shift forward
        // indices. DestroyImmediate removes the cells at once, whereas Destroy waits until the end
        // of the frame and would let the grid reposition old and new cells together.
        for (var i = table.transform.GetChildCount() - 1; i >= 0; i--)
        {
            DestroyImmediate(table.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Returns the ShopItem equipped in the focused slot, but only when the focus is an item slot
    /// or the grenade slot. It returns the default (null when nothing matches) for empty slots,
    /// unknown ids and any other focus.
    /// </summary>
    public WeaponConfiguration.ShopItem currentForceItemSlotShopItem()
    {
        var item = default(WeaponConfiguration.ShopItem);
        if (lastForceSlotName.StartsWith("item"))
        {
            // Slot index comes from the digit after "item": "item3Slot" gives '3', which becomes
            // index 2.
            var index = int.Parse(lastForceSlotName.Substring(4, 1)) - 1;
            var equipSlot = GameSetting.GetInstance().playerConfiguration.itemSlots[index];
            // These checks are separate ifs, not an else chain, so when ids match more than one
            // entry the last match wins.
            if (equipSlot.itemId == GameSetting.GetInstance().weaponConfiguration.headLargen.id)
            {
                item = GameSetting.GetInstance().weaponConfiguration.headLargen;
            }
            if (equipSlot.itemId == GameSetting.GetInstance().weaponConfiguration.healthRecover.id)
            {
                item = GameSetting.GetInstance().weaponConfiguration.healthRecover;
            }
            if (equipSlot.itemId == GameSetting.GetInstance().weaponConfiguration.timeFreeze.id)
            {
                item = GameSetting.GetInstance().weaponConfiguration.timeFreeze;
            }
            if (equipSlot.itemId == GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget.id)
            {
                item = GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget;
            }
        }
        
        if(lastForceSlotName == "grenadeSlot"){
            var equipSlot = GameSetting.GetInstance().playerConfiguration.grenade;
            if (equipSlot.itemId == GameSetting.GetInstance().weaponConfiguration.normalGrenade.id)
            {
                item = GameSetting.GetInstance().weaponConfiguration.normalGrenade;
            }
            else if(equipSlot.itemId == GameSetting.GetInstance().weaponConfiguration.highGrenade.id)
            {
                item = GameSetting.GetInstance().weaponConfiguration.highGrenade;
            }
            else if (equipSlot.itemId == GameSetting.GetInstance().weaponConfiguration.burnGrenade.id)
            {
                item = GameSetting.GetInstance().weaponConfiguration.burnGrenade;
            }
        }
        Debug.Log("lastForceSlotName:"+lastForceSlotName);
        return item;
    }

    public void OnBack()
    {
        LevelController.GetInstance().backLastLevel();
    }
    
    /// <summary>
    /// Opens the character purchase popup, passes it this object as updateGameObject, then
    /// refreshes the top bar and the grid right away without waiting for the popup.
    /// </summary>
    public void OnBuyCharacter(WeaponConfiguration.ShopItem item)
    {
        Debug.Log("OnBuyCharacter");
        // The popup goes under CameraObject at local z -5 with unit scale. The other popups here
        // follow the same steps with their own z.
        var BuyConfirm = Instantiate(characterBuyConfirm, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
        BuyConfirm.parent = CameraObject;
        BuyConfirm.localScale = new Vector3(1, 1, 1);
        BuyConfirm.localPosition = new Vector3(0, 0, -5);

        
        BuyConfirm.gameObject.GetComponent<ShopCharacterBuyConfirm>().item = item;
        BuyConfirm.gameObject.GetComponent<ShopCharacterBuyConfirm>().updateGameObject = gameObject;
        BuyConfirm.gameObject.GetComponent<ShopCharacterBuyConfirm>().updateData();
        
        topBar.SendMessage("updateUserInfo");
        
        UpdateDataInTable();
    }

    /// <summary>
    /// Opens the item purchase popup. The clone is named after the prefab with "_C" appended.
    /// </summary>
    public void OnBuyItems(WeaponConfiguration.ShopItem item)
    {
        Debug.Log("OnBuyItems");
        var BuyConfirm = Instantiate(itemBuyConfirm, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
        BuyConfirm.name = itemBuyConfirm.gameObject.name + "_C";
        BuyConfirm.parent = CameraObject;
        BuyConfirm.localScale = new Vector3(1, 1, 1);
        BuyConfirm.localPosition = new Vector3(0, 0, -5);

        BuyConfirm.gameObject.GetComponent<ShopItemBuyConfirm>().item = item;
        BuyConfirm.gameObject.GetComponent<ShopItemBuyConfirm>().updateGameObject = gameObject;
        BuyConfirm.gameObject.GetComponent<ShopItemBuyConfirm>().updateData();


        UpdateDataInTable();
    }

    /// <summary>
    /// Equips a character item through GameSetting. UpdateDataInTable does not redraw the
    /// bullet-proof, glove or golden sprites, so updateCharacterSprites is called here for that.
    /// </summary>
    public void OnEquipCharacter(
                                WeaponConfiguration.ShopItem item)
    {
        GameSetting.GetInstance().equipCharacter(item);
        updateCharacterSprites();
        
        topBar.SendMessage("updateUserInfo");
        UpdateDataInTable();
    }

    /// <summary>
    /// Callback for grenade cells, which SetForceSlot wires up. It equips regardless of which slot
    /// is focused.
    /// </summary>
    public void OnEquipGrenade(WeaponConfiguration.ShopItem item)
    {
        GameSetting.GetInstance().equipGrenade(item);
        updateGrenadeSprites();

        UpdateDataInTable();
    }

    /// <summary>
    /// Callback for item cells. The target slot is not passed in; it is derived from
    /// lastForceSlotName.
    /// </summary>
    public void OnEquipItem(WeaponConfiguration.ShopItem item)
    {
        // Without an item focus, the Substring/Parse below would read a meaningless character, so
        // the equip is refused with an error log.
        if (!lastForceSlotName.StartsWith("item"))
        {
            Debug.LogError("force slot check eror");



            return;
        }
        Debug.Log("lastForceSlotName:"+lastForceSlotName);
        var index = int.Parse(lastForceSlotName.Substring(4, 1)) - 1;
        Debug.Log("OnEquipItem:" + index);
        GameSetting.GetInstance().equipItem(item, index);

        UpdateDataInTable();
    }

    /// <summary>
    /// Puts the weapon into whichever weapon slot is focused. With any other focus nothing is
    /// assigned, but the sprites and the grid are still refreshed.
    /// </summary>
    public void OnEquipWeapon(UserWeapon weapon)
    {
        if (lastForceSlotName == "mainWeaponSlot")
        {
            GameSetting.GetInstance().mainWeapon = weapon;

        }
        else if(lastForceSlotName == "secondWeaponSlot")
        {
            GameSetting.GetInstance().secondWeapon = weapon;
        }

        resetWeaponSlotSprite();

        UpdateDataInTable();
    }

    /// <summary>
    /// Stores "bank" in LevelController.transmitObject, loads the "shop" level asynchronously and
    /// shows the top bar's loading indicator.
    /// </summary>
    public void OnPushToBankLuckOfMoney()
    {
        LevelController.GetInstance().transmitObject = "bank";

        LevelController.GetInstance().loadLevelAsync("shop");

        topBar.GetComponent<TopBarLogic>().showLoading();
    }

    /// <summary>
    /// Same as OnPushToBankLuckOfMoney, but stores "bank_cash" and uses the synchronous loadLevel.
    /// </summary>
    public void OnPushToBankLuckOfMoneyCash()
    {
        LevelController.GetInstance().transmitObject = "bank_cash";

        LevelController.GetInstance().loadLevel("shop");

        topBar.GetComponent<TopBarLogic>().showLoading();
    }

    public void OnShowDetialWeapon()
    {
        LevelController.GetInstance().loadLevel("WeaponDetial");
    }

    /// <summary>
    /// Redraws both weapon slot icons from GameSetting. Both stay active and use the weapon name as
    /// the sprite name, or "empty" when unset.
    /// </summary>
    private void resetWeaponSlotSprite()
    {
        var mainWeapon = GameSetting.GetInstance().mainWeapon;
        var secondWeapon = GameSetting.GetInstance().secondWeapon;

        if (mainWeapon != null)
        {
            mainWeaponSprite.spriteName = mainWeapon.name;
            mainWeaponSprite.gameObject.SetActive(true);
        }
        else
        {
            mainWeaponSprite.gameObject.SetActive(true);
            mainWeaponSprite.spriteName = "empty";
        }
        if (secondWeapon != null)
        {
            secondWeaponSprite.spriteName = secondWeapon.name;
            secondWeaponSprite.gameObject.SetActive(true);
        }
        else
        {
            secondWeaponSprite.gameObject.SetActive(true);
            secondWeaponSprite.spriteName = "empty";

            // The lock icon appears only when no second weapon is set; an equipped second weapon
            // is drawn even while rightWeapon is locked.
            if (GameSetting.GetInstance().playerConfiguration.rightWeapon.unlockState <= 0 && secondWeaponSprite.spriteName != "lock")
            {
                secondWeaponSprite.spriteName = "lock";
            }
        }
    }

    /// <summary>
    /// Moves focus to slotName, rebuilds the grid for its category, resets the scroll position and
    /// moves the selection frame. Nothing happens when slotName is already the focus. The parameter
    /// gameObject hides this component's own gameObject, so base.gameObject is used wherever this
    /// object is meant.
    /// </summary>
    public void SetForceSlot(GameObject gameObject, string slotName)
    {
        if (lastForceSlotName != slotName)
        {
            // push means "rebuild the grid and reset scrolling". It stays true for every case
            // except those that turn it off below.
            var push = true;

            if (slotName == "mainWeaponSlot" || slotName == "secondWeaponSlot")
            {
                // Both weapon slots list the same weapons, so switching between them keeps the
                // existing cells. UpdateDataInTable below lets those cells refresh for the new
                // slot.
                if (lastForceSlotName == "mainWeaponSlot" || lastForceSlotName == "secondWeaponSlot")
                {
                    push = false;
                }
            }

            if (slotName == "mainWeaponSlot" || slotName == "secondWeaponSlot")
            {
                // Focusing a locked second slot opens the unlock popup with index -1 and leaves
                // the focus and the grid as they were.
                if (GameSetting.GetInstance().playerConfiguration.rightWeapon.unlockState <= 0 && slotName == "secondWeaponSlot")
                {
                    
                    var PushConfirmed = Instantiate(unlockItemSlotConfirm, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
                    PushConfirmed.parent = CameraObject;
                    PushConfirmed.localScale = new Vector3(1, 1, 1);
                    PushConfirmed.localPosition = new Vector3(0, 0, -5);
                    PushConfirmed.gameObject.GetComponent<UnlockItemConfirm>().slot = GameSetting.GetInstance().playerConfiguration.rightWeapon;
                    PushConfirmed.gameObject.GetComponent<UnlockItemConfirm>().index = -1;
                    // base.gameObject is this manager's object, not the clicked slot passed in as
                    // gameObject.
                    PushConfirmed.gameObject.GetComponent<UnlockItemConfirm>().updateObject = base.gameObject;
                    PushConfirmed.gameObject.GetComponent<UnlockItemConfirm>().updateData();
                    push = false;
                    
                    
                }
                else
                {
                    // Weapon focus is set before the grid is built, so cells created below see the
                    // new slot.
                    lastForceSlotName = slotName;
                    UpdateDataInTable();
                }
            }

            Debug.Log("SetForceSlotName:"+slotName + " " + lastForceSlotName);

            if (slotName == "mainWeaponSlot" || slotName == "secondWeaponSlot")
            {
                if (push)
                {
                    clearTable();
                    foreach (var weapon in GameSetting.GetInstance().weapons)
                    {
                        var obj = Instantiate(weaponCell) as GameObject;

                        var panel = obj.GetComponent<UIPanel>();
                        if (panel != null)
                        {
                            Destroy(panel);
                        }

                        obj.transform.parent = table.transform;
                        obj.transform.localScale = new Vector3(1, 1, 1);
                        obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y,
                                                             0);
                        var tableCell = obj.GetComponent<EquipTableWeaponCell>();
                        tableCell.manager = this;
                        tableCell.weapon = weapon;
                        tableCell.updateData();
                    }
                }
            }

            if (slotName.StartsWith("item"))
            {
                // Same digit parse as currentForceItemSlotShopItem: "item1Slot" gives index 0.
                var index = int.Parse(slotName.Substring(4,1)) - 1;
                Debug.Log("OnForce:" + index);
                var slot = GameSetting.GetInstance().playerConfiguration.itemSlots[index];
                if (slot.unlockState <= 0)
                {
                    // Slots are unlocked in order. If the slot before this one is also locked,
                    // focus is redirected to the first locked slot of that run. For example, with
                    // unlock states [1,1,0,0] and "item4Slot", index 3 steps back to 2, the loop
                    // stops at 1 (unlocked), and the call recurses with itemSlots[2].
                    if (index != 0 && GameSetting.GetInstance().playerConfiguration.itemSlots[index - 1].unlockState <= 0)
                    {
                        index--;
                        // When every earlier slot is locked, the loop ends at -1, so the recursion
                        // targets itemSlots[0].
                        for (; index >= 0 && GameSetting.GetInstance().playerConfiguration.itemSlots[index].unlockState <= 0; index--);
                        SetForceSlot(itemSlots[index + 1], itemSlots[index+1].name);
                        // Returns right after the recursive call so that this outer call does not
                        // also rebuild the grid or move the frame for the original slot name.
                        return;
                    }
                    
                    Debug.Log("Push confirm");
                    
                    // Only the first locked slot of a run reaches this point. Its popup gets the
                    // slot and its index, and focus stays where it was.
                    var PushConfirmed = Instantiate(unlockItemSlotConfirm, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
                    PushConfirmed.parent = CameraObject;
                    PushConfirmed.localScale = new Vector3(1, 1, 1);
                    PushConfirmed.localPosition = new Vector3(0, 0, -5);
                    PushConfirmed.gameObject.GetComponent<UnlockItemConfirm>().slot = slot;
                    PushConfirmed.gameObject.GetComponent<UnlockItemConfirm>().index = index;
                    PushConfirmed.gameObject.GetComponent<UnlockItemConfirm>().updateObject = base.gameObject;
                    PushConfirmed.gameObject.GetComponent<UnlockItemConfirm>().updateData();
                    push = false;
                    
                }
                else
                {
                    push = true;
                    lastForceSlotName = slotName;
                }


                if (push)
                {
                    clearTable();
                    // Cells use OnEquipItem as their equip action, which resolves the target slot
                    // from lastForceSlotName set just above.
                    for (var i = 0; i < itemList.Length; i++)
                    {
                        var item = itemList[i];
                        var obj = Instantiate(itemCell) as GameObject;
                        // Clones of the cell prefab have their own UIPanel removed, apparently so
                        // that the cells are drawn by the grid's panel.
                        var panel = obj.GetComponent<UIPanel>();
                        if (panel != null)
                        {
                            Destroy(panel);
                        }
                        // Cells are named with their list index, for example the third one gets
                        // "_2" appended.
                        obj.name = itemCell.name + "_" + i;
                        obj.transform.parent = table.transform;
                        obj.transform.localScale = new Vector3(1, 1, 1);
                        obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y,
                                                             0);
                        var tableCell = obj.GetComponent<EquipTableItemCell>();
                        tableCell.manager = this;
                        tableCell.item = item;
                        tableCell.updateData();
                        tableCell.equipAction = OnEquipItem;
                    }
                }
            }


            // The grenade slot has no lock check and no push test: it always clears the grid and
            // rebuilds one cell per grenade type.
            if (slotName == "grenadeSlot")
            {
                clearTable();
                lastForceSlotName = slotName;
                for (var i = 0; i < grenadeList.Length; i++)
                {
                    var item = grenadeList[i];
                    var obj = Instantiate(itemCell) as GameObject;

                    var panel = obj.GetComponent<UIPanel>();
                    if (panel != null)
                    {
                        Destroy(panel);
                    }

                    obj.name = itemCell.name + "_" + i;
                    obj.transform.parent = table.transform;
                    obj.transform.localScale = new Vector3(1, 1, 1);
                    obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y,
                                                         0);
                    var tableCell = obj.GetComponent<EquipTableItemCell>();
                    tableCell.item = item;
                    tableCell.equipAction = OnEquipGrenade;
                    tableCell.manager = this;
                    tableCell.updateData();
                }
            }

            // Bullet-proof and glove cells set no equip action here. Focus is set after the cells
            // are built.
            if (slotName == "bulletProofSlot")
            {
                clearTable();

                for (var i = 0; i < bulletProofList.Length; i++)
                {
                    var item = bulletProofList[i];
                    var obj = Instantiate(characterCell) as GameObject;

                    var panel = obj.GetComponent<UIPanel>();
                    if (panel != null)
                    {
                        Destroy(panel);
                    }

                    obj.transform.parent = table.transform;
                    obj.transform.localScale = new Vector3(1, 1, 1);
                    obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y,
                                                         0);
                    var tableCell = obj.GetComponent<EquipCharacterCell>();
                    tableCell.characterItem = item;
                    tableCell.manager = this;
                    tableCell.updateData();
                }
                lastForceSlotName = slotName;
            }

            if (slotName == "gloveSlot")
            {
                clearTable();

                for (var i = 0; i < gloveList.Length; i++)
                {
                    var item = gloveList[i];
                    var obj = Instantiate(characterCell) as GameObject;

                    var panel = obj.GetComponent<UIPanel>();
                    if (panel != null)
                    {
                        Destroy(panel);
                    }

                    obj.transform.parent = table.transform;
                    obj.transform.localScale = new Vector3(1, 1, 1);
                    obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y,
                                                         0);
                    var tableCell = obj.GetComponent<EquipCharacterCell>();
                    tableCell.characterItem = item;
                    tableCell.manager = this;
                    tableCell.updateData();
                }
                lastForceSlotName = slotName;
            }

            // The golden clip and golden bullet slots each show a single cell for their one
            // configured item.
            if (slotName == "goldenClipSlot")
            {
                clearTable();

                var item = GameSetting.GetInstance().weaponConfiguration.goldenClip;
                var obj = Instantiate(characterCell) as GameObject;

                var panel = obj.GetComponent<UIPanel>();
                if(panel != null){
                    Destroy(panel);
                }

                obj.transform.parent = table.transform;
                obj.transform.localScale = new Vector3(1, 1, 1);
                obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y,
                                                     0);
                var tableCell = obj.GetComponent<EquipCharacterCell>();
                tableCell.characterItem = item;
                tableCell.manager = this;
                tableCell.updateData();
                lastForceSlotName = slotName;
            }

            if (slotName == "goldenBulletSlot")
            {
                clearTable();

                var item = GameSetting.GetInstance().weaponConfiguration.goldenBullet;
                var obj = Instantiate(characterCell) as GameObject;

                var panel = obj.GetComponent<UIPanel>();
                if(panel != null){
                    Destroy(panel);
                }

                obj.transform.parent = table.transform;
                obj.transform.localScale = new Vector3(1, 1, 1);
                obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, 0);
                var tableCell = obj.GetComponent<EquipCharacterCell>();
                tableCell.characterItem = item;
                tableCell.manager = this;
                tableCell.updateData();
                lastForceSlotName = slotName;
            }

            // Runs after any rebuild, including the grenade branch and unrecognised slot names,
            // which leave push true. Disabling a SpringPanel stops a running spring from dragging
            // the panel away from the fixed clip offset and position applied next. The grid is
            // then repositioned and the scroll bar synced to the new content.
            if (push)
            {
                table.transform.parent.gameObject.GetComponent<UIPanel>().Refresh();
                if (panel.gameObject.GetComponent<SpringPanel>() != null)
                {
                    panel.gameObject.GetComponent<SpringPanel>().enabled = false;
                }
                var range = panel.clipRange;
                range.y = -165.6237f;
                panel.clipRange = range;
                var pos = panel.transform.localPosition;
                pos.y = 135.3770f;
                panel.transform.localPosition = pos;
                table.repositionNow = true;
                table.Reposition();
                scrollBar.ForceUpdate();
            }

            Debug.Log("update force:" + lastForceSlotName + " " + slotName + " " + push);
            // The frame moves only when the focus actually changed to slotName, so a locked slot
            // that opened a popup keeps the old highlight. A null gameObject resets the old frame
            // but leaves forceGameObject pointing at it.
            if (lastForceSlotName == slotName)
            {
                if (forceGameObject != null)
                {
                    forceGameObject.GetComponent<UISprite>().spriteName = "equip_frame";
                }
          
                if (gameObject != null)
                {
                    forceGameObject = gameObject;
                    forceGameObject.GetComponent<UISprite>().spriteName = "equip_frame_selected";
                }
            }
            
        }
    }

    /// <summary>
    /// Opens the weapon buy popup at local z -3 and gives it this manager, presumably so it can
    /// call back after a purchase.
    /// </summary>
    public void showBuyConfirm(UserWeapon w)
    {
        var buy = Instantiate(buyConfirmObject) as Transform;
        buy.name = buyConfirmObject.gameObject.name + "_C";
        buy.parent = CameraObject;
        buy.localPosition = new Vector3(0, 0, -3);
        buy.localScale = new Vector3(1, 1, 1);

        buy.gameObject.GetComponent<BuyConfirmLogic>().setWeaponInfo(w);
        buy.gameObject.GetComponent<BuyConfirmLogic>().equipManagerLogic = this;
    }

    /// <summary>
    /// Compares the weapon currently in the focused slot (left) with the candidate (right). Any
    /// focus other than "mainWeaponSlot" uses the second weapon, and the left weapon may be null
    /// when that slot is empty.
    /// </summary>
    public void ShowCompare(UserWeapon weapon)
    {
        UserWeapon leftWeapon = null;
        if (lastForceSlotName == "mainWeaponSlot")
        {
            leftWeapon = GameSetting.GetInstance().mainWeapon;
        }
        else
        {
            leftWeapon = GameSetting.GetInstance().secondWeapon;
        }

        var compareInstance = Instantiate(compareGameObject) as GameObject;
        compareInstance.transform.parent = CameraObject;
        compareInstance.transform.localScale = new Vector3(1, 1, 1);
        compareInstance.transform.localPosition = new Vector3(0, 0, -3);
        compareInstance.GetComponent<EquipWeaponCompareManager>().leftWeapon = leftWeapon;
        compareInstance.GetComponent<EquipWeaponCompareManager>().rightWeapon = weapon;
        compareInstance.GetComponent<EquipWeaponCompareManager>().UpdateData();
    }

    /// <summary>
    /// Opens the luck-of-money view at local z -10, unlike the -5 and -3 of the other popups, and
    /// gives it this object as pushNotificationObject.
    /// </summary>
    public void ShowLuckOfMoney(Resource r)
    {
        var instance = Instantiate(luckOfMoneyGameObject) as GameObject;
        instance.transform.parent = CameraObject;
        instance.transform.localPosition = new Vector3(0,0,-10);
        instance.transform.localScale = new Vector3(1,1,1);
        instance.GetComponent<LuckOfMoneyController>().pushNotificationObject = gameObject;
        instance.GetComponent<LuckOfMoneyController>().resource = r;
        instance.GetComponent<LuckOfMoneyController>().updateData();
    }

    /// <summary>
    /// Builds the category arrays first, because the initial SetForceSlot and later focus changes
    /// iterate them. Only after that does it focus the default slot and draw every slot sprite.
    /// </summary>
    private void Start()
    {
        // One ArrayList is reused: each category is added, copied out to a typed array, then
        // cleared before the next category.
        var list = new ArrayList();
        list.AddRange(GameSetting.GetInstance().weaponConfiguration.bulletProofs);
        bulletProofList = (WeaponConfiguration.ShopItem[])list.ToArray(typeof (WeaponConfiguration.ShopItem));

        list.Clear();
        list.AddRange(GameSetting.GetInstance().weaponConfiguration.gloves);
        gloveList = (WeaponConfiguration.ShopItem[])list.ToArray(typeof (WeaponConfiguration.ShopItem));

        list.Clear();
        // Grenades are listed in a fixed order: normal, high, burn.
        list.Add(GameSetting.GetInstance().weaponConfiguration.normalGrenade);
        list.Add(GameSetting.GetInstance().weaponConfiguration.highGrenade);
        list.Add(GameSetting.GetInstance().weaponConfiguration.burnGrenade);
        grenadeList = (WeaponConfiguration.ShopItem[])list.ToArray(typeof (WeaponConfiguration.ShopItem));

        list.Clear();
        // Item cells appear in this order: health recover, time freeze, head largen, zombie
        // attract target.
        list.Add(GameSetting.GetInstance().weaponConfiguration.healthRecover);
        list.Add(GameSetting.GetInstance().weaponConfiguration.timeFreeze);
        list.Add(GameSetting.GetInstance().weaponConfiguration.headLargen);
        list.Add(GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget);
        itemList = (WeaponConfiguration.ShopItem[])list.ToArray(typeof (WeaponConfiguration.ShopItem));

        list.Clear();

        SetForceSlot(defaultForceGameObject, defaultForceGameObject.name);

        resetWeaponSlotSprite();
        updateItemSprites();
        updateCharacterSprites();
        updateGrenadeSprites();

        Screen.showCursor = true;
    }

    /// <summary>
    /// Lets GameSetting decide whether to equip the character item, then redraws the character
    /// sprites and the top bar. The grid is not refreshed here.
    /// </summary>
    public void tryEquipAutomatic(WeaponConfiguration.ShopItem item)
    {
        GameSetting.GetInstance().tryEquipCharacter(item);
        updateCharacterSprites();
        topBar.SendMessage("updateUserInfo");
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// Redraws the bullet-proof, glove, golden clip and golden bullet icons. Each stays active and
    /// shows "empty" when nothing is equipped.
    /// </summary>
    public void updateCharacterSprites()
    {
        // bulletProofWithId and gloveWithId returning null is treated as "nothing equipped".
        var bulletProof =
            GameSetting.GetInstance().bulletProofWithId(GameSetting.GetInstance().playerConfiguration.bulletProof.itemId);
        if (bulletProof != null)
        {
            bulletProofSprite.gameObject.SetActive(true);
            bulletProofSprite.spriteName = bulletProof.atlasName;
        }
        else
        {
            bulletProofSprite.gameObject.SetActive(true);
            bulletProofSprite.spriteName = "empty";
        }

        var glove = GameSetting.GetInstance().gloveWithId(GameSetting.GetInstance().playerConfiguration.glove.itemId);
        if (glove != null)
        {
            gloveSprite.gameObject.SetActive(true);
            gloveSprite.spriteName = glove.atlasName;
        }
        else
        {
            gloveSprite.gameObject.SetActive(true);
            gloveSprite.spriteName = "empty";
        }

        // Golden clip and golden bullet count as equipped whenever the player's itemId is
        // non-empty; the id itself is not matched against the configuration.
        if (GameSetting.GetInstance().playerConfiguration.goldenClip.itemId.Length > 0)
        {
            goldenClipSprite.gameObject.SetActive(true);
            goldenClipSprite.spriteName = GameSetting.GetInstance().weaponConfiguration.goldenClip.atlasName;
        }
        else
        {
            goldenClipSprite.gameObject.SetActive(true);
            goldenClipSprite.spriteName = "empty";
        }

        if (GameSetting.GetInstance().playerConfiguration.goldenBullet.itemId.Length > 0)
        {
            goldenBulletSprite.gameObject.SetActive(true);
            goldenBulletSprite.spriteName = GameSetting.GetInstance().weaponConfiguration.goldenBullet.atlasName;
        }
        else
        {
            goldenBulletSprite.gameObject.SetActive(true);
            goldenBulletSprite.spriteName = "empty";
        }
        topBar.SendMessage("updateUserInfo");
    }

    /// <summary>
    /// Refreshes every cell and the top bar, item and grenade sprites. Weapon and character sprites
    /// are not covered, so callers that change those redraw them separately.
    /// </summary>
    public void UpdateDataInTable()
    {
        foreach (Transform tableCell in table.transform)
        {
            // Each child of the grid must have an updateData receiver. SendMessage with its
            // default options logs an error when no component handles the message.
            tableCell.gameObject.SendMessage("updateData");
        }

        topBar.SendMessage("updateUserInfo");
        
        updateItemSprites();
        updateGrenadeSprites();
    }

    /// <summary>
    /// Matches the equipped grenade id against the three configured grenades. A match shows that
    /// grenade's icon and its pack count; anything else shows "empty" with a count of -1.
    /// </summary>
    public void updateGrenadeSprites()
    {
        var equipSlot = GameSetting.GetInstance().playerConfiguration.grenade;
        if (equipSlot.itemId == GameSetting.GetInstance().weaponConfiguration.normalGrenade.id)
        {
            greneradeNumController.setNum(GameSetting.GetInstance().getPackItemNum(equipSlot.itemId));
            grenadeSprite.gameObject.SetActive(true);
            grenadeSprite.spriteName = GameSetting.GetInstance().weaponConfiguration.normalGrenade.atlasName;
        }
        else if (equipSlot.itemId == GameSetting.GetInstance().weaponConfiguration.highGrenade.id)
        {
            greneradeNumController.setNum(GameSetting.GetInstance().getPackItemNum(equipSlot.itemId));
            grenadeSprite.gameObject.SetActive(true);
            grenadeSprite.spriteName = GameSetting.GetInstance().weaponConfiguration.highGrenade.atlasName;
        }
        else if (equipSlot.itemId == GameSetting.GetInstance().weaponConfiguration.burnGrenade.id)
        {
            greneradeNumController.setNum(GameSetting.GetInstance().getPackItemNum(equipSlot.itemId));
            grenadeSprite.gameObject.SetActive(true);
            grenadeSprite.spriteName = GameSetting.GetInstance().weaponConfiguration.burnGrenade.atlasName;
        }
        else
        {
            greneradeNumController.setNum(-1);
            grenadeSprite.gameObject.SetActive(true);
            grenadeSprite.spriteName = "empty";
        }
        
        topBar.SendMessage("updateUserInfo");
    }

    /// <summary>
    /// Redraws each item slot icon and counter from playerConfiguration.itemSlots. A null slot is
    /// skipped and leaves its UI as it was.
    /// </summary>
    public void updateItemSprites()
    {
        for (var i = 0; i < GameSetting.GetInstance().playerConfiguration.itemSlots.Length; i++)
        {

            var itemSlot = GameSetting.GetInstance().playerConfiguration.itemSlots[i];
            if(itemSlot != null){
            // Resolves the slot's itemId to one of the four configured items. For example, a slot
            // holding the time freeze id gets timeFreeze, so its sprite becomes
            // timeFreeze.atlasName and its counter shows the pack count for that id.
            var item = default(WeaponConfiguration.ShopItem);
            if (itemSlot.itemId == GameSetting.GetInstance().weaponConfiguration.headLargen.id)
            {
                item = GameSetting.GetInstance().weaponConfiguration.headLargen;
            }
    
            if (itemSlot.itemId == GameSetting.GetInstance().weaponConfiguration.healthRecover.id)
            {
                item = GameSetting.GetInstance().weaponConfiguration.healthRecover;
            }

            if (itemSlot.itemId == GameSetting.GetInstance().weaponConfiguration.timeFreeze.id)
            {
                item = GameSetting.GetInstance().weaponConfiguration.timeFreeze;
            }
            
            if (itemSlot.itemId == GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget.id)
            {
                item = GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget;
            }
            
            if (item != null)
            {
                items[i].gameObject.SetActive(true);
                // The sprite name is compared first so an unchanged sprite is not reassigned.
                if (items[i].spriteName != item.atlasName)
                {
                    items[i].spriteName = item.atlasName;
                }
            }

            // Lock takes priority over the item sprite. A locked slot shows "lock" with
            // ScaleToFitBound enabled, while its counter still reflects any matched item.
            if (itemSlot.unlockState <= 0)
            {
                items[i].gameObject.GetComponent<ScaleToFitBound>().enabled = true;
                items[i].gameObject.SetActive(true);
                if (items[i].spriteName != "lock")
                {
                    items[i].spriteName = "lock";
                }
            }
            else if(item == null)
            {
                items[i].gameObject.SetActive(true);
                items[i].spriteName = "empty";
            }

            Debug.Log("slot.unlockState:"+itemSlot.unlockState);
            if (item == null)
            {
                itemsNumController[i].setNum(-1);
            }
            else
            {
                itemsNumController[i].setNum(GameSetting.GetInstance().getPackItemNum(item.id));
            }
            }
        }
        topBar.SendMessage("updateUserInfo");
    }

    /// <summary>
    /// An index of 0 or more focuses itemSlots[index] under the name "item(index+1)Slot"; for example, 2
    /// gives "item3Slot". Other values refresh and focus the secondary weapon slot.
    /// </summary>
    public void updateUnlockItemSlotForce(int index)
    {
        if (index >= 0)
        {
            SetForceSlot(itemSlots[index], "item" + (index + 1) + "Slot");
        }
        else
        {
            // Redrawing the weapon sprites first replaces the second slot's lock icon once
            // rightWeapon is unlocked. If it is still locked, SetForceSlot opens the unlock popup
            // again.
            resetWeaponSlotSprite();
            SetForceSlot(secondWeaponSlot, "secondWeaponSlot");
        }
    }
}
