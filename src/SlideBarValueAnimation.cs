/*
 * Animates a UISlider once startAnimation is set. The first such Update records the start time,
 * and for duration plus 0.1 seconds the value is lerped from startValue to endValue. Only the
 * fractional part is shown, so values past 1 wrap around the bar.
 */
using UnityEngine;

public class SlideBarValueAnimation : MonoBehaviour
{
	public bool startAnimation;
	public float startValue;
	public float endValue;
	
	public float duration = 0.5f;
	
	private UISlider slider;
	
	private float startAnimationTime;
	
	// Use this for initialization
	void Start ()
	{
		slider = this.GetComponent<UISlider>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(startAnimation && startAnimationTime <= 0)
		{
			startAnimationTime = Time.time;
		}
		
		if(startAnimation && startAnimationTime+duration+0.1f > Time.time && duration > 0)
		{
			float current = Mathf.Lerp(startValue, endValue, (Time.time - startAnimationTime)/duration);
			// Mathf.Lerp clamps its factor to 0..1, so the extra 0.1 s holds endValue. For
			// example, 2.3 shows as 0.3, and exactly 1 shows as 0.
			if(current != 1)
				slider.sliderValue = current - (int)current;
			else
				slider.sliderValue = 0;
		}
	}
}
