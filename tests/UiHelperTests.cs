/*
 * Tests small NGUI helper components one by one in a reset engine, using EngineHost to run frames,
 * seconds and level loads. Rec records the messages a helper sends. Config turns sound and music
 * on so the settings tests can turn them off partway. Slots and Reel build a three-reel slot
 * machine whose reels each carry a grid and a speed curve. Most tests assert on state left in
 * transforms, sprites, sliders or the engine log.
 */
using System;
using UnityEngine;
using Xunit;
using static TestWorld;
using static UnityEngine.EngineHost;

public class UiHelperTests
{
    class Rec : MonoBehaviour
    {
        public string got = "";
        void PlayButton1Sound() { got += "1"; }
        void OnHold() { got += "H"; }
    }

    static PlayerConfiguration Config()
    {
        EngineHost.Reset();
        PlayerConfiguration c = GameSetting.GetInstance().playerConfiguration;
        c.isSoundOn = c.isMusicOn = true;
        return c;
    }

    // Prefabs sit in an inactive holder, as assets outside the scene.
    static GameObject Prefab(string name)
    {
        // Each call makes its own inactive holder, so the object counts as an asset and is not
        // live in the scene.
        GameObject assets = Go("Assets");
        assets.SetActive(false);
        return Go(name, assets.transform);
    }

    static Rec Receiver(string name) { return Add<Rec>(Go(name)); }

    [Fact]
    public void BackgroundMusic_OneObjectAcrossLevelsFollowsSettings()
    {
        PlayerConfiguration cfg = Config();
        Action level = () =>
        {
            GameObject p = Prefab("Audio");
            Add<AudioSource>(p).clip = new AudioClip { name = "music" };
            Add<UIBackgroundAudio>(p).btn2 = new AudioClip { name = "click" };
            // Both levels run this same setup, so the second load checks that it does not create a
            // second music object.
            Add<UIBackgroundAudioController>(Go("Ctl")).backgroundAudio = p;
        };
        EngineHost.RegisterLevel("A", level);
        EngineHost.RegisterLevel("B", level);
        Application.LoadLevel("A");
        RunFrames(2);
        GameObject music = GameObject.Find("UIBackgroundAudio");
        Assert.True(music.audio.isPlaying);
        Application.LoadLevel("B");
        RunFrames(2);
        // After level B loads, the object found is the one made in A: it survived the load and no
        // duplicate took its place.
        Assert.Same(music, GameObject.Find("UIBackgroundAudio"));
        music.name = "old";
        // With the survivor renamed, nothing else answers to the name, so exactly one music object
        // existed.
        Assert.Null(GameObject.Find("UIBackgroundAudio"));

        cfg.isMusicOn = false;
        RunFrames(1);
        Assert.False(music.audio.isPlaying);
        music.SendMessage("PlayButton2Sound");
        cfg.isSoundOn = false;
        music.SendMessage("PlayButton2Sound");
        // Only the first PlayButton2Sound plays a one-shot. Once isSoundOn is false, the second is
        // dropped.
        Assert.Single(EngineHost.Log.FindAll(l => l == "PlayOneShot click"));
    }

    [Fact]
    public void ButtonSound_GoesToBackgroundAudioElseSnipUIManager()
    {
        PlayerConfiguration cfg = Config();
        Rec snip = Receiver("SnipUIManager");
        GameObject b = Go("Button");
        Add<UIButtonSoundGobal>(b).messageName = "PlayButton1Sound";
        b.SendMessage("OnClick");
        Rec audio = Receiver("UIBackgroundAudio");
        b.SendMessage("OnClick");
        cfg.isSoundOn = false;
        b.SendMessage("OnClick");
        // With only SnipUIManager present the click goes there. Once UIBackgroundAudio exists,
        // that receiver gets the next click instead, and with sound off neither gets anything.
        Assert.Equal("1", snip.got);
        Assert.Equal("1", audio.got);
    }

