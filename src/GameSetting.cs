/*
 * A singleton created on first use that holds the player's money, cash, pack counts and slots, the
 * shop configuration and the weapon list. Every purchase goes through pay. pay either deducts the
 * price and returns null, or returns the shortfall and changes nothing. Only on null do callers
 * grant the weapon, item, character piece or slot unlock. OnPaySuccess credits real-money packs by
 * SKU.
 */
using System.Collections.Generic;

// The game's model: the player's configuration, what is sold, and buying with in-game money.
public class GameSetting
{
    private static GameSetting instance;

    public PlayerConfiguration playerConfiguration = new PlayerConfiguration();
    public WeaponConfiguration weaponConfiguration = new WeaponConfiguration();
    public WordManager wordManager = new WordManager();
    /// <summary>
    /// The pistol is free and owned from the start; every other weapon starts unowned.
    /// </summary>
    public List<UserWeapon> weapons = new List<UserWeapon>
    {
        new UserWeapon { name = "pistol", price = 0, owned = true },
        new UserWeapon { name = "uzi", price = 1200 },
        new UserWeapon { name = "shotgun", price = 2500 },
        new UserWeapon { name = "ak47", price = 5000 },
        new UserWeapon { name = "sniper", price = 9000 },
        new UserWeapon { name = "minigun", price = 20000 }
    };
    public UserWeapon mainWeapon;
    public UserWeapon secondWeapon;
    public bool notShowFirstPurchaseBonusThisSession = true;

    public static GameSetting GetInstance()
    {
        if (instance == null)
        {
            instance = new GameSetting();
            // The main weapon starts as the first list entry, the pistol, and the second weapon
            // stays null. Weapon cells compare against both by reference.
            instance.mainWeapon = instance.weapons[0];
        }
        return instance;
    }

    public WeaponConfiguration.ShopItem bulletProofWithId(string id)
    {
        return weaponConfiguration.bulletProofs.Find(i => i.id == id);
    }

    public WeaponConfiguration.ShopItem gloveWithId(string id)
    {
        return weaponConfiguration.gloves.Find(i => i.id == id);
    }

    public int getPackItemNum(string id)
    {
        int num;
        // TryGetValue leaves num at 0 for an unknown id, so items never bought count as 0.
        playerConfiguration.packItems.TryGetValue(id, out num);
        return num;
    }

    // The player slot that armour, a glove, the golden clip or the golden bullet goes into.
    public EquipSlot characterSlot(WeaponConfiguration.ShopItem item)
    {
        // Checks the armour list, then the glove list, then the golden clip. Any other item falls
        // through to the golden bullet slot.
        if (bulletProofWithId(item.id) != null)
        {
            return playerConfiguration.bulletProof;
        }
        if (gloveWithId(item.id) != null)
        {
            return playerConfiguration.glove;
        }
        if (item.id == weaponConfiguration.goldenClip.id)
        {
            return playerConfiguration.goldenClip;
        }
        return playerConfiguration.goldenBullet;
    }

    public void equipCharacter(WeaponConfiguration.ShopItem item)
    {
        characterSlot(item).itemId = item.id;
    }

    public void tryEquipCharacter(WeaponConfiguration.ShopItem item)
    {
        var slot = characterSlot(item);
        // "" is EquipSlot's default, so this fills only a slot that holds nothing and never
        // replaces a choice.
        if (slot.itemId == "")
        {
            slot.itemId = item.id;
        }
    }

    public void equipGrenade(WeaponConfiguration.ShopItem item)
    {
        playerConfiguration.grenade.itemId = item.id;
    }

    public void equipItem(WeaponConfiguration.ShopItem item, int index)
    {
        playerConfiguration.itemSlots[index].itemId = item.id;
    }

    // Takes the price from money or cash; returns what is short, or null when paid.
    public Resource pay(int price, bool isCash)
    {
        // Example: with money 1000 and a price of 1200, pay returns a shortfall of 200 with isCash
        // false, and money is unchanged. A price equal to the balance is paid and leaves 0.
        var have = isCash ? playerConfiguration.cash : playerConfiguration.money;
        if (have < price)
        {
            return new Resource { isCash = isCash, amount = price - have };
        }
        if (isCash)
        {
            playerConfiguration.cash -= price;
        }
        else
        {
            playerConfiguration.money -= price;
        }
        return null;
    }

    public Resource buyWeapon(UserWeapon weapon)
    {
        var r = pay(weapon.price, false);
        if (r == null)
        {
            weapon.owned = true;
        }
        return r;
    }

    public Resource buyItem(WeaponConfiguration.ShopItem item)
    {
        var r = pay(item.price, item.isCash);
        if (r == null)
        {
            // Items stack: each purchase adds one to the count, while buyCharacter below sets the
            // count to 1.
            playerConfiguration.packItems[item.id] = getPackItemNum(item.id) + 1;
        }
        return r;
    }

    public Resource buyCharacter(WeaponConfiguration.ShopItem item)
    {
        var r = pay(item.price, item.isCash);
        if (r == null)
        {
            playerConfiguration.packItems[item.id] = 1;
        }
        return r;
    }

    public Resource unlockSlot(EquipSlot slot, int price)
    {
        // Slot unlocks are always charged in cash.
        var r = pay(price, true);
        if (r == null)
        {
            slot.unlockState = 1;
        }
        return r;
    }

    // A real-money payment went through: credit its pack and mark the player as paying.
    public void OnPaySuccess(string sku)
    {
        // The loop does not stop at the first match, so every payment entry with this SKU is
        // credited. An unknown SKU credits nothing, but the player is still marked as paying.
        foreach (var p in weaponConfiguration.payments)
        {
            if (p.sku == sku)
            {
                if (p.isCash)
                {
                    playerConfiguration.cash += p.amount;
                }
                else
                {
                    playerConfiguration.money += p.amount;
                }
            }
        }
        playerConfiguration.isRMBPlayer = true;
    }
}
