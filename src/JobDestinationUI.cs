using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Picks the drop-off company for a job. Cells come from the "jd" cache, are parented under Grid,
/// and go back to CacheParent on each Clear.
/// </summary>
public class JobDestinationUI : MonoBehaviour {

    public GameObject DestinationPrefab;           // UI prefab for cells in the grid
    public UILabel	Description;                   // Description label
    public UILabel  Weight;                        // Weight label
    public UIGrid   Grid;                          // The destination grid
    public Color HeavyColor;                       // Color for heavy weight text
    public Color MediumColor;                      // Color for medium weight text
    public Color SelectedColor;                    // Color for selected item text
    public Color DeselectedColor;                  // Color for deselected item text
    public Transform CacheParent;                  // Parent for unused cells in the grid

    bool _init;
    UIToggle _selected;
    CTSGameManager _cgm;
    Job _job;
    IWCargoCenter _cc;
    CargoBase _cb;
    JobDestination _jd;
    int _id_;


    #region Singleton

    /// <summary>
    /// Set in Awake, so the most recently awakened instance wins and Instance() returns null before
    /// any Awake.
    /// </summary>
    static JobDestinationUI _instance;

    public static JobDestinationUI Instance() { return _instance; }

    public void Awake() { _instance = this; }

    #endregion


    #region Company → Sprite bimap

    private Dictionary<string, string> _comp2icon = new Dictionary<string, string>();

    /// <summary>
    /// Map of company to icon
    /// </summary>
    private Dictionary<string, string> CompanyToIcon
    {
        get
        {
            // Filled lazily on first access. Keys must match company names exactly after any
            // "prefix:" has been cut off by FindSpriteName.
            if (_comp2icon.Count == 0)
            {
                _comp2icon.Add("Joe's Machinery", "joes_machinery_logo");
                _comp2icon.Add("Easy Materials", "easy_materials_logo");
                _comp2icon.Add("Flints Food & Drinks", "flints_food_and_drinks_logo");
                _comp2icon.Add("Epic Logistics", "epic_logistics_logo");
                _comp2icon.Add("Nice Construction", "nice_construction_logo");
                _comp2icon.Add("Trier Petroleum", "trier_petroleum_logo");
                _comp2icon.Add("Fruity Fruits CO", "FuityFruits_co_logo");
                _comp2icon.Add("Fast Cars Dealership", "fast_cars_dealership_logo");
                _comp2icon.Add("Alfred Farms", "alfred_farms_logo");
                _comp2icon.Add("CTS Logistics", "CTS_logistics_logo");
                _comp2icon.Add("Sparky Electronics", "Sparky_electronics_logo");
                _comp2icon.Add("Luigi's Vehicles", "Luigis_vehicles_logo");
                _comp2icon.Add("Vato Home Electronics", "Vato_Home_electronics_logo");
                _comp2icon.Add("Muddy Tipper CO", "Muddy_Tipper_CO_logo");
                _comp2icon.Add("UnderHill Logistics", "Underhill_logistics_logo");
                _comp2icon.Add("Ger Highway CO", "Ger_highway_CO_logo");
                _comp2icon.Add("Custom Cars CO", "Custom_Cars_CO_logo");
            }
            return _comp2icon;
        }
    }   

    #endregion

    #region Widget / Property Management

    /// <summary>
    /// Reset the whole dialog UI
    /// </summary>
    private void Clear()
    {
        // forget
        _selected = null;

        // Animation change for next activation
        TweenAlpha ta = GetComponent<TweenAlpha>();
        ta.from = 0f;
        ta.to = 1f;
        ta.enabled = false;

        // Move cells in the grid into the cache
        List<Transform> ts = new List<Transform>();
        // Children are collected first because reparenting them inside the loop would shift the
        // indices of GetChild.
        for (int i = 0; i < Grid.transform.childCount; i++) {
            Transform t = Grid.transform.GetChild(i);
            ts.Add(t);
        }
        foreach (Transform t in ts) {
            _cgm.ReleaseCacheObject("jd", t.gameObject);
            t.parent = CacheParent;
        }
    }

    #endregion

