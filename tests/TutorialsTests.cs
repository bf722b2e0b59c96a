/*
 * Checks the tutorial overlay and three tutorial steps on scenes built in memory. Scene resets the
 * engine and puts a PlayerTutorialsController on the UI root, with a single prefab for the state
 * under test. Overlay builds the mask, label and mm object that a TutorialsUIController needs, and
 * Tutorial attaches a tutorial step to a new overlay. Each test advances by releasing the mask or
 * slider and by running frames or seconds. Loaded counts the clones that loading a state puts
 * under the root.
 */
using BravaniaLib;
using UnityEngine;
using Xunit;
using static TestWorld;
using static UnityEngine.EngineHost;

public class TutorialsTests
{
    /// <summary>
    /// Receives the overlay's messages and appends T for a trigger click and M for a mask release,
    /// so one string shows both which events arrived and their order.
    /// </summary>
    class Rec : MonoBehaviour
    {
        public string got = "";
        void OnTriggerClick() { got += "T"; }
        void OnMaskRelease() { got += "M"; }
    }

    /// <summary>
    /// Shared by all helpers and replaced by every call to Scene, so each test must call Scene
    /// before Tutorial or Loaded.
    /// </summary>
    static GameObject root;
    static PlayerTutorialsController player;

    // Prefabs sit in an inactive holder, as assets outside the scene.
    static void Scene(int state)
    {
        EngineHost.Reset();
        root = Go("UI Root");
        Add<UIRoot>(root);
        player = Add<PlayerTutorialsController>(root);
        GameObject assets = Go("Assets");
        assets.SetActive(false);
        // The array is sized state + 1 so index state exists. Only that slot holds a prefab and
        // every lower slot stays null.
        player.tutorialPrefabs = new GameObject[state + 1];
        player.tutorialPrefabs[state] = Go("Tut" + state, assets.transform);
    }

    static TutorialsUIController Overlay(Transform parent)
    {
        GameObject o = Go("Overlay", parent);
        Add<UIPanel>(o);
        TutorialsUIController c = Add<TutorialsUIController>(o);
        GameObject mask = Go("Mask", o.transform);
        c.mask = Add<UIPanel>(mask);
        UIButtonMessage m = Add<UIButtonMessage>(mask);
        // Releasing the mask sends OnMaskRelease to the overlay object itself, where the
        // controller can react to it.
        m.target = o; m.functionName = "OnMaskRelease"; m.trigger = UIButtonMessage.Trigger.OnRelease;
        c.notifyLabel = Add<UILabel>(Go("Word", o.transform));
        c.mmModeObject = Go("MM", o.transform);
        c.mmModeObject.SetActive(false);
        // Empty paths and trigger are the defaults for tutorials that lift no scene objects; the
        // overlay test replaces them.
        c.uiPaths = new string[0];
        c.triggerPath = "";
        return c;
    }

    static T Tutorial<T>(out TutorialsUIController c) where T : TutorialsBase
    {
        GameObject t = Go("Tutorial", root.transform);
        c = Overlay(t.transform);
        // The step is added to an active object, so its controller and player references are set
        // right after AddComponent. Tests run a frame before they expect it to act.
        T tb = Add<T>(t);
        tb.controller = c;
        tb.playerTutorialsController = player;
        return tb;
    }

    static string Word(string key) { return GameSetting.GetInstance().wordManager.GetWord(key); }
    /// <summary>
    /// A release is an OnPress(false) message, the same message NGUI sends when a touch ends.
    /// </summary>
    static void Release(GameObject g) { g.SendMessage("OnPress", false); }
    static int Loaded(int state)
    {
        int n = 0;
        // Instantiating a prefab named "TutN" yields "TutN(Clone)", so this counts how many times
        // state N was loaded under the root.
        foreach (Transform t in root.transform) if (t.name == "Tut" + state + "(Clone)") n++;
        return n;
    }