    [Fact]
    public void LongPress_SendsOnceAfterMoreThanTwoSecondsOnly()
    {
        EngineHost.Reset();
        Rec rec = Receiver("Target");
        UIButtonLongPressMessage lp = Add<UIButtonLongPressMessage>(Go("Button"));
        lp.target = rec.gameObject;
        lp.functionName = "OnHold";
        // One frame runs start-up before presses are sent.
        RunFrames(1);
        lp.gameObject.SendMessage("OnPress", true);
        RunSeconds(1.9f);
        lp.gameObject.SendMessage("OnPress", false);
        RunSeconds(1f);
        lp.enabled = false;
        lp.gameObject.SendMessage("OnPress", true);
        lp.enabled = true;
        RunSeconds(3f);
        // A 1.9 s hold, and a press sent while the component was disabled, both send nothing.
        Assert.Equal("", rec.got);
        lp.gameObject.SendMessage("OnPress", true);
        RunSeconds(1.96f);
        Assert.Equal("", rec.got);
        RunSeconds(2f);
        // 1.96 s into a hold nothing has been sent. By 3.96 s OnHold has arrived once.
        Assert.Equal("H", rec.got);
    }

    [Fact]
    public void PressState_ShowsPressedSpriteThenRestores()
    {
        EngineHost.Reset();
        GameObject b = Go("Button");
        UIButtonPressState ps = Add<UIButtonPressState>(b);
        ps.background = Add<UISprite>(Go("Bg", b.transform));
        ps.background.spriteName = "btn";
        // The pressed sprite is whatever was assigned to ps.name, and releasing restores the
        // sprite that was there before, "btn".
        ps.name = "btn_down";
        b.SendMessage("OnPress", true);
        Assert.Equal("btn_down", ps.background.spriteName);
        b.SendMessage("OnPress", false);
        Assert.Equal("btn", ps.background.spriteName);
    }

    [Fact]
    public void TweenAlphaGroup_FadesPanelOrWidgets()
    {
        EngineHost.Reset();
        GameObject p = Go("Panel");
        UIPanel panel = Add<UIPanel>(p);
        TweenAlphaGroup.Begin(p, 1f, 0f);
        RunSeconds(0.5f);
        // Fading from 1 to 0 over 1 s gives about 0.5 halfway through.
        Assert.Equal(0.5f, panel.alpha, 2);
        RunSeconds(0.6f);
        Assert.Equal(0f, panel.alpha);
        GameObject g = Go("Group");
        UISprite a = Add<UISprite>(Go("B", Go("A", g.transform).transform));
        TweenAlphaGroup.Begin(g, 0f, 0.2f);
        // On an object without a panel, the grandchild sprite is set too. A zero duration applies
        // 0.2 at once, with no frame run.
        Assert.Equal(0.2f, a.alpha, 3);
    }

    [Fact]
    public void CalcExpressions_SetScaleAndColliderWithPrecedence()
    {
        EngineHost.Reset();
        GameObject g = Go("W");
        g.transform.localScale = new Vector3(1, 7, 1);
        UICalcExpression e = Add<UICalcExpression>(g);
        e.widthExpression = "100*2+(10-4)/3";
        e.heightExpression = "";
        e.positionXExpression = "3*2";
        BoxCollider box = Add<BoxCollider>(g);
        UICalcColliderExpression ce = Add<UICalcColliderExpression>(g);
        ce.colliderXExpression = "-5+1";
        ce.colliderWidthExpression = "(1+2)*3";
        RunFrames(1);
        // 100*2 + (10-4)/3 = 200 + 2 = 202 for x. The empty height expression keeps y at 7.
        Assert.Equal(new Vector3(202, 7, 1), g.transform.localScale);
        Assert.Equal(6, g.transform.position.x);
        Assert.Equal(new Vector3(-4, 0, 0), box.center);
        // The collider's x center is -5+1 = -4, and its width is (1+2)*3 = 9. Dimensions with no
        // expression keep 0 for the center and 1 for the size.
        Assert.Equal(new Vector3(9, 1, 1), box.size);
        string[] exprs = { "2+3*4", "(2+3)*4", "10-4-3", "8/4/2", "2*(3+(4-1))/4", "-2*3+10", "1+width" };
        // These cases cover precedence, parentheses, left-to-right order for - and /, and a
        // leading minus. "1+width" evaluates to 1, so the name adds nothing.
        float[] values = { 14, 20, 3, 1, 3, 4, 1 };
        for (int i = 0; i < exprs.Length; i++)
        {
            e.widthExpression = exprs[i];
            // Setting generateStack makes the component parse the changed expression again on the
            // next frame.
            e.generateStack = true;
            RunFrames(1);
            Assert.Equal(values[i], g.transform.localScale.x);
        }
        e.positionXExpression = "";
        e.generateStack = true;
        RunFrames(1);
        // An empty x expression leaves the position where it was, 6.
        Assert.Equal(6, g.transform.position.x);
    }

