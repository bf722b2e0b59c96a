/*
 * Exercises the equipment screen by building it in code. Fresh resets the engine host and the
 * game-setting singleton to a known loadout. Build wires an EquipManagerLogic with reflection-made
 * prefabs and slot sprites, and Equip runs one frame after that. Click delivers OnClick from
 * inside a frame through a one-shot MonoBehaviour. Build sets the static grid, cam and screen
 * fields that Cells, Dlg and Ok read, so a screen must be built before those helpers are used.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EquipTests
{
    /// <summary>
    /// Gives every test the same start: new player and weapon configurations, only weapons with
    /// price 0 owned, weapons[0] as main weapon with no second weapon, and the first-purchase bonus
    /// turned off for the session. Tests adjust money, items or ownership on the returned instance
    /// before calling Equip.
    /// </summary>
    internal static GameSetting Fresh()
    {
        EngineHost.Reset();
        var gs = GameSetting.GetInstance();
        gs.playerConfiguration = new PlayerConfiguration();
        gs.weaponConfiguration = new WeaponConfiguration();
        // Ownership comes from price alone, so a weapon priced 0 is owned and any priced weapon
        // starts unowned, which is why BuyFromCells can buy cell 1.
        foreach (var w in gs.weapons) w.owned = w.price == 0;
        gs.mainWeapon = gs.weapons[0];
        gs.secondWeapon = null;
        gs.notShowFirstPurchaseBonusThisSession = true;
        return gs;
    }

    // A prefab: T on a root with a button child per On* method, a child per UISprite/UILabel/...Mark field.
    internal static T Prefab<T>() where T : MonoBehaviour
    {
        var go = Go(typeof(T).Name);
        var c = go.AddComponent<T>();
        // Only non-public instance methods declared on T itself are scanned, so inherited or
        // public On* handlers get no button child.
        foreach (var m in typeof(T).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            if (m.Name.StartsWith("On")) Btn(go, m.Name);
        foreach (var f in typeof(T).GetFields())
        {
            // Button fields are resolved to the child made by the method loop: for a field named
            // buyButton, n.Substring(1, 9 - 7) is "uy", giving "OnBuy". A Button field with no
            // matching OnX method makes Find return null, and .gameObject then throws.
            var n = f.Name;
            // Sprite and label fields get a new active child carrying that component. Mark fields
            // and the field named loading get an inactive child, so tests can watch them being
            // switched on.
            if (f.FieldType == typeof(UISprite) || f.FieldType == typeof(UILabel))
                f.SetValue(c, Go(n, go.transform).AddComponent(f.FieldType));
            else if (n.EndsWith("Button"))
                f.SetValue(c, go.transform.Find("On" + char.ToUpper(n[0]) + n.Substring(1, n.Length - 7)).gameObject);
            else if (n.EndsWith("Mark") || n == "loading")
                f.SetValue(c, Go(n, go.transform, false));
        }
        return c;
    }

    /// <summary>
    /// Wraps TestWorld.Go with an initial active state. An inactive object is used for marks that
    /// start hidden.
    /// </summary>
    internal static GameObject Go(string n, Transform p = null, bool on = true)
    {
        var g = TestWorld.Go(n, p);
        g.SetActive(on);
        return g;
    }

    /// <summary>
    /// The child is named after the handler and its UIButtonMessage targets the parent with that
    /// function name. Click(component, "OnX") can therefore find it by name and route the message
    /// back to the handler.
    /// </summary>
    internal static GameObject Btn(GameObject target, string fn)
    {
        var m = TestWorld.Add<UIButtonMessage>(Go(fn, target.transform));
        m.target = target;
        m.functionName = fn;
        return m.gameObject;
    }

    // NGUI clicks from its camera's Update, inside a frame.
    internal static void Click(Component c, string child)
    {
        // Looks up a direct child by name; a missing child makes Find return null and the
        // .gameObject access throws.
        var go = c.transform.Find(child).gameObject;
        // A new object named UICamera gets a Clicker. Its Update sends OnClick once and then
        // destroys the object, so the single frame run next delivers exactly one click.
        Go("UICamera").AddComponent<Clicker>().act = () => go.SendMessage("OnClick");
        EngineHost.RunFrames(1);
    }

    class Clicker : MonoBehaviour { public System.Action act; void Update() { act(); Destroy(gameObject); } }

    /// <summary>
    /// Set by Build and then read by Cells and Dlg. They keep pointing at the last built screen
    /// until Build runs again, which is how CompareDetailAndBack reaches the screen rebuilt by a
    /// level load.
    /// </summary>
    internal static Transform grid, cam;
    static EquipManagerLogic screen;
    /// <summary>
    /// The true argument includes inactive cells, so cells hidden by the table still count.
    /// </summary>
    internal static T[] Cells<T>() where T : Component { return grid.gameObject.GetComponentsInChildren<T>(true); }
    /// <summary>
    /// Dialogs are looked for under the screen's camera transform, and GetComponentInChildren
    /// without arguments returns only active components. When two dialogs of one type are open,
    /// this returns the first one.
    /// </summary>
    internal static T Dlg<T>() where T : Component { return cam.GetComponentInChildren<T>(); }
    /// <summary>
    /// Confirms the first open dialog of type T by clicking its OnOK button child.
    /// </summary>
    internal static void Ok<T>() where T : Component { Click(Dlg<T>(), "OnOK"); }

    /// <summary>
    /// Build plus one frame, so frame-driven setup on the screen has run before a test asserts.
    /// </summary>
    static EquipManagerLogic Equip()
    {
        var e = Build();
        EngineHost.RunFrames(1);
        return e;
    }

    /// <summary>
    /// The root stays inactive until every reference is assigned, so the screen is only activated
    /// once fully wired. It also sets the static screen, cam and grid fields.
    /// </summary>
    static EquipManagerLogic Build()
    {
        var go = Go("EquipUI");
        go.SetActive(false);
        var e = screen = TestWorld.Add<EquipManagerLogic>(go);
        e.CameraObject = cam = Go("Camera").transform;
        e.panel = TestWorld.Add<UIPanel>(Go("Panel"));
        e.table = TestWorld.Add<UIGrid>(Go("Table", e.panel.transform));
        grid = e.table.transform;
        e.scrollBar = TestWorld.Add<UIScrollBar>(Go("ScrollBar"));
        e.topBar = Prefab<TopBarLogic>().gameObject;
        e.weaponCell = Prefab<EquipTableWeaponCell>().gameObject;
        e.itemCell = Prefab<EquipTableItemCell>().gameObject;
        e.characterCell = Prefab<EquipCharacterCell>().gameObject;
        e.buyConfirmObject = Prefab<BuyConfirmLogic>().transform;
        e.itemBuyConfirm = Prefab<ShopItemBuyConfirm>().transform;
        e.characterBuyConfirm = Prefab<ShopCharacterBuyConfirm>().transform;
        e.unlockItemSlotConfirm = Prefab<UnlockItemConfirm>().transform;
        e.compareGameObject = Prefab<EquipWeaponCompareManager>().gameObject;
        e.luckOfMoneyGameObject = Prefab<LuckOfMoneyController>().gameObject;
        // Each public field ending in Sprite gets a slot named by replacing Sprite with Slot. For
        // example grenadeSprite maps to grenadeSlot, which is the name tests click. Slot returns
        // the icon sprite, whose parent is the clickable slot.
        foreach (var f in typeof(EquipManagerLogic).GetFields().Where(f => f.Name.EndsWith("Sprite")))
            f.SetValue(e, Slot(e, f.Name.Replace("Sprite", "Slot")));
        // Item slots are named item1Slot to item4Slot. itemSlots holds the slot objects, which are
        // the parents of the item icons.
        e.items = Enumerable.Range(1, 4).Select(i => Slot(e, "item" + i + "Slot")).ToArray();
        e.itemSlots = e.items.Select(s => s.transform.parent.gameObject).ToArray();
        // Each item icon gets a ScaleToFitBound and its own EquipItemNumController, index-matched
        // to items.
        e.itemsNumController = e.items.Select(s => { s.gameObject.AddComponent<ScaleToFitBound>(); return Prefab<EquipItemNumController>(); }).ToArray();
        e.greneradeNumController = Prefab<EquipItemNumController>();
        // The second weapon slot and the default focus object are the slot parents of the second
        // and main weapon icons.
        e.secondWeaponSlot = e.secondWeaponSprite.transform.parent.gameObject;
        e.defaultForceGameObject = e.mainWeaponSprite.transform.parent.gameObject;
        // These buttons sit on the screen root, so Click(screen, "OnBack") and Click(screen,
        // "OnShowDetialWeapon") reach the manager's handlers.
        Btn(go, "OnShowDetialWeapon");
        Btn(go, "OnBack");
        go.SetActive(true);
        return e;
    }

    /// <summary>
    /// A slot has a frame sprite, an EquipSlotButton pointing back at the manager, and an "icon"
    /// child. The test returns the icon and checks the frame's sprite name changing when the slot
    /// is selected.
    /// </summary>
    static UISprite Slot(EquipManagerLogic e, string name)
    {
        var s = Go(name, e.transform);
        TestWorld.Add<UISprite>(s).spriteName = "equip_frame";
        TestWorld.Add<EquipSlotButton>(s).manager = e;
        return TestWorld.Add<UISprite>(Go("icon", s.transform));
    }

    /// <summary>
    /// Opening shows six weapon cells and focuses mainWeaponSlot. Counts come from packItems: 2 for
    /// the item in slot 0 and 3 for the grenade. The count controller of item slot 1, which holds
    /// no item, is hidden, and the top bar shows the player's money.
    /// </summary>
    [Fact]
    public void OpenShowsSlotsAndMoney()
    {
        var pc = Fresh().playerConfiguration;
        pc.money = 1234;
        pc.itemSlots[0].itemId = "health_recover";
        pc.packItems["health_recover"] = 2;
        pc.grenade.itemId = "grenade_normal";
        pc.packItems["grenade_normal"] = 3;
        var e = Equip();
        Assert.Equal(6, Cells<EquipTableWeaponCell>().Length);
        Assert.Equal("mainWeaponSlot", e.lastForceSlotName);
        Assert.Equal("pistol lock health_recover lock grenade_normal empty empty", string.Join(" ", new[] {
            e.mainWeaponSprite, e.secondWeaponSprite, e.items[0], e.items[1], e.grenadeSprite, e.bulletProofSprite, e.goldenBulletSprite }.Select(s => s.spriteName)));
        Assert.Equal("2", e.itemsNumController[0].label.text);
        Assert.False(e.itemsNumController[1].gameObject.activeSelf);
        Assert.Equal("3", e.greneradeNumController.label.text);
        Assert.Equal("1234", e.topBar.GetComponent<TopBarLogic>().moneyLabel.text);
    }

    /// <summary>
    /// Clicking a slot replaces the table with that slot's category and marks the slot frame as
    /// selected. The grenade slot gives three item cells, the glove slot three character cells, and
    /// the golden clip slot a single cell.
    /// </summary>
    [Fact]
    public void ClickedSlotFillsTable()
    {
        Fresh();
        var e = Equip();
        Click(e, "grenadeSlot");
        Assert.Equal(new[] { "grenade_normal", "grenade_high", "grenade_burn" }, Cells<EquipTableItemCell>().Select(c => c.item.id));
        Assert.Equal("equip_frame_selected", e.transform.Find("grenadeSlot").GetComponent<UISprite>().spriteName);
        Click(e, "gloveSlot");
        Assert.Equal(new[] { "glove_1", "glove_2", "glove_3" }, Cells<EquipCharacterCell>().Select(c => c.characterItem.id));
        Click(e, "goldenClipSlot");
        Assert.Equal("golden_clip", Cells<EquipCharacterCell>().Single().characterItem.id);
    }

    /// <summary>
    /// Cell indices follow table order. Weapon cell 2 is the weapon the test marks owned, item cell
    /// 1 is filled from packItems, and character cell 1 is bulletproof_2, which then shows its
    /// equipped mark.
    /// </summary>
    [Fact]
    public void EquipFromCells()
    {
        var gs = Fresh();
        gs.weapons[2].owned = true;
        gs.playerConfiguration.packItems["time_freeze"] = 2;
        gs.playerConfiguration.packItems["bulletproof_2"] = 1;
        var e = Equip();
        Click(Cells<EquipTableWeaponCell>()[2], "OnEquip");
        Assert.Equal("shotgun", e.mainWeaponSprite.spriteName);
        Click(e, "item1Slot");
        Click(Cells<EquipTableItemCell>()[1], "OnEquip");
        Assert.Equal("time_freeze", e.items[0].spriteName);
        Click(e, "bulletProofSlot");
        Click(Cells<EquipCharacterCell>()[1], "OnEquip");
        Assert.Equal("bulletproof_2", e.bulletProofSprite.spriteName);
        Assert.True(Cells<EquipCharacterCell>()[1].equippedMark.activeSelf);
    }

    /// <summary>
    /// Buys a weapon, an item and a character item, confirming each in its own dialog type. The
    /// three purchases together bring money from 5000 down to 1900, and the bought bulletproof goes
    /// straight into its slot.
    /// </summary>
    [Fact]
    public void BuyFromCells()
    {
        var gs = Fresh();
        gs.playerConfiguration.money = 5000;
        var e = Equip();
        Click(Cells<EquipTableWeaponCell>()[1], "OnBuy");
        Ok<BuyConfirmLogic>();
        Assert.True(Cells<EquipTableWeaponCell>()[1].equipButton.activeSelf);
        Click(e, "item1Slot");
        Click(Cells<EquipTableItemCell>()[2], "OnBuy");
        Ok<ShopItemBuyConfirm>();
        Assert.Equal("1", Cells<EquipTableItemCell>()[2].numLabel.text);
        Click(e, "bulletProofSlot");
        Click(Cells<EquipCharacterCell>()[0], "OnBuy");
        Ok<ShopCharacterBuyConfirm>();
        Assert.Equal("bulletproof_1", e.bulletProofSprite.spriteName);
        Assert.Equal("1900", e.topBar.GetComponent<TopBarLogic>().moneyLabel.text);
    }

    /// <summary>
    /// Empty levels are registered for menu and WeaponDetial, while loading equip runs Build. Level
    /// loads therefore replace the static screen, cam and grid. The first comparison, with the main
    /// slot focused, shows pistol on the left and ak47 on the right.
    /// </summary>
    [Fact]
    public void CompareDetailAndBack()
    {
        var gs = Fresh();
        foreach (var l in new[] { "menu", "WeaponDetial" }) EngineHost.RegisterLevel(l, () => { });
        EngineHost.RegisterLevel("equip", () => Build());
        Application.LoadLevel("menu");
        LevelController.GetInstance().loadLevel("equip");
        EngineHost.RunFrames(1);
        gs.playerConfiguration.rightWeapon.unlockState = 1;
        gs.secondWeapon = gs.weapons[1];
        Click(Cells<EquipTableWeaponCell>()[3], "OnCompare");
        var c = Dlg<EquipWeaponCompareManager>();
        Assert.Equal(new[] { "pistol", "ak47" }, new[] { c.leftIcon.spriteName, c.rightIcon.spriteName });
        Click(screen, "secondWeaponSlot");
        Click(Cells<EquipTableWeaponCell>()[3], "OnCompare");
        // The first compare dialog is still open under the camera, so Last() picks the dialog made
        // after focusing the second weapon slot.
        Assert.Equal("uzi", cam.GetComponentsInChildren<EquipWeaponCompareManager>().Last().leftIcon.spriteName);
        Click(screen, "OnShowDetialWeapon");
        Assert.Equal("WeaponDetial", Application.loadedLevelName);
        // Going back reloads equip, which calls Build again, so screen refers to the new screen
        // before OnBack is clicked.
        LevelController.GetInstance().backLastLevel();
        EngineHost.RunFrames(1);
        Click(screen, "OnBack");
        Assert.Equal("menu", Application.loadedLevelName);
    }

    /// <summary>
    /// Item slot 0 starts locked and there are 15 cash. Clicking item4Slot offers the next locked
    /// slot in order: the first confirm unlocks and focuses item1Slot, and the next dialog carries
    /// index 1 for item2Slot. The second weapon slot uses index -1. By the fourth unlock the cash
    /// no longer covers it, so item slot 2 stays locked and the LuckOfMoney dialog text mentions
    /// cash.
    /// </summary>
    [Fact]
    public void LockedSlotsUnlockInOrder()
    {
        var pc = Fresh().playerConfiguration;
        pc.itemSlots[0].unlockState = 0;
        pc.cash = 15;
        var e = Equip();
        Click(e, "item4Slot");
        Ok<UnlockItemConfirm>();
        Assert.Equal("item1Slot", e.lastForceSlotName);
        Click(e, "item4Slot");
        Assert.Equal(1, Dlg<UnlockItemConfirm>().index);
        Ok<UnlockItemConfirm>();
        Assert.Equal("item2Slot", e.lastForceSlotName);
        Assert.Equal("empty", e.items[1].spriteName);
        Click(e, "secondWeaponSlot");
        Assert.Equal(-1, Dlg<UnlockItemConfirm>().index);
        Ok<UnlockItemConfirm>();
        Assert.Equal("secondWeaponSlot", e.lastForceSlotName);
        Assert.Equal("empty", e.secondWeaponSprite.spriteName);
        Click(e, "item3Slot");
        Ok<UnlockItemConfirm>();
        Assert.Equal(0, pc.itemSlots[2].unlockState);
        Assert.Contains("cash", Dlg<LuckOfMoneyController>().label.text);
    }

    /// <summary>
    /// With 100 money a weapon purchase opens the LuckOfMoney dialog. Its OK sets transmitObject to
    /// "bank", shows the top-bar loading mark, and after 15 frames the shop level is loaded. A
    /// short golden-bullet purchase on a rebuilt screen leads to "bank_cash" instead.
    /// </summary>
    [Fact]
    public void MoneyShortGoesToBank()
    {
        var gs = Fresh();
        gs.playerConfiguration.money = 100;
        EngineHost.RegisterLevel("shop", () => { });
        var e = Equip();
        Click(Cells<EquipTableWeaponCell>()[1], "OnBuy");
        Ok<BuyConfirmLogic>();
        Ok<LuckOfMoneyController>();
        Assert.Equal("bank", LevelController.GetInstance().transmitObject);
        Assert.True(e.topBar.GetComponent<TopBarLogic>().loading.activeSelf);
        EngineHost.RunFrames(15);
        Assert.Equal("shop", Application.loadedLevelName);
        e = Equip();
        Click(e, "goldenBulletSlot");
        Click(Cells<EquipCharacterCell>()[0], "OnBuy");
        Ok<ShopCharacterBuyConfirm>();
        Ok<LuckOfMoneyController>();
        Assert.Equal("bank_cash", LevelController.GetInstance().transmitObject);
    }
}
