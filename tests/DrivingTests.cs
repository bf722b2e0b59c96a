/*
 * Builds a light truck in the simulated engine and drives it to check its setup, driving, gear
 * shifting, cameras, lights, horn, turn signals, cruise control, cargo, routes, dashboard, mirror
 * and LCD screens. Truck rebuilds the whole scene into static fields, so every test calls it first
 * and starts from a reset host. Run and Key feed axis and key input through EngineHost and advance
 * simulated time, and Heard records cruise control sounds as a string. Many expected values are
 * derived from the engine properties Truck passes to Initialize, such as the 2000 Nm peak torque
 * and the 400-litre tank.
 */
using UnityEngine;
using Xunit;

public class DrivingTests
{
    static LightTruck truck;
    static PlayerInput input;
    static Camera cam;
    static VehicleProperties vp;
    static Drivetrain dt;
    static FuelTank tank;
    static GameObject lamp;
    static string heard = "";

    /// <summary>
    /// Adds a tagged child at a local offset; the camera mounts below use y for height and z for
    /// the offset along the truck, negative being behind.
    /// </summary>
    static GameObject Child(string name, GameObject parent, string tag = "Untagged", float y = 0, float z = 0)
    {
        GameObject go = TestWorld.Go(name, parent.transform);
        go.tag = tag;
        go.transform.localPosition = new Vector3(0, y, z);
        return go;
    }

    /// <summary>
    /// Gives the renderer mats material slots, all null until the code under test fills them.
    /// </summary>
    static Renderer Rend(GameObject go, int mats) { Renderer r = TestWorld.Add<Renderer>(go); r.sharedMaterials = new Material[mats]; return r; }

    /// <summary>
    /// The wheel object is its own model, so the mesh and material that Initialize sets are
    /// expected on the wheel's own MeshFilter and Renderer.
    /// </summary>
    static Wheel Wheel(GameObject parent)
    {
        Wheel w = TestWorld.Add<Wheel>(Child("Wheel", parent));
        TestWorld.Add<MeshFilter>(w.model = w.gameObject);
        Rend(w.model, 1);
        return w;
    }