    public Job Job { get { return _job; } }
    public JobDestination JobDestination { get { return _jd; } }

    /// <summary>
    /// Helper to extract the brand name from a company
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public string FindSpriteName(string name)
    {
        // cut out prefix
        int ix = name.IndexOf(":");
        // The prefix is cut only when the colon is past index 0, so "A: Epic Logistics" becomes
        // "Epic Logistics" and a name beginning with ":" is kept as is.
        if (ix > 0) name = name.Substring(ix + 1).TrimStart();
        
        // Find sprite name
        if (CompanyToIcon.ContainsKey(name)) {
            return CompanyToIcon[name];
        } else {
            // Fallback sprite name for any company not in the map.
            return "Empty";
        }
    }

    /// <summary>
    /// Initialize with a list of destinations, cargo and cargo center
    /// </summary>
    /// <param name="j">job</param>
    /// <param name="cc">cargo center</param>
    /// <param name="cb">alternative cargo, if cargo is null</param>
    public void Initialize(Job j, IWCargoCenter cc, CargoBase cb)
    {
        // Looked up once and kept. Clear below depends on it, so this must run before Clear.
        if (_cgm == null) _cgm = GameManager.Instance() as CTSGameManager;

        // Store
        _job = j;
        _cc = cc;
        _cb = cb;

        // Reset UI
        Clear();

        // Fill in fields
        Weight.text = j.Weight.ToString() + "kg";
        // Weights of 10000 and up, and also weights under 5000, both get HeavyColor. Only 5000 to
        // 9999 gets MediumColor.
        if (j.Weight >= 10000) Weight.color = HeavyColor; else if (j.Weight >= 5000) Weight.color = MediumColor; else Weight.color = HeavyColor;
        Description.text = "'" + j.Name + "' to:";

        // Create list from jobDestinations
        int ix = -1;
        foreach (JobDestination jd in j.Destinations) {
            // These Idx values never get a cell, so they can never be selected or taken.
            if (jd.Idx == -1 || jd.Idx == 20 || jd.Idx == 37 || jd.Idx == 46) continue;

			// Clone
			GameObject g = _cgm.CreateCacheObject("jd", DestinationPrefab, Vector3.zero, Quaternion.identity);
			g.transform.parent = Grid.transform;
			g.transform.localPosition = Vector3.zero;
			g.transform.localRotation = Quaternion.identity;
			g.transform.localScale = Vector3.one;
			
			// Fill
			WidgetHelper w = g.GetComponent<WidgetHelper>();
            (w.Widgets[0] as UISprite).spriteName = FindSpriteName(jd.Name);
			(w.Widgets[1] as UILabel).text = jd.Name;
            (w.Widgets[2] as UILabel).text = (jd.Simpledistance * 6).ToString() + "km";
            (w.Widgets[3] as UILabel).text = "$" + (jd.Reward * 3).ToString();
            
			// assign idx and job destination and proper callback
			Tag t = g.GetComponent<Tag>();
            t.IntValue = jd.Idx;
			t.ObjectValue = jd;
			UIToggle ut = g.GetComponent<UIToggle>();
			// Index counts only the cells that were created, so it skips the filtered Idx values
			// and can differ from Idx.
			w.Index = ++ix;
			ut.onChange.Clear();
			ut.onChange.Add(new EventDelegate(this.OnSelectionChanged));

            // select first one automatically
            if (_selected == null) { _selected = ut; _jd = jd; _id_ = jd.Idx; }
		}

		// Roll up vehicle camera
		VehicleInputManager vim = _cgm.VIM;
		if (vim != null) vim.CameraScript.enabled = false;
		
        // Show UI
        gameObject.SetActive(true);

        // Force re-layout
        _init = true;
    }

    /// <summary>
    /// Cancel taking a job
    /// </summary>
    public void OnCancelJob()
    {
		// Deactivate dialog
		gameObject.SetActive(false);

		// Activate vehicle camera
		VehicleInputManager vim = _cgm.VIM;
		if (vim != null) vim.CameraScript.enabled = true;
    }

