/*
 * Holds the player's equipment slots, settings, both currencies and owned item counts, set to the
 * values a new player starts with.
 */
using System.Collections.Generic;

public class PlayerConfiguration
{
    /// <summary>
    /// Only the first of the four item slots keeps EquipSlot's default unlock state. The other
    /// three start at 0, and so does rightWeapon.
    /// </summary>
    public EquipSlot[] itemSlots =
    {
        new EquipSlot(), new EquipSlot { unlockState = 0 }, new EquipSlot { unlockState = 0 }, new EquipSlot { unlockState = 0 }
    };
    public EquipSlot grenade = new EquipSlot();
    public EquipSlot bulletProof = new EquipSlot();
    public EquipSlot glove = new EquipSlot();
    public EquipSlot goldenClip = new EquipSlot();
    public EquipSlot goldenBullet = new EquipSlot();
    public EquipSlot rightWeapon = new EquipSlot { unlockState = 0 };

    public bool isRMBPlayer;
    public bool isSoundOn = true;
    public bool isMusicOn = true;
    public double sensitivity = 0.3;

    public int money = 2000;
    public int cash = 10;
    // Owned count by item id: consumables count up, gear is 1 once bought.
    public Dictionary<string, int> packItems = new Dictionary<string, int>();
}
