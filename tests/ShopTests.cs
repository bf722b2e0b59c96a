/*
 * Exercises the shop screen end to end. Build wires a ShopManagerLogic onto a deactivated object,
 * giving it prefab cells, confirm dialogs and one button sprite per matching field, then activates
 * it. Shop runs one frame so start-up has finished before anything is checked. Each test begins
 * with Fresh, switches tabs and buys through Click and the confirm helpers, then checks the listed
 * cells, labels, player data and panel scroll offsets. Whether a bank payment succeeds comes from
 * the static Billing test flag, so the test that sets it must also reset it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static EquipTests;

public class ShopTests
{
    static ShopManagerLogic Build()
    {
        var go = Go("ShopUI");
        go.SetActive(false);
        var s = TestWorld.Add<ShopManagerLogic>(go);
        s.topBar = Prefab<TopBarLogic>();
        s.panel = TestWorld.Add<UIPanel>(Go("Panel"));
        s.grid = TestWorld.Add<UIGrid>(Go("Grid", s.panel.transform));
        s.characterCell = Prefab<ShopCharacterCell>().transform;
        s.itemCell = Prefab<ShopItemCell>().transform;
        s.bankCell = Prefab<ShopBankItemCell>().transform;
        s.shopCharacterBuyConfirm = Prefab<ShopCharacterBuyConfirm>().transform;
        s.shopItemBuyConfirm = Prefab<ShopItemBuyConfirm>().transform;
        s.shopBankBuyConfirm = Prefab<ShopBankBuyConfirm>().transform;
        s.luckOfMoneyGameObject = Prefab<LuckOfMoneyController>().gameObject;
        s.camera = cam = Go("Camera").transform;
        grid = s.grid.transform;
        // Every public field whose name ends in BtnSprite gets a sprite on a button named after
        // it. The first letter is upper-cased and the nine-letter suffix is dropped: for
        // characterBtnSprite (18 chars), Substring(1, 8) gives "haracter", so the name is
        // "OnCharacter".
        foreach (var f in typeof(ShopManagerLogic).GetFields().Where(f => f.Name.EndsWith("BtnSprite")))
            f.SetValue(s, TestWorld.Add<UISprite>(Btn(go, "On" + char.ToUpper(f.Name[0]) + f.Name.Substring(1, f.Name.Length - 10))));
        s.firstPurchaseBonusObject = Go("bonus", null, false);
        go.SetActive(true);
        return s;
    }

    /// <summary>
    /// One frame lets code that waits for the first frame run before the tests look at the cells.
    /// </summary>
    static ShopManagerLogic Shop() { var s = Build(); EngineHost.RunFrames(1); return s; }

    [Fact]
    public void OpenListsGearAndBonus()
    {
        Fresh();
        var s = Shop();
        Assert.Equal("bulletproof_1 bulletproof_2 bulletproof_3 glove_1 glove_2 glove_3 golden_clip golden_bullet",
            string.Join(" ", Cells<ShopCharacterCell>().Select(c => c.item.id)));
        Assert.True(s.firstPurchaseBonusObject.activeSelf);
        // Later visits: one in three, on a seeded draw.
        Random.seed = 1;
        // Each of the nine rounds clears the scene with EngineHost.Reset and builds a new shop.
        // The seed is set once before the loop, so the count of visible bonus objects repeats from
        // run to run.
        var shown = Enumerable.Range(0, 9).Count(i => { EngineHost.Reset(); return Shop().firstPurchaseBonusObject.activeSelf; });
        Assert.Equal(3, shown);
    }

    [Fact]
    public void TabsLeaveOutUnavailablePayments()
    {
        // ArrivingForBankOpensIt lists 10 bank cells with every payment available. Here one
        // payment is switched off, so the bank tab below lists only 9.
        Fresh().weaponConfiguration.payments[2].isAvailable = false;
        var s = Shop();
        s.panel.clipRange = new Vector4 { x = 0, y = -300 };
        Click(s, "OnItems");
        Assert.Equal(7, Cells<ShopItemCell>().Length);
        Assert.Equal("character itemsForce", s.characterBtnSprite.spriteName + " " + s.itemsBtnSprite.spriteName);
        // The clip range was moved to -300 on purpose, so this proves that switching tabs resets
        // its y to the tab's base of -30.
        Assert.Equal(-30, s.panel.clipRange.y);
        Click(s, "OnBank");
        Assert.Equal(9, Cells<ShopBankItemCell>().Length);
    }

    [Fact]
    public void BuyAndWhenShortJumpToBank()
    {
        var pc = Fresh().playerConfiguration;
        // 1800 money with no cash is enough for the first gear piece and item (the label then
        // reads 100), but not for the fifth item, which leads to the bank.
        pc.money = 1800;
        pc.cash = 0;
        var s = Shop();
        Click(Cells<ShopCharacterCell>()[0], "OnBuy");
        Ok<ShopCharacterBuyConfirm>();
        Assert.Equal("bulletproof_1", pc.bulletProof.itemId);
        Click(s, "OnItems");
        Click(Cells<ShopItemCell>()[0], "OnBuy");
        Ok<ShopItemBuyConfirm>();
        Assert.Equal("1", Cells<ShopItemCell>()[0].numLabel.text);
        Assert.Equal("100", s.topBar.moneyLabel.text);
        Click(Cells<ShopItemCell>()[4], "OnBuy");
        Ok<ShopItemBuyConfirm>();
        Ok<LuckOfMoneyController>();
        // Jumping to the bank's cash section moves the clip range and the panel by opposite
        // amounts, so their sum stays at the base: -1025 + 995 = -30.
        Assert.Equal(new[] { -1025f, 995f }, new[] { s.panel.clipRange.y, s.panel.transform.localPosition.y });
    }

    [Fact]
    public void BankPackCreditedOnlyWhenPaid()
    {
        var pc = Fresh().playerConfiguration;
        var s = Shop();
        Click(s, "OnBank");
        Click(Cells<ShopBankItemCell>()[5], "OnBuy");
        var d = Dlg<ShopBankBuyConfirm>();
        Click(d, "OnOK");
        // While Billing answers unpaid, confirming changes neither cash nor the RMB flag and only
        // shows the failure text.
        Assert.Equal(10, pc.cash);
        Assert.False(pc.isRMBPlayer);
        Assert.Equal("The payment was not made.", d.label.text);
        Billing.SetAnswerPaidForTest(true);
        // The finally block returns the static flag to unpaid even if the click throws, so later
        // tests still see unpaid payments.
        try { Click(d, "OnOK"); } finally { Billing.SetAnswerPaidForTest(false); }
        Assert.True(pc.isRMBPlayer);
        // A paid pack 5 raises cash from 10 to 30.
        Assert.Equal("30", s.topBar.cashLabel.text);
    }

    [Fact]
    public void ArrivingForBankOpensIt()
    {
        Fresh();
        // The registered level builds the shop, so loadLevel("shop") recreates it for each
        // transmit value.
        EngineHost.RegisterLevel("shop", () => Build());
        foreach (var t in new[] { "bank", "bank_cash" })
        {
            LevelController.GetInstance().transmitObject = t;
            LevelController.GetInstance().loadLevel("shop");
            EngineHost.RunFrames(1);
            var s = GameObject.Find("ShopUI").GetComponent<ShopManagerLogic>();
            Assert.Equal(10, Cells<ShopBankItemCell>().Length);
            // "bank" opens the bank at the base offset of -30, and "bank_cash" scrolls it to
            // -1025, the same position a cash shortfall jumps to.
            Assert.Equal(t == "bank" ? -30f : -1025f, s.panel.clipRange.y);
            // Opening the shop clears transmitObject, so the bank request is used once and a later
            // visit does not reopen it.
            Assert.Null(LevelController.GetInstance().transmitObject);
        }
    }
}