    // The scene and the truck as its prefab holds it, then Initialize.
    static void Truck(int gearbox = 2, bool tanked = true, bool gauge = true)
    {
        // Clears the shared host and the cruise sound record so nothing from an earlier test or
        // loop pass carries over.
        EngineHost.Reset();
        heard = "";
        cam = TestWorld.Add<Camera>(TestWorld.Go("Camera"));
        TestWorld.Add<CameraSmoothFollow>(cam.gameObject);
        TestWorld.Add<CameraFreeView>(cam.gameObject);
        TestWorld.Add<CameraTopFollow>(cam.gameObject);
        GameObject g = TestWorld.Go("Game");
        TestWorld.Add<CTSGameManager>(g).MainCamera = cam;
        TestWorld.Add<Sheet_913_manager>(g);
        TestWorld.Add<IWManager>(g);
        if (gauge) TestWorld.Add<GameMenuHelper>(g).Fuel = TestWorld.Add<UISlider>(Child("Fuel", g));
        input = TestWorld.Add<PlayerInput>(g);

        GameObject t = TestWorld.Go("Truck");
        // The truck stays inactive while its components and references are wired, and is activated
        // only once the build is complete.
        t.SetActive(false);
        TestWorld.Add<Rigidbody>(t).mass = 5000f;
        dt = TestWorld.Add<Drivetrain>(t);
        tank = TestWorld.Add<FuelTank>(t);
        if (tanked) dt.fuelTanks = new[] { tank };
        var ax = TestWorld.Add<Axles>(t);
        ax.frontAxle.wheels = new[] { Wheel(t) };
        ax.rearAxle.wheels = new[] { Wheel(t) };
        TestWorld.Add<TurnSignals>(t);
        TestWorld.Add<IWPlayer>(t);
        truck = TestWorld.Add<LightTruck>(t);
        // Camera mounts in index order: 0 follow (3 up, 8 behind), 1 seat, 2 top, 3 mirror;
        // CamerasCycleAndFallBack relies on this order.
        truck.DrivingCameras = new[] { Child("Follow", t, "FollowCamera", 3, -8).transform, Child("Seat", t, "FirstPersonCamera", 2).transform,
            Child("Top", t, "TopCamera", 30).transform, Child("Mirror", t, "ShowMirrors", 2, 1).transform };
        TestWorld.Add<CameraSettings>(truck.DrivingCameras[0].gameObject).HeightRatio = 0.7f;
        lamp = Child("Lamp", t);
        TestWorld.Add<Light>(lamp).flare = new Flare();
        truck.Headlamps = new[] { lamp };
        truck.ShadowCasters = new[] { Rend(Child("Body", t), 1) };
        truck.InteriorObjects = new[] { Child("Inside", t) };
        truck.ExteriorObjects = new[] { Child("Outside", t) };
        VehicleDashboard d = truck.Dashboard = TestWorld.Add<VehicleDashboard>(Child("Dash", t));
        Rend(d.gameObject, 3);
        d.TachNeedle = Child("Tach", d.gameObject).transform;
        d.SpeedoNeedle = Child("Speedo", d.gameObject).transform;
        d.FuelNeedle = Child("Fuel", d.gameObject).transform;
        d.TachMaxRot = d.SpeedoMaxRot = d.FuelMaxRot = 180f;
        truck.HornAudio = TestWorld.Add<AudioSource>(t);
        truck.HornAudio.clip = new AudioClip();
        truck.AccessoryRoot = Child("Accessories", t);
        for (int i = 0; i < 2; i++)
        {
            var ap = TestWorld.Add<AccessoryProperties>(Child("Engine", truck.AccessoryRoot));
            ap.ID = i;
            TestWorld.Add<ParticleSystem>(Child("Exhaust", ap.gameObject));
        }
        t.SetActive(true);

        // A ShiftTime of 0.1 lets a shift finish within the 0.2 s the tests wait, and the curve's
        // peak torque of 2000 Nm is expected to become maxTorque.
        var ep = new EngineProperties { ShiftTime = 0.1f, FuelConsumption = 30f, Tank = 400 };
        ep.TorqueCurve = new[] { P(1500, 1000), P(2000, 1500), P(1000, 2500) };
        // Reverse, neutral and three forward ratios, matching the drivetrain's indices 0 reverse,
        // 1 neutral, 2 first.
        ep.Gears = new[] { -8f, 0f, 8f, 5f, 3f };
        vp = new VehicleProperties { Engines = new[] { ep }, Fuel = 200f, Jobs = 1, Mileage = 12345 };
        vp.Wheels = new[] { new WheelProperties { FrontMesh = new Mesh(), RearMesh = new Mesh(), SecondMaterial = new Material() } };
        vp.Paints = new[] { new PaintProperties { Mat = new Material() } };
        // The third argument is the starting camera index, whose out-of-range fallback is tested
        // later, and the fourth selects the gearbox.
        truck.Initialize(vp, input, 0, gearbox);
        // Runs one frame so the first update has happened before any test reads state.
        EngineHost.RunFrames(1);
    }

    static TorquePoint P(int torque, int rpm) { return new TorquePoint { torque = torque, rpm = rpm }; }

    /// <summary>
    /// Cruise control callback: each switch on adds "+", each switch off "-".
    /// </summary>
    static void Heard(object on) { heard += (bool)on ? "+" : "-"; }

    /// <summary>
    /// Holds the Vertical axis for the whole period; 1 is full throttle, and negative values slow
    /// the truck in these tests.
    /// </summary>
    static void Run(float vertical, float seconds) { EngineHost.SetAxis("Vertical", vertical); EngineHost.RunSeconds(seconds); }

    /// <summary>
    /// Presses the key for one frame and releases it the next, so key-down and key-up each occur
    /// exactly once.
    /// </summary>
    static void Key(KeyCode k) { EngineHost.SetKey(k, true); EngineHost.RunFrames(1); EngineHost.SetKey(k, false); EngineHost.RunFrames(1); }