    [Fact]
    public void Overlay_LiftsPathsPassesEventsAndPutsThemBack()
    {
        Scene(1);
        GameObject panel = Go("Panel", root.transform);
        UIPanel uiPanel = Add<UIPanel>(panel);
        GameObject button = Go("Button", panel.transform);
        UISprite sprite = Add<UISprite>(button);
        GameObject label = Go("Label", button.transform);
        GameObject go = Go("Go", panel.transform);
        UIButtonMessage own = Add<UIButtonMessage>(go);
        own.functionName = "OnTriggerClick";
        GameObject hint = Go("Hint", root.transform);
        hint.SetActive(false);
        Rec rec = Add<Rec>(Go("Events"));
        own.target = rec.gameObject;
        TutorialsUIController c = Overlay(root.transform);
        c.eventObject = rec.gameObject;
        c.uiPaths = new[] { "Button", "Nowhere" };
        c.triggerPath = "Go";
        c.disableOriginalMessage = true;
        // With the init delay at 0.1 s, the 0.2 s wait below is long enough for the paths to be
        // lifted. The hint is timed separately by delayShowTime.
        c.delayInit = 0.1f;
        c.delayShowObjects = new[] { hint };
        c.delayShowTime = 0.5f;

        RunSeconds(0.2f);
        // A path that matches nothing is logged and skipped, and the other path is still lifted.
        Assert.Contains("Error: Cannot find gameobject:Nowhere", EngineHost.Log);
        // A lifted path moves its whole subtree to the Tutorials layer (the label is a child of
        // Button), and its widgets are drawn by the overlay's panel.
        Assert.Equal(LayerMask.NameToLayer("Tutorials"), label.layer);
        Assert.Same(c.panel, sprite.panel);
        Assert.False(hint.activeSelf);
        go.SendMessage("OnClick");
        Release(c.mask.gameObject);
        // The trigger click is passed to eventObject before the mask release, giving "TM".
        Assert.Equal("TM", rec.got);
        RunSeconds(0.4f);
        // 0.6 s have now passed in total, beyond delayShowTime of 0.5, so the delayed hint is
        // active.
        Assert.True(hint.activeSelf);

        c.ShowMMAndWord("hi");
        c.ShowMMAndWord("mm");
        Assert.True(c.mmModeObject.activeSelf);
        // A second call replaces the first: the label shows the latest word and the mm object
        // stays active.
        Assert.Equal("mm", c.notifyLabel.text);

        c.ShowMaskDisappear();
        RunSeconds(0.4f);
        // Once the mask has faded, the label is back on layer 0, the sprite's panel is restored
        // and the mask's alpha is 0. The later click still reaches rec.
        Assert.Equal(0, label.layer);
        Assert.Same(uiPanel, sprite.panel);
        Assert.Equal(0f, c.mask.alpha);
        go.SendMessage("OnClick");
        Assert.Equal("TMT", rec.got);
    }

    [Fact]
    public void Tutorial1_SecondReleaseEndsStateOneAndLoadsTwo()
    {
        Scene(2);
        Tutorials_1_Controller t = Tutorial<Tutorials_1_Controller>(out TutorialsUIController c);
        RunFrames(1);
        Assert.Equal(Word("m1"), c.notifyLabel.text);
        Release(c.mask.gameObject);
        Assert.Equal(Word("m2"), c.notifyLabel.text);
        // The first release only moves from word m1 to m2. State 2 loads only after the second
        // release.
        Assert.Equal(0, Loaded(2));
        Release(c.mask.gameObject);
        Assert.Equal(1, Loaded(2));
        RunFrames(1);
        // Unity destroys an object at the end of the frame and then compares it equal to null, so
        // one frame must run before this check.
        Assert.True(t == null);
    }

    [Fact]
    public void Tutorial18_ReleaseEndsStateTwoSecondsLaterAndASecondReleaseStartsNothing()
    {
        Scene(19);
        Tutorials_18_Controller t = Tutorial<Tutorials_18_Controller>(out TutorialsUIController c);
        RunFrames(1);
        Assert.Equal(Word("m19"), c.notifyLabel.text);
        Release(c.mask.gameObject);
        RunSeconds(0.1f);
        Release(c.mask.gameObject);
        RunSeconds(2f);
        // 2.1 s after the first release, state 19 has not loaded yet.
        Assert.Equal(0, Loaded(19));
        RunSeconds(0.14f);
        // By 2.24 s it has loaded exactly once, even though the mask was released twice.
        Assert.Equal(1, Loaded(19));
        RunSeconds(0.2f);
        Assert.True(t == null);
        Assert.Equal(1, Loaded(19));
    }

    [Fact]
    public void Tutorial25_ReleaseAboveTheBoundEndsStateAndADoneStateIsNotLoaded()
    {
        Scene(26);
        PlayerConfiguration config = GameSetting.GetInstance().playerConfiguration;
        config.sensitivity = 0.3;
        GameObject pause = Go("PauseUI_C");
        SnipUIPauseManager pm = Add<SnipUIPauseManager>(pause);
        // The pause manager is named PauseUI_C and owns the sensitivity slider that the step
        // watches.
        UISlider slider = pm.sensitivitySlider = Add<UISlider>(Go("Slider", pause.transform));
        GameObject thumb = Go("Thumb", slider.transform);
        slider.thumb = thumb.transform;
        Tutorials_25_Controller t = Tutorial<Tutorials_25_Controller>(out TutorialsUIController c);
        RunFrames(1);
        Assert.Equal(Word("m26"), c.notifyLabel.text);

        slider.value = 0.4f;
        Release(thumb);
        Release(slider.gameObject);
        // Releasing at 0.4, or releasing the slider body instead of the thumb, leaves the step
        // running.
        Assert.True(t.enabled);

        slider.value = 0.7f;
        Release(thumb);
        // A value of 0.7 released on the thumb ends the step. The stored sensitivity becomes 0.5,
        // not the raw slider value.
        Assert.Equal(0.5, config.sensitivity);
        RunSeconds(0.42f);
        Assert.True(t == null);
        Assert.Equal(1, Loaded(26));

        player.OnStateOver(26);
        player.loadTutorialsState(26, 0f);
        // Once state 26 is reported over, loading it again adds no second clone.
        Assert.Equal(1, Loaded(26));
    }
}
