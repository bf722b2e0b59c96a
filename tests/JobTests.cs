/*
 * Drives the job destination dialog, the floating job label, the level loader and the menu sheet
 * that fades into it. Scene rebuilds one world per test: a manager with camera and follow script,
 * a Sheet_913_manager with destination coordinates, two named IWDestination objects, a parked
 * truck, a cargo, an inactive cell prefab, and the dialog whose Take child sends OnTakeJob to it.
 * The static fields carry that world between helpers, so Scene must run before Open, Cell, Lit or
 * W.
 */
using UnityEngine;
using Xunit;
using static TestWorld;

public class JobTests
{
    static CTSGameManager gm;
    static JobDestinationUI ui;
    static CameraSmoothFollow cam;
    static CargoBase cargo;
    static GameObject take;
    static IWDestination dest;

    static GameObject Child(string name, GameObject parent) { return Go(name, parent.transform); }

    static UILabel Label(string name, GameObject parent) { return Add<UILabel>(Child(name, parent)); }

    // The world: manager, camera, route, truck, job dialog, cell prefab.
    static void Scene()
    {
        EngineHost.Reset();
        gm = Add<CTSGameManager>(Go("GM"));
        gm.MainCamera = Add<Camera>(Go("Camera"));
        cam = Add<CameraSmoothFollow>(gm.MainCamera.gameObject);
        // Entries 1 and 2 are zero vectors. ZeroGameDesEntriesAreSkipped asserts that Idx 1 ends
        // at 127_105 and Idx 4 at 30_40, matching the two destination objects below.
        Add<Sheet_913_manager>(Go("Sheets")).gameDes =
            new Vector2[] { new Vector2(10, 20), Vector2.zero, Vector2.zero, new Vector2(127, 105), new Vector2(30, 40) };
        Add<IWManager>(Go("IW"));
        // Destination names carry the coordinates that later appear in Job.Destination. dest is
        // kept for the IsTarget assertion.
        dest = Add<IWDestination>(Go("Destination_127_105"));
        Add<IWDestination>(Go("Destination_30_40"));
        gm.VIM = Add<VehicleInputManager>(Go("Truck"));
        gm.VIM.enabled = false; // parked
        cargo = Add<CargoBase>(Go("Cargo"));

        // The prefab's parent is inactive, so the template cell itself never runs as a live cell.
        // The Widgets order of icon, name, distance and reward is the index that W(i, w) uses.
        GameObject cell = Child("Cell", Go("Prefabs"));
        cell.transform.parent.gameObject.SetActive(false);
        Add<UIToggle>(cell).group = 1;
        Add<Tag>(cell);
        GameObject icon = Child("Icon", cell);
        Add<WidgetHelper>(cell).Widgets = new UIWidget[] {
            Add<UISprite>(icon), Label("Name", cell), Label("Distance", cell), Label("Reward", cell) };
        // Both highlight children start off; Lit reports a cell as selected only when both are
        // active.
        Child("bg_2", icon).SetActive(false);
        Child("bg_right_2", cell).SetActive(false);

        GameObject d = Child("JobDialog", Go("UI"));
        d.SetActive(false);
        Add<UIPanel>(d);
        Add<TweenAlpha>(d);
        ui = Add<JobDestinationUI>(d);
        ui.DestinationPrefab = cell;
        ui.Description = Label("Description", d);
        ui.Weight = Label("Weight", d);
        // The grid sits under a ScrollView, whose position ChooseDestination moves and then
        // expects to be reset on reopening.
        ui.Grid = Add<UIGrid>(Child("Grid", Add<UIScrollView>(Child("ScrollView", d)).gameObject));
        ui.CacheParent = Child("Cache", d).transform;
        ui.HeavyColor = Color.red;
        ui.MediumColor = Color.yellow;
        take = Child("Take", d);
        UIButtonMessage bm = Add<UIButtonMessage>(take);
        bm.target = d;
        bm.functionName = "OnTakeJob";
        EngineHost.RunFrames(1);
    }

    /// <summary>
    /// Every destination has reward 100 and distance 5 + Idx. names[i &amp; 1] gives even Idx the
    /// first name and odd Idx the second; Idx -1 also has its low bit set, so it takes the second
    /// name.
    /// </summary>
    static Job NewJob(int weight, params int[] idx)
    {
        Job j = new Job { Name = "Steel", Weight = weight };
        string[] names = { "A: Epic Logistics", "Nobody Ltd" };
        foreach (int i in idx) j.Destinations.Add(new JobDestination { Idx = i, Name = names[i & 1], Simpledistance = 5 + i, Reward = 100 });
        return j;
    }

    /// <summary>
    /// Initialize followed by three frames, the point at which ChooseDestination finds cells filled
    /// and the first cell highlighted.
    /// </summary>
    static void Open(Job j)
    {
        ui.Initialize(j, null, cargo);
        EngineHost.RunFrames(3);
    }