    [Fact]
    public void InitializeSetsUpTheTruck()
    {
        for (int g = 0; g < 3; g++)
        {
            Truck(g);
            // Gearbox 0 gives auto-reverse, 0 and 1 an automatic box without shifter, and 2 a
            // manual shifter.
            Assert.Equal(new[] { g == 0, g < 2, g < 2 }, new[] { dt.autoReverse, !dt.shifter, dt.automatic });
        }
        // Checked after the last loop pass: 2000 is the largest torque in the curve, 400 the tank
        // size and 200 the starting fuel from vp.
        Assert.Equal(new[] { 0.1f, 30f, 2000f, 400f, 200f }, new[] { dt.shiftTime, dt.fuelConsumptionAtConstantSpeed, dt.maxTorque, tank.tankCapacity, tank.currentFuel });
        Assert.Same(vp.Paints[0].Mat, truck.ShadowCasters[0].sharedMaterials[0]);
        Assert.Same(vp.Wheels[0].RearMesh, truck.allWheels[1].GetComponent<MeshFilter>().sharedMesh);
        Assert.Same(vp.Wheels[0].SecondMaterial, truck.allWheels[0].renderer.sharedMaterials[1]);
        // Only accessory ID 0 stays active, and only its exhaust is collected in Exhausts.
        Assert.True(truck.Accessories[0].gameObject.activeSelf && !truck.Accessories[1].gameObject.activeSelf);
        Assert.Same(truck.Accessories[0].GetComponentInChildren<ParticleSystem>(), Assert.Single(truck.Exhausts));
        Assert.True(dt.gear == 2 && input.Gear == 2);
        Assert.Equal(1f, dt.velo, 1);
    }

    [Fact]
    public void DriveShiftCountDistanceAndFuel()
    {
        Truck();
        Run(1f, 2f);
        // Two seconds of full throttle should leave the truck moving and the engine above its 800
        // rpm idle.
        Assert.True(dt.velo > 5f && dt.rpm > 1000f);
        Assert.True(truck.TravelDistance > 0 && truck.GetFuelConsumed() > 0f);
        // The fuel gauge shows fuel as a fraction of the 400-litre tank; for example, 200 litres
        // shows as 0.5.
        Assert.Equal(tank.currentFuel / 400f, GameMenuHelper.Instance.Fuel.value, 4);
        ParticleSystem ex = truck.Exhausts[0];
        // Exhaust emission follows engine speed; for example, 1500 rpm would give 18.
        Assert.Equal(dt.rpm * 0.012f, ex.emissionRate, 2);
        // With the manual gearbox PageUp asks for the next gear, and the 0.2 s wait covers the 0.1
        // s shift time.
        Key(KeyCode.PageUp);
        EngineHost.RunSeconds(0.2f);
        Assert.True(dt.gear == 3 && input.Gear == 3);
        // An empty tank is expected to cut the exhaust to zero within one frame.
        tank.currentFuel = 0f;
        EngineHost.RunFrames(1);
        Assert.Equal(0f, ex.emissionRate);
        // Without a fuel tank on the drivetrain or a fuel gauge, the exhaust still runs.
        Truck(tanked: false, gauge: false);
        Run(1f, 0.5f);
        Assert.True(truck.Exhausts[0].emissionRate > 0f);
        Truck(gauge: false); // throws if the gauge is read without a menu helper
        Run(1f, 0.5f);
    }

    [Fact]
    public void GrindingRule()
    {
        // Gearbox 0 is the automatic box with auto-reverse.
        Truck(0);
        Run(1f, 1f);
        // Asking for gear 0 while rolling forward should grind; the grind lasts shiftTime (0.1 s)
        // and keeps the forward gear, index 2.
        input.GearboxAction(new object[] { true, 0 });
        EngineHost.RunFrames(1);
        Assert.True(dt.grindGears);
        EngineHost.RunSeconds(0.2f);
        Assert.Equal(2, dt.gear);
        // After two seconds on the negative axis, PageDown is expected to reach reverse, index 0.
        Run(-1f, 2f);
        Key(KeyCode.PageDown);
        EngineHost.RunSeconds(0.2f);
        Assert.True(dt.gear == 0 && input.Gear == 0);
        // Pressing PageUp after a second of forward throttle in reverse should grind and leave
        // reverse engaged.
        Run(1f, 1f);
        Key(KeyCode.PageUp);
        Assert.True(dt.grindGears && dt.gear == 0);
    }

