/*
 * Covers the main menu's WelcomeSheet against the GameServer that Fresh starts, whose URL is
 * stored in PlayerPrefs. Build assembles the menu under an inactive root and activates it last.
 * Until pumps frames with a 1 ms sleep, because server answers arrive on another thread, and
 * records each new notification text in Menu.Notes. Has checks the recorded notes and the
 * still-queued ones. Connect waits for a token, Enter builds without waiting for one, and Back
 * makes the welcome sheet fade in again.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Xunit;

// The main menu through WelcomeSheet, against the game server stand-in.
public class MenuTests
{
    /// <summary>
    /// Handles to the built scene. L reads the LocalPlayer singleton on each access, so it follows
    /// the instance in use after a reset.
    /// </summary>
    private class Menu
    {
        public WelcomeSheet W;
        public MenuManager M;
        public Sheet_913_manager S;
        public MessageManager Msg;
        public List<string> Notes = new List<string>();
        public LocalPlayer L { get { return LocalPlayer.Instance(); } }
    }

    // A clear world and server; with a name, a server profile the player has saved.
    private static ServerProfile Fresh(string name)
    {
        EngineHost.Reset();
        PlayerPrefs.SetString("ServerUrl", GameServer.Start(0));
        // Reset on every call so each test enters the welcome sheet as a first entry.
        WelcomeSheet.gbFirstTime = true;
        // Without a name no server profile is made and the local profile keeps its reset state.
        // FadeInConnectsFirstThenOffline shows such a player being saved as profile 1.
        if (name == null) return null;
        ServerProfile p = GameServer.NewProfile(name);
        Profile lp = LocalPlayer.Instance().ActiveProfile;
        // Copies id, name, unique id and save key into the local active profile and marks it
        // saved, so the next connection presents an existing profile.
        lp.ID = p.Id; lp.Name = p.Name; lp.UniqueId = p.UniqueId; lp.SaveKey = p.SaveKey; lp.Saved = true;
        return p;
    }

    /// <summary>
    /// The object is named after the component type. Sheets that must begin hidden are created
    /// inactive.
    /// </summary>
    private static T Make<T>(Transform parent, bool active = true) where T : Component
    {
        GameObject go = TestWorld.Go(typeof(T).Name, parent);
        go.SetActive(active);
        return TestWorld.Add<T>(go);
    }

    // The main menu scene: the manager, its sheets and widgets, the garage.
    private static Menu Build()
    {
        Menu m = new Menu();
        GameObject root = TestWorld.Go("Menu");
        root.SetActive(false);
        Transform r = root.transform;
        Make<APIManager>(r);
        m.M = TestWorld.Add<MenuManager>(root);
        Notification n = m.M.Notification = Make<Notification>(r);
        n.Label = Make<UILabel>(n.transform);
        MessageManager mm = m.Msg = Make<MessageManager>(r);
        mm.Box = Make<MessageUI>(mm.transform, false);
        mm.Title = Make<UILabel>(mm.Box.transform);
        mm.Text = Make<UILabel>(mm.Box.transform);
        WelcomeSheet w = m.W = Make<WelcomeSheet>(r, false);
        m.M.StartSheet = w;
        Transform t = w.transform;
        w.FundsLabel = Make<UILabel>(t);
        w.FuelLevel = Make<UILabel>(t);
        w.FuelBtn = Make<UIButton>(t);
        w.ItemPrice = Make<UILabel>(t);
        w.BuySellBtn = Make<UIButton>(t);
        Make<UILabel>(w.BuySellBtn.transform);
        w.BtStart = TestWorld.Go("Start", t);
        w.Locked = TestWorld.Go("Locked", t);
        TestWorld.Add<WidgetHelper>(w.Locked).Widgets = new UIWidget[] { Make<UILabel>(w.Locked.transform) };
        w.ProfileSheet = Make<MenuSheet>(r, false);
        w.OptionsSheet = Make<MenuSheet>(r, false);
        w.ShopSheet = Make<MenuSheet>(r, false);
        w.ExitGame = Make<ExitGameSheet>(r, false);
        w.Controls = Make<ControlsSheet>(r, false);
        w.ProfileAnim_ = Make<CameraPathBezierAnimator>(r);
        w.ShopAnim_ = Make<CameraPathBezierAnimator>(r);
        w.ProfileAnim_.pathTime = w.ShopAnim_.pathTime = 1f;
        LoadLevelSheet ll = Make<LoadLevelSheet>(r, false);
        ll.MenuVolume = Make<TweenVolume>(r);
        w.Loadlevel = ll;
        w.StartEngine = new AudioClip { name = "engine" };
        BuyFuelUI b = w.BuyFuel = Make<BuyFuelUI>(t, false);
        b.FuelInfo = Make<UILabel>(b.transform);
        b.PriceInfo = Make<UILabel>(b.transform);
        b.AdInfo = Make<UILabel>(b.transform);
        w.Rate = Make<RateUI>(t, false);
        w.Rate.Reward = Make<UILabel>(w.Rate.transform);
        m.S = Make<Sheet_913_manager>(r);
        GarageSheet g = w.Garage = Make<GarageSheet>(m.S.transform);
        // The array order of garage, option, company and shop matters. ButtonsOpenSheets indexes
        // it with the Sheet enum values Option, Company and Shop.
        m.S.Sheets = new GameObject[] { g.gameObject, TestWorld.Go("Option", r), TestWorld.Go("Company", r), TestWorld.Go("Shop", r) };
        g.SpawnPoint = TestWorld.Go("SpawnPoint").transform;
        g.Colors = new Color[] { Color.white, Color.red };
        // Eight truck prefabs sit under an inactive parent, each with a renderer and its own
        // material. Spawned copies are found by names like "Truck3(Clone)", and BtColor's tint is
        // read from the material.
        g.VehiclePrefabs = new GameObject[8];
        GameObject prefabs = TestWorld.Go("Prefabs");
        prefabs.SetActive(false);
        for (int i = 0; i < 8; i++)
            (g.VehiclePrefabs[i] = TestWorld.Go("Truck" + i, prefabs.transform)).AddComponent<Renderer>().sharedMaterial = new Material();
        root.SetActive(true);
        return m;
    }

    // Runs frames until done (the server answers on its thread), noting the notifications.
    private static void Until(Menu m, Func<bool> done)
    {
        // Stops after 3000 frames even if done never turns true; the test's next assertion then
        // reports the failure.
        for (int i = 0; i < 3000 && !done(); i++)
        {
            EngineHost.RunFrames(1);
            Notification n = m.M.Notification;
            // Only non-empty texts not seen before are noted, so a notification that stays up for
            // many frames is recorded once.
            if (n != null && n.Label.text != "" && !m.Notes.Contains(n.Label.text)) m.Notes.Add(n.Label.text);
            Thread.Sleep(1);
        }
    }

    // Another sheet, then the welcome sheet fades in again.
    private static void Back(Menu m)
    {
        // Waiting a second on the options sheet before reactivating the welcome sheet gives it a
        // fresh fade-in, which is where the connection checks run.
        m.M.ActivateSheet(m.W.OptionsSheet, false);
        EngineHost.RunSeconds(1);
        m.M.ActivateSheet(m.W, false);
    }

    private static Menu Connect()
    {
        Menu m = Build();
        Until(m, () => m.L.Token != null);
        return m;
    }

    private static Menu Enter()
    {
        Fresh(null);
        Menu m = Build();
        EngineHost.RunFrames(1);
        return m;
    }

    private static bool Has(Menu m, string note)
    {
        // A note counts whether it was already shown or is still waiting in the notification
        // queue.
        return m.Notes.Contains(note) || m.M.Notification.Waiting.Contains(note);
    }

    private static string Label(WelcomeSheet w) { return w.BuySellBtn.GetComponentInChildren<UILabel>().text; }

    private static string Reason(WelcomeSheet w) { return ((UILabel)w.Locked.GetComponent<WidgetHelper>().Widgets[0]).text; }

    /// <summary>
    /// Vehicle 0 holds 60 litres, so 27 litres shows as 45% and in yellow. Switching to unowned
    /// vehicle 1 shows red fuel and a Buy label, and hides the start button.
    /// </summary>
    [Fact]
    public void EnterShowsFundsFuelBuyInfo()
    {
        Fresh(null);
        LocalPlayer.Instance().Funds = 1234;
        GameData.Instance().GetVehicle(0).Fuel = 27;
        Menu m = Build();
        EngineHost.RunFrames(1);
        WelcomeSheet w = m.W;
        Assert.Equal("$1234", w.FundsLabel.text);
        Assert.Equal("45%", w.FuelLevel.text);
        Assert.Equal(Color.yellow, w.FuelLevel.color);
        Assert.Equal("Owned", Label(w));
        Assert.True(w.BtStart.activeSelf);

        m.L.VehicleID = 1;
        w.ActivateSheet();
        Assert.Equal(Color.red, w.FuelLevel.color);
        Assert.Equal("Buy", Label(w));
        Assert.False(w.BtStart.activeSelf);
    }

    /// <summary>
    /// With no saved profile, the first connection saves one as profile 1 with $1000. A second
    /// fade-in while online keeps the same token.
    /// </summary>
    [Fact]
    public void FadeInConnectsFirstThenOffline()
    {
        Fresh(null);
        Menu m = Connect();
        Assert.True(Has(m, "Saved") && Has(m, "Connected to server!"));
        Assert.Equal(1, PlayerPrefs.GetInt("ProfileID"));
        Assert.Equal("$1000", m.W.FundsLabel.text);

        string token = m.L.Token;
        Back(m);
        EngineHost.RunSeconds(1);
        Assert.Equal(token, m.L.Token);

        // Offline, the next fade-in connects again; a new save key loads the server save.
        ServerProfile p = GameServer.Profiles[1];
        p.SaveKey = "newer";
        p.Save = "Funds=777\nVehicleID=0";
        // Marking the player offline makes the next fade-in reconnect. Because the server save key
        // differs, the server save with Funds=777 is loaded.
        m.L.Online = false;
        Back(m);
        Until(m, () => m.L.Funds == 777);
        Assert.True(Has(m, "Server save game loaded!"));
    }

    /// <summary>
    /// Server data decides the player's state: vehicle 3 with 7 jobs is spawned, items and
    /// purchases are copied, and each line of Info becomes a notification in place of the usual
    /// connected message. With 7 jobs the rate prompt opens, and its OK adds AdValue: 2500 + 20 =
    /// 2520.
    /// </summary>
    [Fact]
    public void AnswerFallbackVehicleAndRating()
    {
        ServerProfile p = Fresh("Ann");
        p.Funds = 2500;
        p.AdValue = 20;
        p.Info = "Hello\nWorld";
        p.Items.Add(5);
        p.Iap.Add("vehicle_hauler");
        p.Vehicles.Add(new int[] { 3, 7, 1200 });
        p.Vehicles.Add(new int[] { 5, 1, 40 });
        Menu m = Connect();
        LocalPlayer l = m.L;
        Assert.Equal(3, l.VehicleID);
        Assert.Equal(7, l.Jobs);
        Assert.NotNull(GameObject.Find("Truck3(Clone)"));
        Assert.Equal(new List<int> { 5 }, l.Items);
        Assert.Equal(new List<string> { "vehicle_hauler" }, l.Iap);
        Assert.True(Has(m, "Hello") && Has(m, "World") && !Has(m, "Connected to server!"));

        // 7 jobs: the rate prompt; its OK pays the ad value.
        Assert.True(m.W.Rate.gameObject.activeSelf);
        m.W.Rate.gameObject.SendMessage("OnOk");
        Until(m, () => l.Rated);
        Assert.Equal(2520, l.Funds);
        Assert.Equal("$2520", m.W.FundsLabel.text);
    }

    [Fact]
    public void ConnectErrorCodes()
    {
        // errNoAccess (a wrong unique id) saves the profile anew.
        Fresh("Ann");
        // A wrong unique id is rejected. The player sees the authentication message and a new
        // save, ending as profile 2 because profile 1 already exists.
        LocalPlayer.Instance().ActiveProfile.UniqueId = "wrong";
        Menu m = Connect();
        Assert.True(Has(m, "Profile authentication failed, damaged local save!") && Has(m, "Saved"));
        Assert.Equal(2, m.L.ActiveProfile.ID);

        // An unknown id: saving shows the code, errNoProfile then saves anew.
        Fresh(null);
        // Local id 9 is not on the server, so both the error code and its message appear, and the
        // player is saved again as profile 1.
        LocalPlayer.Instance().ActiveProfile.ID = 9;
        m = Connect();
        Assert.True(Has(m, "errNoProfile") && Has(m, "Profile does not exist!"));
        Assert.Equal(1, m.L.ActiveProfile.ID);

        // A damaged server save changes nothing.
        GameServer.Profiles[1].SaveKey = "newer";
        // The unknown Bogus key makes the whole save fail to load, so funds and vehicle keep their
        // earlier values of 1000 and 0.
        GameServer.Profiles[1].Save = "Funds=12\nVehicleID=3\nBogus=1";
        m.L.Online = false;
        Back(m);
        Until(m, () => Has(m, "Unable to load server save game!"));
        Assert.Equal(1000, m.L.Funds);
        Assert.Equal(0, m.L.VehicleID);

        // No server: the message box.
        Fresh(null);
        // With the server stopped, the connection failure is shown in the message box instead of
        // as a notification.
        GameServer.Stop();
        m = Build();
        Until(m, () => m.Msg.Box.gameObject.activeSelf);
        Assert.StartsWith("Connection to server failed!", m.Msg.Text.text);
    }

    [Fact]
    public void BuyFuelFillsTheTank()
    {
        Fresh("Ann");
        GameData.Instance().GetVehicle(0).Fuel = 20;
        Menu m = Connect();
        // The dialog shows 20 of 60 litres, the litre price and the ad bonus. Its OK fills the
        // tank to 100%, charges 94, and writes Funds=906 into the local save.
        m.W.OnBuyFuel();
        BuyFuelUI b = m.W.BuyFuel;
        Assert.Equal("20 / 60", b.FuelInfo.text);
        Assert.Equal("$1.50 / l", b.PriceInfo.text);
        Assert.Equal("+10 l for an ad", b.AdInfo.text);
        b.gameObject.SendMessage("OnOk");
        Assert.Equal(906, m.L.Funds); // 60 * 1.5 * 1.05 = 94.5
        Assert.Equal("100%", m.W.FuelLevel.text);
        Assert.True(Has(m, "Fuel added!"));
        Assert.Contains("Funds=906", PlayerPrefs.GetString("Save", ""));
    }

    [Fact]
    public void FuelCapAndPrice()
    {
        // The ad callback caps fuel at capacity: 50 + 25 ends at 60. With a fill from 10 to 60 at
        // 1.5, funds of 94 are refused and fuel stays at 10, while 95 are accepted and leave 1.
        Menu m = Enter();
        VehicleProperties v = GameData.Instance().GetVehicle(0);
        v.Fuel = 50;
        m.W.OnAdFuelCallback(25);
        Assert.Equal(60f, v.Fuel);

        v.Fuel = 10;
        m.L.Funds = 94;
        m.W.OnBuyFuelCallback(60, 10, 1.5f);
        Assert.Equal(10f, v.Fuel);
        m.L.Funds = 95;
        m.W.OnBuyFuelCallback(60, 10, 1.5f);
        Assert.Equal(1, m.L.Funds);
    }

    /// <summary>
    /// Stepping right from vehicle 0 spawns truck 1 and shows its price together with a lock reason
    /// listing jobs and money. With 20 jobs the next stop is truck 3, whose only reason is money;
    /// BtColor then applies Colors[1].
    /// </summary>
    [Fact]
    public void BrowseWithLockReasons()
    {
        Menu m = Enter();
        WelcomeSheet w = m.W;
        m.L.Funds = 1000;
        w.BtRight();
        Assert.NotNull(GameObject.Find("Truck1(Clone)"));
        Assert.Equal("$5000", w.ItemPrice.text);
        Assert.Equal("5 jobs, $5000", Reason(w));
        Assert.True(w.Locked.activeSelf);

        m.L.Jobs = 20;
        w.BtRight();
        Assert.Equal("$11000 needed", Reason(w));
        w.BtColor();
        Assert.Equal(Color.red, GameObject.Find("Truck3(Clone)").GetComponent<Renderer>().material.color);
    }

    /// <summary>
    /// Stepping right visits 1, 3, 5, 6, 7, then wraps to 0, skipping 2 and 4; stepping left visits
    /// the same indices in reverse. One more left step stores index 7 as CarIndex.
    /// </summary>
    [Fact]
    public void BrowseSkipsAndWraps()
    {
        Menu m = Enter();
        string seen = "";
        for (int i = 0; i < 6; i++) { m.W.BtRight(); seen += m.W.index; }
        Assert.Equal("135670", seen);
        seen = "";
        for (int i = 0; i < 6; i++) { m.W.BtLeft(); seen += m.W.index; }
        Assert.Equal("765310", seen);
        m.W.BtLeft();
        Assert.Equal(7, PlayerPrefs.GetInt("CarIndex"));
    }

    /// <summary>
    /// Browsing to the van costs nothing. Buying charges 9000 - 5000 = 4000 remaining, fills the
    /// van to 80 litres and selects it. Selling unowns it, selects vehicle 0, shows a money lock
    /// reason and saves "V=1,False".
    /// </summary>
    [Fact]
    public void BuyAndSell()
    {
        Menu m = Enter();
        WelcomeSheet w = m.W;
        LocalPlayer l = m.L;
        l.Funds = 9000;
        l.Jobs = 6;
        w.BtRight();
        Assert.Equal(9000, l.Funds);
        w.OnBuySellButton();
        VehicleProperties van = GameData.Instance().GetVehicle(1);
        Assert.True(van.Owned);
        Assert.Equal(80f, van.Fuel);
        Assert.Equal(1, l.VehicleID);
        Assert.Equal("Owned", Label(w));
        Assert.Equal("$4000", w.FundsLabel.text);

        w.OnBuySellButton();
        Assert.False(van.Owned);
        Assert.Equal(0, l.VehicleID);
        Assert.Equal("$1000 needed", Reason(w));
        Assert.Contains("V=1,False", PlayerPrefs.GetString("Save", ""));
    }

    /// <summary>
    /// With no jobs done, starting opens the controls sheet and logs the interstitial call. With 3
    /// jobs it plays the engine clip and reaches IW_World through the registered loader within 3 s.
    /// </summary>
    [Fact]
    public void StartControlsOrWorld()
    {
        Menu m = Enter();
        EngineHost.RegisterLevel("Levelloader", () =>
        {
            LevelLoader ll = Make<LevelLoader>(null, false);
            ll.ProgressLabel = Make<UILabel>(ll.transform);
            ll.Hint = Make<UILabel>(ll.transform);
            ll.HintTexts = new[] { "Hint" };
            ll.gameObject.SetActive(true);
        });
        EngineHost.RegisterLevel("IW_World", () => TestWorld.Go("World"));
        m.W.OnStartGame();
        EngineHost.RunSeconds(1);
        Assert.True(m.W.Controls.gameObject.activeSelf);
        Assert.Contains("CytarenSdk: interstitial", EngineHost.Log);

        m.L.Jobs = 3;
        m.W.OnStartGame();
        Assert.Contains("PlayOneShot engine", EngineHost.Log);
        EngineHost.RunSeconds(3);
        Assert.Equal("IW_World", Application.loadedLevelName);
    }

    /// <summary>
    /// Returns to the welcome sheet and lets it settle, clicks, then waits 1.5 s. The result is
    /// true only when the target sheet is active and the welcome sheet is hidden.
    /// </summary>
    private static bool Opens(Menu m, Action click, MenuSheet sheet)
    {
        m.M.ActivateSheet(m.W, false);
        EngineHost.RunSeconds(1);
        click();
        EngineHost.RunSeconds(1.5f);
        return sheet.gameObject.activeSelf && !m.W.gameObject.activeSelf;
    }

    /// <summary>
    /// Options, profile and shop each also activate their Sheet_913_manager entry. The garage
    /// button shows the garage, and the social button logs the call that opens the profile page.
    /// </summary>
    [Fact]
    public void ButtonsOpenSheets()
    {
        Menu m = Enter();
        WelcomeSheet w = m.W;
        Assert.True(Opens(m, w.OnOptions, w.OptionsSheet));
        Assert.True(m.S.Sheets[(int)Sheet.Option].activeSelf);
        Assert.True(Opens(m, w.OnProfileChange, w.ProfileSheet));
        Assert.True(m.S.Sheets[(int)Sheet.Company].activeSelf);
        Assert.True(Opens(m, w.OnShop, w.ShopSheet));
        Assert.True(m.S.Sheets[(int)Sheet.Shop].activeSelf);
        Assert.True(Opens(m, w.OnExitGame, w.ExitGame));
        w.OnGarage();
        Assert.True(w.Garage.gameObject.activeSelf);
        w.OnFacebook();
        Assert.Contains("StaticInterop: open Facebook profile", EngineHost.Log);
    }
}
