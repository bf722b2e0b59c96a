/*
 * Lifts chosen UI objects above a tutorial mask and forwards tutorial clicks to a step controller.
 * Start shifts triggerObject and starts Init, which waits delayInit seconds, finds each uiPaths
 * object, records its layer and panel in infoList while moving it and its descendants to the
 * "Tutorials" layer, then moves their widgets onto this object's panel. Init also adds a
 * UIButtonMessage to the trigger object that calls OnTriggerClick, which, like OnMaskRelease, is
 * passed on to eventObject. ShowMaskDisappear undoes this from infoList, so it only has an effect
 * after Init has run. delayShow separately activates delayShowObjects after delayShowTime and
 * shifts the trigger back.
 */
using UnityEngine;

public class TutorialsUIController : MonoBehaviour
{
    /// <summary>
    /// Snapshot taken before an object is changed: its layer and, for widgets only, the panel
    /// drawing it at that moment; originalPanel stays null for plain objects, so only their layer
    /// is restored later.
    /// </summary>
    private class UIInfo
    {
        public GameObject g;
        public UIPanel originalPanel;
        public int originalLayer;

        public UIInfo(GameObject g)
        {
            this.g = g;

            if (g.GetComponent<UIWidget>() != null)
            {
                originalPanel = g.GetComponent<UIWidget>().panel;
            }

            originalLayer = g.layer;
        }
    }

    public TypewriterEffect description;
    public GameObject eventObject;
    public float delayInit;
    public float delayShowTime;
    private int originalLayer;

    /// <summary>
    /// Filled only by changeLayerRecursively, one entry per visited object including every
    /// descendant, and read by both Init and ShowMaskDisappear.
    /// </summary>
    private System.Collections.Generic.List<UIInfo> infoList = new System.Collections.Generic.List<UIInfo>();
    public GameObject mmModeObject;
    public UILabel notifyLabel;
    public UIPanel panel;
    public UIPanel mask;
    public UIRoot root;
    public GameObject triggerObject;

    public string[] uiPaths;
    public GameObject[] delayShowObjects;
    public string triggerPath;
    private UIButtonMessage triggerButtonMessage;
    public bool disableOriginalMessage = false;

    public bool debug = false;

    //私有函数
    #region function
    private void changeLayerRecursively(GameObject g, int layer)
    {
        // Recorded before the layer is overwritten, so originalLayer holds the pre-tutorial value.
        infoList.Add(new UIInfo(g));

        g.layer = layer;
        foreach (Transform child in g.transform)
        {
            changeLayerRecursively(child.gameObject, layer);
        }
    }

    /// <summary>
    /// Objects that should appear after a delay are switched on here; triggerObject is moved back
    /// by (1,1,1), the amount Start added.
    /// </summary>
    public System.Collections.IEnumerator delayShow()
    {
        yield return new WaitForSeconds(delayShowTime);

        foreach (GameObject g in delayShowObjects)
        {
            g.SetActive(true);
        }

        if (triggerObject != null)
        {
            triggerObject.transform.localPosition -= Vector3.one;
        }
    }

    System.Collections.IEnumerator Init()
    {
        yield return new WaitForSeconds(delayInit);

        // Overwrites any inspector value; ShowMaskDisappear later removes widgets from this same
        // panel.
        panel = GetComponent<UIPanel>();
        root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();

        foreach (string uiPath in uiPaths)
        {
            if (uiPath != null && uiPath.Length > 0)
            {
                //get gameObject
                GameObject g = GameObject.Find(uiPath);
                if (g != null)
                {
                    changeLayerRecursively(g, LayerMask.NameToLayer("Tutorials"));

                    Vector3 v = g.transform.localScale;
                    g.transform.localScale = v * 0.9999f;

                    Debug.Log("path:" + uiPath);
                }
                else
                {
                    Debug.LogError("Cannot find gameobject:" + uiPath);
                }
            }
        }

        // Runs after every path has been processed, so widgets found under any path are moved in
        // one pass; entries without a widget or recorded panel are skipped.
        foreach (UIInfo info in infoList)
        {
            UIWidget uiWidget = info.g.GetComponent<UIWidget>();
            UIPanel originalPanel = info.originalPanel;

            if (uiWidget != null && originalPanel != null)
            {
                // The widget is pointed at the tutorial panel first, then taken out of the old
                // panel's list and added to the new one.
                uiWidget.panel = panel;

                originalPanel.RemoveWidget(uiWidget);
                panel.AddWidget(uiWidget);
            }
        }

        // Replaces any triggerObject set in the inspector with the object found at triggerPath.
        triggerObject = GameObject.Find(triggerPath);

        if (triggerObject != null)
        {
            if (disableOriginalMessage)
            {
                UIButtonMessage ub = triggerObject.GetComponent<UIButtonMessage>();
                ub.enabled = false;
            }
            // The added message fires on click and calls OnTriggerClick on this object, which
            // relays it to eventObject.
            triggerButtonMessage = triggerObject.AddComponent<UIButtonMessage>();
            triggerButtonMessage.target = gameObject;
            triggerButtonMessage.functionName = "OnTriggerClick";
            triggerButtonMessage.trigger = UIButtonMessage.Trigger.OnClick;

            Vector3 v = triggerObject.transform.localScale;
            triggerObject.transform.localScale = v * 0.99f;
        }
    }