    [Fact]
    public void CamerasCycleAndFallBack()
    {
        Truck();
        // The follow mount sits 3 up and 8 behind, which become Height and Distance, and 0.7 comes
        // from its CameraSettings.
        var f = cam.GetComponent<CameraSmoothFollow>();
        Assert.Equal(new[] { 8f, 3f, 0.7f }, new[] { f.Distance, f.Height, f.TargetHeightRatio });
        Assert.True(f.enabled && Vector3.Distance(cam.transform.position, new Vector3(0, 3, -8)) < 0.1f);
        // Index 1 is the seat view: the interior is shown, the exterior hidden and the body's
        // shadows turned off.
        Assert.Equal(1, truck.ChangeCamera());
        Assert.True(cam.GetComponent<CameraFreeView>().enabled && truck.InteriorObjects[0].activeSelf);
        Assert.False(truck.ExteriorObjects[0].activeSelf || truck.ShadowCasters[0].castShadows);
        // Index 2, the top view, removes the headlamp flare; index 3, the mirror view, restores it
        // and counts as first person.
        Assert.Equal(2, truck.ChangeCamera());
        Assert.True(cam.GetComponent<CameraTopFollow>().enabled && lamp.light.flare == null);
        Assert.Equal(3, truck.ChangeCamera());
        Assert.True(lamp.light.flare != null && truck.IsFirstPersonCamera());
        // The camera is placed exactly at the mirror mount.
        Assert.Equal(truck.DrivingCameras[3].position, cam.transform.position);
        Assert.Equal(0, truck.ChangeCamera());
        input.GearboxAction(new object[] { true, 0 });
        EngineHost.RunSeconds(0.2f);
        Assert.True(f.LockWhenOrbited);
        // Without CameraSettings and with camera index 9, Initialize is expected to fall back to
        // camera 0 and a height ratio of 0.5.
        Object.DestroyImmediate(truck.DrivingCameras[0].GetComponent<CameraSettings>());
        truck.Initialize(vp, input, 9, 2);
        Assert.True(truck.ActiveCamera == 0 && f.TargetHeightRatio == 0.5f);
    }

    [Fact]
    public void LightsHornAndSignals()
    {
        Truck();
        // Each call toggles the headlights and returns the new state, so the first call turns them
        // off and the second turns them on.
        Assert.True(!truck.ChangeHeadlights() && truck.ChangeHeadlights());
        truck.ShowHeadlamps(false);
        Assert.False(lamp.activeSelf);
        // With H held for two frames the horn plays once rather than looping, and it stops when H
        // is released.
        EngineHost.SetKey(KeyCode.H, true);
        EngineHost.RunFrames(2);
        Assert.True(truck.HornAudio.isPlaying && !truck.HornAudio.loop);
        EngineHost.SetKey(KeyCode.H, false);
        EngineHost.RunFrames(1);
        Assert.False(truck.HornAudio.isPlaying);
        var ts = truck.GetComponent<TurnSignals>();
        // Q sets the left signal, and E then switches to the right and clears the left, on both
        // TurnSignals and PlayerInput.
        Key(KeyCode.Q);
        Assert.True(ts.Left && input.DirLeft);
        Key(KeyCode.E);
        Assert.True(ts.Right && input.DirRight && !ts.Left && !input.DirLeft);
    }

    [Fact]
    public void CruiseControlAndItsLimits()
    {
        Truck();
        Run(1f, 1.5f);
        // Cruise control holds the speed it had when set; precision 0 means the speeds must agree
        // when rounded to whole units.
        truck.SetCruiseControl(Heard);
        float target = dt.velo;
        Run(0f, 5f);
        Assert.Equal(target, dt.velo, 0);
        // Throttle can still push above the cruise speed, and the brake is expected to switch
        // cruise control off ("-").
        Run(1f, 3f);
        Assert.True(dt.velo > target + 1f);
        Run(-1f, 3f);
        Assert.True(heard == "+-" && dt.velo < 5f);
        // Per the assertion below, these toggles and the drop to 2 must end with exactly three
        // on/off pairs heard in all.
        truck.SetCruiseControl(Heard);
        Run(1f, 1.5f);
        truck.SetCruiseControl(Heard);
        truck.SetCruiseControl(Heard);
        truck.SetCruiseControl(Heard);
        truck.rigidbody.velocity = truck.transform.forward * 2f;
        EngineHost.RunFrames(1);
        Assert.Equal("+-+-+-", heard);
        // At 4.5 the request is expected to be refused without a sound and at 6 to be accepted, so
        // the lowest cruise speed lies between them.
        foreach (float v in new[] { 4.5f, 6f })
        {
            Assert.Equal("+-+-+-", heard);
            truck.rigidbody.velocity = truck.transform.forward * v;
            EngineHost.RunFrames(1);
            truck.SetCruiseControl(Heard);
        }
        // Brief braking switches cruise control off again while the truck still moves faster than
        // 3.
        Run(-1f, 0.3f);
        Assert.True(heard == "+-+-+-+-" && dt.velo > 3f);
    }