    static Transform Cell(int i) { return ui.Grid.transform.GetChild(i); }

    static bool Lit(int i) { return Cell(i).Find("Icon/bg_2").gameObject.activeSelf && Cell(i).Find("bg_right_2").gameObject.activeSelf; }

    static UIWidget W(int i, int w) { return Cell(i).GetComponent<WidgetHelper>().Widgets[w]; }

    /// <summary>
    /// Initialize turns the follow camera off at once, but labels and the first cell's highlight
    /// only appear after frames run. Clicking cell 2 moves the highlight there and clears it from
    /// the other cells.
    /// </summary>
    [Fact]
    public void ChooseDestination()
    {
        Scene();
        ui.Initialize(NewJob(7000, 0, 20, 1, 2), null, cargo);
        Assert.False(cam.enabled);
        Assert.False(Lit(0));
        EngineHost.RunFrames(3);
        Assert.Equal("7000kg", ui.Weight.text);
        Assert.Equal("'Steel' to:", ui.Description.text);
        Assert.Equal("epic_logistics_logo", (W(0, 0) as UISprite).spriteName);
        Assert.Equal("A: Epic Logistics", (W(0, 1) as UILabel).text);
        Assert.Equal("36km", (W(1, 2) as UILabel).text);
        Assert.Equal("$300", (W(0, 3) as UILabel).text);
        Assert.True(Lit(0));
        Cell(2).gameObject.SendMessage("OnClick");
        Assert.True(Lit(2));
        Assert.False(Lit(0) || Lit(1));

        Transform sv = ui.Grid.transform.parent;
        sv.localPosition = new Vector3(0, -300, 0);
        // On reopening, the old cell object is reused as cell 0 and the scroll view returns to
        // zero, while the later cells start unhighlighted.
        GameObject old = Cell(2).gameObject;
        Open(NewJob(7000, 1, 2, 0));
        Assert.Same(old, Cell(0).gameObject);
        Assert.Equal(Vector3.zero, sv.localPosition);
        Assert.False(Lit(1) || Lit(2));
    }

    /// <summary>
    /// Taking the job hides the dialog and re-enables the camera. It stores the company in
    /// PlayerPrefs, sets the destination string, links job, cargo and truck, makes the destination
    /// the current target, and records Idx 1 as used.
    /// </summary>
    [Fact]
    public void TakeJob()
    {
        Scene();
        Job j = NewJob(3000, 0, 1, 2);
        Open(j);
        Cell(1).gameObject.SendMessage("OnClick");
        take.SendMessage("OnClick");
        Assert.False(ui.gameObject.activeSelf);
        Assert.True(cam.enabled);
        Assert.Equal("Nobody Ltd", PlayerPrefs.GetString("DestinationCompany", ""));
        Assert.Equal("Empty", PlayerPrefs.GetString("DestinationCompanyIcon", ""));
        Assert.Equal("127_105", j.Destination);
        Assert.Same(j, cargo.Job);
        Assert.Same(cargo, gm.VIM.Cargo);
        Assert.True(IWManager.Instance.IsTarget(dest));
        Assert.Contains(1, LocalPlayer.Instance().UsedDestinations);

        // UpdateTakeJobUI on a fresh job fills DestinationCompany without any click. OnCancelJob
        // then restores the camera and hides the dialog in the same way as taking a job.
        ui.Initialize(j = NewJob(3000, 0, 1, 2), null, cargo);
        ui.UpdateTakeJobUI();
        Assert.Equal("Nobody Ltd", j.DestinationCompany);
        ui.OnCancelJob();
        Assert.False(ui.gameObject.activeSelf);
        Assert.True(cam.enabled);
    }

    /// <summary>
    /// SetJobInfo fills the cargo label with the job name and points UIFollowTarget at the given
    /// transform. After two frames the widget's alpha is 0.
    /// </summary>
    [Fact]
    public void JobLabelFollowsTargetHidden()
    {
        EngineHost.Reset();
        GameObject go = Go("JobInfo");
        Add<UIWidget>(go);
        UIFollowTarget ft = Add<UIFollowTarget>(go);
        JobUIInfo info = Add<JobUIInfo>(go);
        info.Cargo = Label("Cargo", go);
        Transform target = Go("Cargo").transform;
        info.SetJobInfo(NewJob(1000), target);
        EngineHost.RunFrames(2);
        Assert.Equal("Steel", info.Cargo.text);
        Assert.Same(target, ft.target);
        Assert.Equal(0f, info.Widget.alpha);
    }

