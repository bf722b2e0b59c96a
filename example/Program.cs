// The start, doing Unity's part: builds the main menu as its scene holds it, registers the levels it loads,
// runs the frames and prints the screen and the open sheets. Server: APIManager.BaseUrl (env GAME_SERVER_URL).
// Arguments are clicks: a welcome sheet button ("BtRight") or Object.Message ("BuyFuelUI.OnOk").
using System;
using System.Threading;
using UnityEngine;

/// <summary>
/// The welcome sheet that BuildMenu wires up. Show reads its widgets, and Main sends argument
/// clicks to its object. Once it compares null, Show prints only the level name and Main stops.
/// </summary>
public static class Program
{
    static WelcomeSheet w;
    /// <summary>
    /// The last line printed. Show writes only when the composed text differs, so frames that
    /// change nothing add no output.
    /// </summary>
    static string shown;

    /// <summary>
    /// Names the object after the component type unless a name is given, parents it, and sets its
    /// active flag before adding the component. A component added to an inactive object waits to
    /// wake until that object becomes active.
    /// </summary>
    static T Add<T>(Transform parent, bool active = true, string name = null) where T : Component
    {
        // For example, Add<BuyFuelUI>(t, false) makes an object named "BuyFuelUI", which is the
        // name an argument like "BuyFuelUI.OnOk" looks up.
        GameObject go = new GameObject(name ?? typeof(T).Name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go.AddComponent<T>();
    }

    static void BuildMenu()
    {
        GameObject root = new GameObject("Menu");
        // The root stays inactive while children and references are wired, so no Awake or OnEnable
        // below it runs on a half-built menu. The last line of this method activates it all at
        // once.
        root.SetActive(false);
        Transform r = root.transform;
        Add<APIManager>(r);
        MenuManager m = root.AddComponent<MenuManager>();
        m.Notification = Add<Notification>(r);
        m.Notification.Label = Add<UILabel>(m.Notification.transform);
        MessageManager mm = Add<MessageManager>(r);
        mm.Box = Add<MessageUI>(mm.transform, false);
        mm.Title = Add<UILabel>(mm.Box.transform);
        mm.Text = Add<UILabel>(mm.Box.transform);
        m.StartSheet = w = Add<WelcomeSheet>(r, false);
        Transform t = w.transform;
        w.FundsLabel = Add<UILabel>(t);
        w.FuelLevel = Add<UILabel>(t);
        w.FuelBtn = Add<UIButton>(t);
        w.ItemPrice = Add<UILabel>(t);
        w.BuySellBtn = Add<UIButton>(t);
        // The buy/sell caption has no field of its own; Show finds it through
        // GetComponentInChildren.
        Add<UILabel>(w.BuySellBtn.transform);
        w.BtStart = Add<UIButton>(t).gameObject;
        WidgetHelper lk = Add<WidgetHelper>(t);
        // Show casts the first widget to UILabel to print the lock text, so this entry must stay a
        // label.
        lk.Widgets = new UIWidget[] { Add<UILabel>(lk.transform) };
        w.Locked = lk.gameObject;
        // The name is set explicitly because Show prints open sheets by object name.
        w.ProfileSheet = Add<MenuSheet>(r, false, "ProfileSheet");
        w.OptionsSheet = Add<MenuSheet>(r, false, "OptionsSheet");
        w.ShopSheet = Add<MenuSheet>(r, false, "ShopSheet");
        w.ExitGame = Add<ExitGameSheet>(r, false);
        w.Controls = Add<ControlsSheet>(r, false);
        w.ProfileAnim_ = Add<CameraPathBezierAnimator>(r);
        w.ShopAnim_ = Add<CameraPathBezierAnimator>(r);
        LoadLevelSheet ll = Add<LoadLevelSheet>(r, false);
        ll.MenuVolume = Add<TweenVolume>(r);
        w.Loadlevel = ll;
        BuyFuelUI b = w.BuyFuel = Add<BuyFuelUI>(t, false);
        b.FuelInfo = Add<UILabel>(b.transform);
        b.PriceInfo = Add<UILabel>(b.transform);
        b.AdInfo = Add<UILabel>(b.transform);
        w.Rate = Add<RateUI>(t, false);
        w.Rate.Reward = Add<UILabel>(w.Rate.transform);
        Sheet_913_manager s = Add<Sheet_913_manager>(r);
        GarageSheet g = w.Garage = Add<GarageSheet>(s.transform);
        s.Sheets = new GameObject[] { g.gameObject, new GameObject("Option"), new GameObject("Company"), new GameObject("Shop") };
        g.SpawnPoint = new GameObject("SpawnPoint").transform;
        g.Colors = new Color[] { Color.white, Color.red };
        g.VehiclePrefabs = new GameObject[8];
        Transform prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        // Eight templates sit under an inactive parent, indexed by vehicle id to match the eight
        // vehicles GameData defines. GarageSheet.SpawnVehicle clones the one for a given id.
        for (int i = 0; i < 8; i++) (g.VehiclePrefabs[i] = new GameObject("Truck" + i)).transform.parent = prefabs;
        root.SetActive(true);
    }

    static void Show()
    {
        string s = "level " + Application.loadedLevelName;
        if (w != null)
        {
            MenuManager m = w.GetComponentInParent<MenuManager>();
            s = w.FundsLabel.text + " | fuel " + w.FuelLevel.text + " | " + w.BuySellBtn.GetComponentInChildren<UILabel>().text
                + " " + w.ItemPrice.text + (w.Locked.activeSelf ? " (" + ((UILabel)w.Locked.GetComponent<WidgetHelper>().Widgets[0]).text + ")" : "")
                + " | " + m.Notification.Label.text;
            if (MessageManager.Instance.Box.gameObject.activeSelf) s += " | " + MessageManager.Instance.Text.text;
            // GetComponentsInChildren skips inactive objects by default, so only sheets that are
            // open get listed.
            foreach (MenuSheet sheet in m.GetComponentsInChildren<MenuSheet>()) s += " | " + sheet.name;
            if (w.BuyFuel.gameObject.activeSelf) s += " | " + w.BuyFuel.name;
        }
        if (s != shown) Console.WriteLine(shown = s);
    }

    static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += EngineHost.FrameTime)
        {
            EngineHost.RunFrames(1);
            Show();
            Thread.Sleep(2);
        }
    }

    public static void Main(string[] args)
    {
        // Each registered builder creates that level's objects. The loader is filled in while
        // inactive and activated last, as in BuildMenu.
        EngineHost.RegisterLevel("Levelloader", () =>
        {
            LevelLoader l = Add<LevelLoader>(null, false);
            l.ProgressLabel = Add<UILabel>(l.transform);
            l.Hint = Add<UILabel>(l.transform);
            l.HintTexts = new string[] { "Deliver on time." };
            l.gameObject.SetActive(true);
        });
        EngineHost.RegisterLevel("IW_World", () => new GameObject("World"));
        BuildMenu();
        // Gives the menu eight seconds of frames to start up before any click is sent.
        Run(8);
        foreach (string a in args)
        {
            if (w == null) break;
            Console.WriteLine("> " + a);
            // Splits on '.'. "BuyFuelUI.OnOk" gives {"BuyFuelUI", "OnOk"} and sends OnOk to the
            // object found by that name. "BtRight" has one part and goes to the welcome sheet's
            // object.
            string[] p = a.Split('.');
            (p.Length > 1 ? GameObject.Find(p[0]) : w.gameObject).SendMessage(p[p.Length - 1]);
            // Four seconds of frames let each click's effects show before the next click.
            Run(4);
        }
    }
}
