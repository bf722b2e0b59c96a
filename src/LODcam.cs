using UnityEngine;

public class LODcam : MonoBehaviour {
	public float[] lodDistances = new float[32];

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Assigned every frame, so changes made in the inspector take effect while running.
		Camera.main.layerCullDistances = lodDistances;
	}
}