    [Fact]
    public void CargoAttachAndDetach()
    {
        Truck();
        Material def = new Material(), red = new Material();
        // The truck's own LightCargo holds the visible cargo box, whose slot 1 takes the attached
        // cargo's material.
        var own = TestWorld.Add<LightCargo>(truck.gameObject);
        own.CargoRenderer = Rend(Child("Box", truck.gameObject), 2);
        own.MaterialSlot = 1;
        (truck.VisualCargo = Child("Visual", truck.gameObject)).SetActive(false);
        GameObject c = TestWorld.Go("Cargo");
        TestWorld.Add<Rigidbody>(c).mass = 2000f;
        TestWorld.Add<BoxCollider>(c);
        var cargo = TestWorld.Add<LightCargo>(c);
        (cargo.CargoRenderer = Rend(c, 1)).sharedMaterials = new[] { red };
        own.DefaultMaterial = cargo.DefaultMaterial = def;
        cargo.Effect = Child("Glow", c);
        // The cargo brings one wheel of its own, so attaching gives 3 wheels and detaching leaves
        // 2.
        TestWorld.Add<Axles>(c).rearAxle.wheels = new[] { Wheel(c) };
        cargo.Job = new Job { Weight = 2000 };
        var cen = TestWorld.Add<IWCargoCenter>(TestWorld.Go("Depot"));
        Sheet_913_manager._instance.cen = own.CargoCenter = cen;
        // Attaching hides the cargo object, shows the truck's visual cargo and copies the cargo's
        // red material into the truck's box.
        truck.AttachCargo(cargo);
        Assert.True(cargo.CargoCenter == cen && !c.activeSelf && truck.VisualCargo.activeSelf && own.CargoRenderer.sharedMaterials[1] == red);
        // The drivetrain's 7000 is the truck's 5000 plus 2000 for the cargo, and detaching must
        // restore both masses to 5000.
        Assert.Equal(new[] { 6500f, 7000f, 3f }, new[] { truck.rigidbody.mass, dt.totalMass, truck.allWheels.Length });
        Assert.Same(cargo, truck.DetachCargo());
        Assert.Equal(new[] { 5000f, 5000f, 2f }, new[] { truck.rigidbody.mass, dt.totalMass, truck.allWheels.Length });
        Assert.True(!truck.VisualCargo.activeSelf && own.CargoRenderer.sharedMaterials[1] == def);
        // ActivatePickup(false) should disable the pickup collider and the glow, and Reset should
        // show the cargo again with the default material.
        cargo.ActivatePickup(false);
        Assert.False(cargo.collider.enabled || cargo.Effect.activeSelf);
        cargo.Reset();
        Assert.True(c.activeSelf && cargo.CargoRenderer.sharedMaterial == def);
    }

    [Fact]
    public void RouteStepsToTheLastTarget()
    {
        Truck();
        // A is at z 20 and B is 30 further along under A, so once A is unparented, keeping its
        // world position, B lies at z 50.
        var a = TestWorld.Add<IWDestination>(Child("A", truck.gameObject, z: 20));
        var b = TestWorld.Add<IWDestination>(Child("B", a.gameObject, z: 30));
        a.transform.parent = null;
        IWManager.Instance.StartRoute(a, b);
        // After 2.5 s the first target has been reached and the route aims at B (index 1); 3 s
        // more reach B and end the route.
        Run(1f, 2.5f);
        Assert.Equal(1, IWManager.Instance.Route.Target);
        Run(1f, 3f);
        Assert.Null(IWManager.Instance.Route);
    }

