/*
 * Lists what the shop and equip screens sell. There are item entries priced in money, or in cash
 * when isCash is set, and bank packs bought for real money that each add to one of the two
 * currencies. All entries are fixed when the object is constructed.
 */
using System.Collections.Generic;

// What the shop and the equip screen sell.
public class WeaponConfiguration
{
    /// <summary>
    /// An item for sale. Its id is the key whose owned count the shop cells look up, and atlasName
    /// names its sprite.
    /// </summary>
    public class ShopItem
    {
        public string id;
        public string atlasName;
        public string name;
        /// <summary>
        /// The price is read in the currency that isCash chooses. For example, 1500 for Light Vest
        /// is money and 30 for Heavy Armour is cash.
        /// </summary>
        public int price;
        public bool isCash;
    }

    /// <summary>
    /// A bank pack. Its price is display text that is never computed, and amount is the quantity
    /// the pack's name shows.
    /// </summary>
    public class Payment
    {
        public string sku;
        /// <summary>
        /// Every pack listed here leaves this true.
        /// </summary>
        public bool isAvailable = true;
        public string name;
        public string price;
        public int amount;
        /// <summary>
        /// Matches the label: gold packs leave it false and cash packs set it.
        /// </summary>
        public bool isCash;
    }

    /// <summary>
    /// Both this list and the gloves list have three tiers. The first two tiers cost money and the
    /// third costs cash.
    /// </summary>
    public List<ShopItem> bulletProofs = new List<ShopItem>
    {
        new ShopItem { id = "bulletproof_1", atlasName = "bulletproof_1", name = "Light Vest", price = 1500 },
        new ShopItem { id = "bulletproof_2", atlasName = "bulletproof_2", name = "Combat Vest", price = 4000 },
        new ShopItem { id = "bulletproof_3", atlasName = "bulletproof_3", name = "Heavy Armour", price = 30, isCash = true }
    };

    public List<ShopItem> gloves = new List<ShopItem>
    {
        new ShopItem { id = "glove_1", atlasName = "glove_1", name = "Leather Gloves", price = 1000 },
        new ShopItem { id = "glove_2", atlasName = "glove_2", name = "Tactical Gloves", price = 3000 },
        new ShopItem { id = "glove_3", atlasName = "glove_3", name = "Power Gloves", price = 25, isCash = true }
    };

    /// <summary>
    /// Single items bought one at a time. burnGrenade, timeFreeze and both golden items are priced
    /// in cash, and the rest in money.
    /// </summary>
    public ShopItem normalGrenade = new ShopItem { id = "grenade_normal", atlasName = "grenade_normal", name = "Grenade", price = 200 };
    public ShopItem highGrenade = new ShopItem { id = "grenade_high", atlasName = "grenade_high", name = "High Grenade", price = 500 };
    public ShopItem burnGrenade = new ShopItem { id = "grenade_burn", atlasName = "grenade_burn", name = "Fire Grenade", price = 3, isCash = true };
    public ShopItem healthRecover = new ShopItem { id = "health_recover", atlasName = "health_recover", name = "Medkit", price = 300 };
    public ShopItem timeFreeze = new ShopItem { id = "time_freeze", atlasName = "time_freeze", name = "Time Freeze", price = 5, isCash = true };
    public ShopItem headLargen = new ShopItem { id = "head_largen", atlasName = "head_largen", name = "Big Head", price = 400 };
    public ShopItem zombieAttractTarget = new ShopItem { id = "zombie_attract", atlasName = "zombie_attract", name = "Zombie Bait", price = 600 };
    public ShopItem goldenClip = new ShopItem { id = "golden_clip", atlasName = "golden_clip", name = "Golden Clip", price = 50, isCash = true };
    public ShopItem goldenBullet = new ShopItem { id = "golden_bullet", atlasName = "golden_bullet", name = "Golden Bullet", price = 80, isCash = true };

    // Money packs first, then the cash packs five rows down.
    public Payment[] payments =
    {
        new Payment { sku = "gold_1", name = "5,000 Gold", price = "$0.99", amount = 5000 },
        new Payment { sku = "gold_2", name = "30,000 Gold", price = "$4.99", amount = 30000 },
        new Payment { sku = "gold_3", name = "70,000 Gold", price = "$9.99", amount = 70000 },
        new Payment { sku = "gold_4", name = "160,000 Gold", price = "$19.99", amount = 160000 },
        new Payment { sku = "gold_5", name = "450,000 Gold", price = "$49.99", amount = 450000 },
        new Payment { sku = "cash_1", name = "20 Cash", price = "$0.99", amount = 20, isCash = true },
        new Payment { sku = "cash_2", name = "120 Cash", price = "$4.99", amount = 120, isCash = true },
        new Payment { sku = "cash_3", name = "260 Cash", price = "$9.99", amount = 260, isCash = true },
        new Payment { sku = "cash_4", name = "560 Cash", price = "$19.99", amount = 560, isCash = true },
        new Payment { sku = "cash_5", name = "1,500 Cash", price = "$49.99", amount = 1500, isCash = true }
    };
}
