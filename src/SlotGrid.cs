/*
 * Drives one reel. For leftTweenTime seconds the grid moves up each frame by speedCurve evaluated
 * at the elapsed fraction. For the next backDuration seconds it eases toward the nearest
 * whole-cell offset above originalY. On every frame the height is also wrapped into one cycle of
 * childCount-3 cells.
 */
using UnityEngine;

public class SlotGrid : MonoBehaviour
{
	private const float backDuration = 0.5f;
	
	public float leftTweenTime;
	public AnimationCurve speedCurve;
	
	private float currentBackTime;

	private float currentTime;
	
	private UIGrid grid;
	private float originalY;
	
	// Use this for initialization
	void Start ()
	{
		grid = GetComponent<UIGrid>();
		originalY = transform.position.y;
		currentBackTime = 0;
	}
	
	public void startSlot(float time)
	{
		leftTweenTime = time;
		currentTime = 0;
		currentBackTime = backDuration;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(leftTweenTime > currentTime)
		{
			float factor = speedCurve.Evaluate(currentTime/leftTweenTime);
			transform.position = new Vector3(transform.position.x, transform.position.y+factor, transform.position.z);
			currentTime += Time.deltaTime;
		}else if(currentBackTime > 0)
		{
			// Rounds the offset to the nearest cell: at 2.6 cells, (int)(2.6+0.5) = 3, so roundY =
			// originalY + 3*cellHeight. The lerp factor rises from 0 toward 1 as currentBackTime
			// falls from 0.5 to 0.
			int num = (int)((transform.position.y - originalY)/grid.cellHeight+0.5f);
			float roundY = originalY+num*grid.cellHeight;
			transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, roundY, transform.position.z), 1-currentBackTime/backDuration);
			currentBackTime -= Time.deltaTime;
		}
		
		Debug.Log("num:"+(int) ((transform.position.y - originalY)/grid.cellHeight+0.5f));
		
		if(transform.position.y > originalY+grid.cellHeight*(transform.childCount-3))
		{
			Debug.Log("Here:"+transform.position.y+" "+grid.cellHeight+" "+transform.childCount+" "+originalY);
			
			transform.position = new Vector3(transform.position.x, transform.position.y-grid.cellHeight*(transform.childCount-3), transform.position.z);
		}
		
		if(transform.position.y < originalY)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y+grid.cellHeight*(transform.childCount-3), transform.position.z);
		}
	}
}