    [Fact]
    public void DashboardNeedlesAndMirror()
    {
        Truck();
        // Switches to the seat camera (index 1) before driving.
        truck.ChangeCamera();
        Run(1f, 2f);
        var d = truck.Dashboard;
        // The needles turn 180 degrees at full scale: 180/6000 rpm gives 0.03 and 180/400 litres
        // gives 0.45, while 5.4 puts full scale at a velo of about 33.3.
        Assert.Equal(dt.rpm * 0.03f, d.TachNeedle.localEulerAngles.z, 1);
        Assert.Equal(dt.velo * 5.4f, d.SpeedoNeedle.localEulerAngles.z, 1);
        Assert.Equal(tank.currentFuel * 0.45f, d.FuelNeedle.localEulerAngles.z, 1);
        Material l = new Material(), r = new Material();
        d.RightTurnSignalSlot = 2;
        // The expected result puts l in slot 0 and r in the right signal slot 2, leaving slot 1
        // null.
        d.Initialize(l, r);
        Assert.Equal(new[] { l, null, r }, d.renderer.sharedMaterials);
        var m = TestWorld.Add<VehicleMirror>(Child("Mirror", truck.gameObject));
        // With UpdateRate 3 and high quality, the mirror camera is expected, once visible, to be
        // enabled on every third frame, giving ---x--x.
        m.UpdateRate = 3;
        var mc = TestWorld.Add<Camera>(Child("MirrorCam", m.gameObject));
        LocalPlayer.Instance().GameQuality = CTSQuality.eHigh;
        EngineHost.RunFrames(1);
        m.SendMessage("OnBecameVisible");
        string shots = "";
        for (int i = 0; i < 7; i++)
        {
            EngineHost.RunFrames(1);
            shots += mc.enabled ? "x" : "-";
        }
        Assert.Equal("---x--x", shots);
        // Low quality is expected to hide the mirror object.
        LocalPlayer.Instance().GameQuality = CTSQuality.eLow;
        EngineHost.RunFrames(1);
        Assert.False(m.gameObject.activeSelf);
    }

    // A screen with a label on each of its UILabel fields.
    static T Screen<T>() where T : MonoBehaviour
    {
        T lcd = TestWorld.Add<T>(TestWorld.Go("LCD"));
        // Reflection over the public fields of T gives every UILabel field its own child object
        // named after the field.
        foreach (var f in typeof(T).GetFields())
            if (f.FieldType == typeof(UILabel)) f.SetValue(lcd, TestWorld.Add<UILabel>(TestWorld.Go(f.Name, lcd.transform)));
        return lcd;
    }

    [Fact]
    public void LcdScreensShowTheVehicle()
    {
        Truck();
        var le = Screen<LCDEngine>();
        // 427 matches the power at the curve point of 2000 Nm and 1500 rpm, about 314 kW or 427
        // metric horsepower, the largest torque times rpm of the three points.
        le.SetEngine(vp.GetEngine());
        Assert.Equal("427HP Tank 400L", le.Power.text + " " + le.TankSize.text);
        le.SetEngine(null);
        // A null engine shows a dash in place of every value.
        Assert.Equal("- -kw -Nm Shift time -s -L/100km Tank -L",
            string.Join(" ", le.Name.text, le.Power.text, le.Torque.text, le.ShiftTime.text, le.FuelConsumption.text, le.TankSize.text));
        var lv = Screen<LCDVehicle>();
        lv.SetVehicle(vp, dt);
        // "3 gears" counts the forward ratios among the five in Gears, and a mileage of 12345
        // shows as 12 km.
        Assert.Equal("427HP 2000Nm 3 gears 1 job 12 km", string.Join(" ", lv.EnginePower.text, lv.Property1.text, lv.Property2.text, lv.Property3.text, lv.Mileage.text));
        // A null vehicle shows dashes as well.
        lv.SetVehicle(null, dt);
        Assert.Equal("- -hp -km", lv.VehicleName.text + " " + lv.EnginePower.text + " " + lv.Mileage.text);
    }
}