    /// <summary>
    /// Handle changing of the destination choice
    /// </summary>
    public void OnSelectionChanged()
    {
        UIToggle ut = UIToggle.current;

         if (ut.value) {
            // _id_ holds the Tag's Idx and is what OnTakeJob uses, not _jd.
            _id_ = ut.GetComponent<Tag>().IntValue; Debug.Log("ID : " + _id_);
			ut.transform.FindChild("Icon/bg_2").gameObject.SetActive(true);
			ut.transform.FindChild("bg_right_2").gameObject.SetActive(true);
			_jd = ut.GetComponent<Tag>().ObjectValue as JobDestination;
		} else {
			ut.transform.FindChild("Icon/bg_2").gameObject.SetActive(false);
			ut.transform.FindChild("bg_right_2").gameObject.SetActive(false);
		} 
    }

    /// <summary>
    /// Take the given job and start it
    /// </summary>
    public void OnTakeJob()
    {
		// Deactivate dialog
		gameObject.SetActive(false);

        // Store
        _jd = _job.GetDestinationID(_id_);
        _job.DestinationCompany = _jd.Name;
        PlayerPrefs.SetString("DestinationCompany", _jd.Name);
        _job.DestinationCompanyIcon = FindSpriteName(_jd.Name);
        PlayerPrefs.SetString("DestinationCompanyIcon", FindSpriteName(_jd.Name));
        PlayerPrefs.SetInt("_id_", _id_);

        int taking_i = _id_;
        Debug.Log("RD: " + taking_i);

        // A zero entry in gameDes is skipped by moving to the next index. If every entry from the
        // start to the end is zero, the indexer runs past the end.
        Vector2 jpath = Sheet_913_manager._instance.gameDes[taking_i];
        while (jpath == Vector2.zero) {
            jpath = Sheet_913_manager._instance.gameDes[++taking_i];
        }
        // The destination path is "x_y", for example (127,105) gives "127_105".
        string path = jpath.x + "_" + jpath.y; // "127_105"
        Debug.Log(" Destination_" + path);
        _job.Destination = path;

        _cgm.OnTakeJobDestination(_job, _jd, _cc, _cb);

        List<int> usedjob = LocalPlayer.Instance().UsedDestinations;
        // The Idx of the chosen destination is added to the player's used list. The same Idx can
        // be added more than once.
        usedjob.Add(JobDestination.Idx);
        LocalPlayer.Instance().UsedDestinations = usedjob;

        Debug.Log(_jd.Idx + " " + _job.Destination + " " + _jd + " " + _cc + " " + _cb);

		// Activate vehicle camera
		VehicleInputManager vim = _cgm.VIM;
		if (vim != null) vim.CameraScript.enabled = true;
    }

    public void UpdateTakeJobUI()
    {
        // Store 
        _jd = _job.GetDestinationID(PlayerPrefs.GetInt("_id_"));

        _job.DestinationCompany = _jd.Name;
        _job.DestinationCompanyIcon = FindSpriteName(_jd.Name);
    }

    /// <summary>
    /// Need to reset the scrollview after showing us...
    /// </summary>
    IEnumerator ResetScrollview()
    {
        // Waits two frames so the grid reposition and the anchors settle before the scroll view is
        // reset.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        UIScrollView sv = Grid.GetComponentInParent<UIScrollView>();
        sv.ResetPosition();

        // Set TweenAlpha to be a nop
        TweenAlpha ta = GetComponent<TweenAlpha>();
        // from and to are both 1, so re-enabling the tween does not fade the dialog again. Clear
        // sets it back to 0 to 1 for the next opening.
        ta.from = 1f;
        ta.to = 1f;
        ta.enabled = true;
    }

    /// <summary>
    /// Handle late initialization
    /// </summary>
    void Update()
    {
        if (_init) {
            _init = false;

            // Update NGUI first
            NGUITools.FindInParents<UIPanel>(Grid.gameObject).UpdateAnchors();

            // Reposition the grid in the next frame
            Grid.Reposition();

            // If we have an item, select the first automatically
            if (_selected != null) _selected.value = true;

            // return Coroutine
            StartCoroutine(ResetScrollview());
        }
    }
}
