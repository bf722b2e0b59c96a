using UnityEngine;

public class LevelLoader : MonoBehaviour {
	public UILabel ProgressLabel;
	public string[] HintTexts;
	public UILabel Hint;
	public GameObject FntCache;
    public Light LoadingLight;

    private AsyncOperation _an;
    LocalPlayer     _local;
    float           _loadStart;

	// Use this for initialization
	void Awake () 
	{ 
		_local = LocalPlayer.Instance();

        // turn off light
        if (LoadingLight != null) LoadingLight.intensity = 0;

		// reduce resolution to 720 lines on low quality
		if (_local.GameQuality == CTSQuality.eLow && Screen.height >= 1080) {
			float aspect = (float)Screen.width / (float)Screen.height;
			Screen.SetResolution(Mathf.RoundToInt(720f * aspect), 720, true);
		}

        // wait a moment so the graphics initializes
        _loadStart = Time.time + 0.5f;

		// Check ads
		if (_local.LoadAdOnLevelLoad) {
			_local.LoadAdOnLevelLoad = false;
		}
    }

	void OnDestroy()
	{
	}

	void Start() 
	{
		// Load next level name later - reduces black loading screen time
		UnityEngine.Application.backgroundLoadingPriority =  UnityEngine.ThreadPriority.Low;
		if (_loadStart == 0) { _an = UnityEngine.Application.LoadLevelAsync(CTSGlobals.NextLevelName); CTSGlobals.NextLevelName = null; }

		// Show hint
		Hint.text = HintTexts[Random.Range(0, HintTexts.Length)];
	}
	
	// On update - usual loop
	void Update () 
	{
		// Update progress
        if (_an != null) {
            // Progress is scaled by 1.1 so it reaches about 99% when Unity's progress stops at
            // 0.9.
            ProgressLabel.text = (Mathf.RoundToInt(_an.progress * 100 * 1.1f)).ToString() + "%";
            if (LoadingLight != null) LoadingLight.intensity = _an.progress;
        } else {
			ProgressLabel.text = "0%";
		}

		// Always full speed
		if (Time.timeScale == 0) Time.timeScale = 1;
		
        // Check to load level later
        if (_loadStart > 0 && _loadStart < Time.time) {
            // NextLevelName is cleared after it is used, so a level load is requested only once.
            _an = UnityEngine.Application.LoadLevelAsync(CTSGlobals.NextLevelName); CTSGlobals.NextLevelName = null;
            _loadStart = 0;
        }
	}
}
