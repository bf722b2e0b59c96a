using BravaniaLib;
using UnityEngine;

public class Tutorials_25_MaskHelper : MonoBehaviour {

    public UISlider slider;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// NGUI sends OnDrag and OnPress to this object when its collider is dragged or pressed.
    /// </summary>
    private void OnDrag(Vector2 delta)
    {
        if (slider != null)
        {
        }
    }

    private void OnPress(bool pressed)
    { 
        if (slider != null)
        {
        }
    }
}