    /// <summary>
    /// With low quality and a 1920x1080 screen, loading the loader level sets the height to 720
    /// right away. One frame restores timeScale 1 and shows the only hint text.
    /// </summary>
    [Fact]
    public void LevelLoaderLoadsNextLevel()
    {
        EngineHost.Reset();
        LevelLoader ll = null;
        EngineHost.RegisterLevel("Levelloader", () => {
            GameObject go = Go("Loader");
            go.SetActive(false);
            ll = Add<LevelLoader>(go);
            ll.ProgressLabel = Label("Progress", go);
            ll.Hint = Label("Hint", go);
            ll.HintTexts = new[] { "Drive slowly" };
            ll.LoadingLight = Add<Light>(go);
            go.SetActive(true);
        });
        EngineHost.RegisterLevel("IW_World", () => Go("World"));
        LocalPlayer.Instance().GameQuality = CTSQuality.eLow;
        Screen.SetResolution(1920, 1080, true);
        CTSGlobals.NextLevelName = "IW_World";
        Time.timeScale = 0;
        Application.LoadLevel("Levelloader");
        Assert.Equal(720, Screen.height);
        EngineHost.RunFrames(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Drive slowly", ll.Hint.text);
        while (ll.ProgressLabel.text == "0%") EngineHost.RunFrames(1);
        Assert.True(Time.time > 0.5f);
        Assert.Null(CTSGlobals.NextLevelName);
        Assert.Equal("11%", ll.ProgressLabel.text);
        Assert.Equal(0.1f, ll.LoadingLight.intensity, 3);
        EngineHost.RunFrames(20);
        Assert.Equal("IW_World", Application.loadedLevelName);
    }

    /// <summary>
    /// After 1.1 s the music volume is still 1. Activating the sheet fades it: after 0.2 s it lies
    /// between 0.7 and 0.9 and no level is loaded yet, and after 0.4 s Levelloader is loaded.
    /// </summary>
    [Fact]
    public void LoadLevelSheetFadesToLoader()
    {
        EngineHost.Reset();
        EngineHost.RegisterLevel("Levelloader", () => Go("Loader"));
        AudioSource a = Add<AudioSource>(Go("Music"));
        GameObject s = Go("LoadLevelSheet");
        s.SetActive(false);
        LoadLevelSheet sheet = Add<LoadLevelSheet>(s);
        sheet.MenuVolume = Add<TweenVolume>(a.gameObject);
        EngineHost.RunSeconds(1.1f);
        Assert.Equal(1f, a.volume);
        Add<MenuManager>(Go("Menu")).ActivateSheet(sheet, false);
        EngineHost.RunSeconds(0.2f);
        Assert.InRange(a.volume, 0.7f, 0.9f);
        Assert.Equal("", Application.loadedLevelName);
        EngineHost.RunSeconds(0.2f);
        Assert.Equal("Levelloader", Application.loadedLevelName);
    }

    /// <summary>
    /// After a job was taken from cell 2, a reopened list is taken without a click. The first
    /// cell's Idx 1 is stored as "_id_", with the odd-Idx company name.
    /// </summary>
    [Fact]
    public void ReopenedListTakesFirstCellWithoutClick()
    {
        Scene();
        Open(NewJob(3000, 0, 1, 2));
        Cell(2).gameObject.SendMessage("OnClick");
        take.SendMessage("OnClick");
        Open(NewJob(3000, 1, 0));
        take.SendMessage("OnClick");
        Assert.Equal(1, PlayerPrefs.GetInt("_id_"));
        Assert.Equal("Nobody Ltd", PlayerPrefs.GetString("DestinationCompany", ""));
    }

    /// <summary>
    /// Idx -1, 20, 37 and 46 produce no cell, so only Idx 5 and 1 appear, in job order. Each cell's
    /// Tag.IntValue holds its Idx.
    /// </summary>
    [Fact]
    public void SkippedIdxValuesGetNoCell()
    {
        Scene();
        Open(NewJob(1000, -1, 20, 37, 46, 5, 1));
        Assert.Equal(2, ui.Grid.transform.childCount);
        Assert.Equal(5, Cell(0).GetComponent<Tag>().IntValue);
        Assert.Equal(1, Cell(1).GetComponent<Tag>().IntValue);
    }

    /// <summary>
    /// Scene is rebuilt on each pass so the second job starts without state left from the first.
    /// </summary>
    [Fact]
    public void ZeroGameDesEntriesAreSkipped()
    {
        foreach (int idx in new int[] { 1, 4 })
        {
            Scene();
            Job j = NewJob(1000, idx);
            Open(j);
            take.SendMessage("OnClick");
            Assert.Equal(idx == 1 ? "127_105" : "30_40", j.Destination);
            Assert.Equal(idx, PlayerPrefs.GetInt("_id_"));
        }
    }

    /// <summary>
    /// Tests both sides of each boundary: 4999 and 10000 give red, while 5000 and 9999 give yellow.
    /// </summary>
    [Fact]
    public void WeightColours()
    {
        Scene();
        foreach (int w in new int[] { 4999, 5000, 9999, 10000 })
        {
            ui.Initialize(NewJob(w, 0), null, cargo);
            Assert.Equal(w >= 5000 && w < 10000 ? Color.yellow : Color.red, ui.Weight.color);
        }
    }
}