    #endregion

    //事件回应函数
    #region event function

    public void OnMaskRelease()
    {
        // DontRequireReceiver means no error is logged when eventObject has no OnMaskRelease
        // method.
        eventObject.SendMessage(
            "OnMaskRelease",
            SendMessageOptions.DontRequireReceiver);
    }

    public void OnTriggerClick()
    {
        eventObject.SendMessage(
            "OnTriggerClick",
            SendMessageOptions.DontRequireReceiver);
    }

    #endregion

    //公开函数接口
    #region public
    public void ShowMaskDisappear()
    {
        // Fades the mask to alpha 0 over 0.35 seconds; the mask object itself is not disabled.
        if(mask != null)
            TweenAlpha.Begin(mask.gameObject, 0.35f, 0.0f);

        foreach (UIInfo info in infoList)
        {
            UIWidget uiWidget = info.g.GetComponent<UIWidget>();
            UIPanel originalPanel = info.originalPanel;

            if (uiWidget != null && originalPanel != null)
            {
                panel.RemoveWidget(uiWidget);

                Debug.Log("originalPanel:" +
                    originalPanel.gameObject.name + " " +
                    uiWidget.gameObject.name + " " +
                    uiWidget.gameObject.activeInHierarchy);

                // Only active, enabled widgets are put back on their recorded panel; others are
                // left with no panel.
                if (uiWidget.gameObject.activeInHierarchy && uiWidget.enabled)
                {
                    uiWidget.panel = originalPanel;
                    originalPanel.AddWidget(uiWidget);
                }
                else
                {
                    uiWidget.panel = null;
                }

                // Marks the widget changed so its geometry is rebuilt for its new panel.
                uiWidget.MarkAsChanged();
            }

            Debug.Log("Check object:" + info.g.name);
            // Runs for every entry, widget or not, returning it to the layer it had before Init.
            info.g.layer = info.originalLayer;
        }

        if(triggerButtonMessage != null)
        {
            GameObject.Destroy(triggerButtonMessage);
        }

        // Turns on every UIButtonMessage on the trigger, including one disabled by Init when
        // disableOriginalMessage is set.
        if (disableOriginalMessage && triggerObject != null)
        {
            UIButtonMessage[] buttons = triggerObject.GetComponents<UIButtonMessage>();
            foreach (UIButtonMessage ub in buttons)
            {
                ub.enabled = true;
            }
        }
    }

    public void ShowMMAndWord(string word)
    {
        // mmModeObject is shown if hidden, and the word is set either way.
        if (!mmModeObject.activeSelf)
        {
            mmModeObject.SetActive(true);
        }

        notifyLabel.text = word;
    }
    #endregion

    // Use this for initialization
    void Start()
    {
        // Moves the trigger by (1,1,1) until delayShow subtracts it again; without
        // delayShowObjects the offset stays.
        if (triggerObject != null)
        {
            triggerObject.transform.localPosition += Vector3.one;
        }

        StartCoroutine(Init());

        if (delayShowObjects != null && delayShowObjects.Length > 0)
        {
            StartCoroutine(delayShow());
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Checking the debug box at run time calls ShowMaskDisappear once and clears the box.
        if (debug)
        {
            ShowMaskDisappear();
            debug = false;
        }
    }
}