    [Fact]
    public void SlideBar_MovesToEndShowingTheFraction()
    {
        EngineHost.Reset();
        GameObject g = Go("Bar");
        UISlider s = Add<UISlider>(g);
        SlideBarValueAnimation an = Add<SlideBarValueAnimation>(g);
        an.startValue = 0.2f;
        an.endValue = 1.6f;
        an.duration = 1f;
        RunFrames(1);
        an.startAnimation = true;
        RunSeconds(0.5f);
        // Halfway through the run the slider shows 0.872, not the linear 0.9.
        Assert.Equal(0.872f, s.value, 2);
        RunSeconds(1f);
        // At the end it holds 0.6, the fractional part of the end value 1.6.
        Assert.Equal(0.6f, s.value, 3);
    }

    static SlotController Slots()
    {
        GameObject item = Prefab("Item");
        Add<UISprite>(item);
        GameObject m = Go("Slots");
        SlotController sc = Add<SlotController>(m);
        sc.spinItem = item;
        sc.leftGrid = Reel("Left", m);
        sc.midGrid = Reel("Mid", m);
        sc.rightGrid = Reel("Right", m);
        return sc;
    }

    static UIGrid Reel(string name, GameObject parent)
    {
        GameObject g = Go(name, parent.transform);
        UIGrid grid = Add<UIGrid>(g);
        grid.cellHeight = 100;
        // Speed starts at 20 and falls to 0 over curve time 0 to 1.
        Add<SlotGrid>(g).speedCurve = new AnimationCurve { keys = new[] { new Keyframe { time = 0, value = 20 }, new Keyframe { time = 1, value = 0 } } };
        return grid;
    }

    [Fact]
    public void SlotMachine_FillsSpinsSnapsWrapsAndGoesBack()
    {
        EngineHost.Reset();
        EngineHost.RegisterLevel("Menu", () => { });
        EngineHost.RegisterLevel("Slot", () => Slots());
        Application.LoadLevel("Menu");
        // Menu is loaded first, so the back button below has a level to return to.
        LevelController.GetInstance().loadLevel("Slot");
        SlotController sc = GameObject.Find("Slots").GetComponent<SlotController>();
        RunFrames(1);
        Transform left = sc.leftGrid.transform;
        Assert.Equal(8, left.childCount);
        Assert.Equal(12, sc.rightGrid.transform.childCount);
        Assert.Equal("newslots_item_22", left.GetChild(7).GetComponent<UISprite>().spriteName);

        sc.OnSpinLeft();
        RunSeconds(3.4f);
        float y = left.position.y;
        RunFrames(1);
        Assert.NotEqual(y, left.position.y);
        RunSeconds(1.2f);
        y = left.position.y;
        // Once the spin stops, the reel rests on a multiple of cellHeight (100), somewhere from 0
        // to 500.
        Assert.Equal(Mathf.RoundToInt(y / 100) * 100, y, 2);
        Assert.InRange(y, 0f, 500f);

        left.position = new Vector3(0, 520, 0);
        RunFrames(1);
        Assert.Equal(20f, left.position.y, 3);
        left.position = new Vector3(0, -30, 0);
        RunFrames(1);
        // An out-of-range position wraps by 500 on the next frame: 520 becomes 20, and -30 becomes
        // 470.
        Assert.Equal(470f, left.position.y, 3);

        sc.OnBack();
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void LODcam_FollowsItsArrayEachFrame()
    {
        EngineHost.Reset();
        GameObject cam = Go("Camera");
        cam.tag = "MainCamera";
        Camera c = Add<Camera>(cam);
        LODcam lod = Add<LODcam>(cam);
        RunFrames(1);
        // The array is assigned after the first frame, yet the next frame copies it into the
        // camera's 32 layer cull distances.
        lod.lodDistances = new float[32];
        lod.lodDistances[3] = 40;
        RunFrames(1);
        Assert.Equal(40f, c.layerCullDistances[3]);
    }
}
