/*
 * Builds three slot reels and spins them on request. Start fills each grid with copies of spinItem
 * whose sprites cycle through that reel's names. Each spin handler starts its reel's SlotGrid for
 * a random 3.5 to 4 seconds. OnBack asks the level controller to return to the previous level.
 */
using UnityEngine;

public class SlotController : MonoBehaviour
{
	public UIGrid leftGrid;
	public UIGrid midGrid;
	public UIGrid rightGrid;
	
	public GameObject spinItem;
	private float zeroSpinGridY;
	
	private string[] leftSpinItems = { "newslots_item_20", "newslots_item_21", "newslots_item_22", "newslots_item_23", "newslots_item_24" };
	private string[] midSpinItems = { "newslots_item_25", "newslots_item_26", "newslots_item_27", "newslots_item_28", "newslots_item_29", "newslots_item_30", "newslots_item_31", "newslots_item_32", "newslots_item_33" };
	private string[] rightSpinItems = { "newslots_item_25", "newslots_item_26", "newslots_item_27", "newslots_item_28", "newslots_item_29", "newslots_item_30", "newslots_item_31", "newslots_item_32", "newslots_item_33" };
	
	private Vector3 spinItemDefaultPosition = new Vector3(0, -0.1224549f, -0.9999964237213135f);
	private Vector3 spinItemDefaultScale = new Vector3(0.9124998450279236f, 0.4624999761581421f, 1f);
	
	private void initSpinItems(UIGrid grid, string[] sprites)
	{
		foreach(Transform o in grid.transform)
		{
			Destroy(o.gameObject);
		}
		
		// Three extra items repeat the first three sprites. With 5 sprites, indexes 0..7 get
		// sprite numbers 0,1,2,3,4,0,1,2. SlotGrid wraps its position by childCount-3 cells, so
		// this repeated tail lets the reel jump back one full cycle without a visible change.
		for(int i=0;i<sprites.Length+3;i++)
		{
			int spriteNum = i % sprites.Length;
			GameObject o = Instantiate(spinItem) as GameObject;
			o.transform.parent = grid.transform;
			o.transform.localScale = spinItem.transform.localScale;
			o.GetComponent<UISprite>().spriteName = sprites[spriteNum];
		}
		
		grid.Reposition();
	}

	// Use this for initialization
	void Start ()
	{
		initSpinItems(leftGrid, leftSpinItems);
		initSpinItems(midGrid, midSpinItems);
		initSpinItems(rightGrid, rightSpinItems);
		
		zeroSpinGridY = leftGrid.transform.position.y;
	}
	
	public void OnBack()
	{
		LevelController.GetInstance().backLastLevel();
	}
	
	public void OnSpinLeft()
	{
		// Random.Range with float bounds can return either end, so the spin lasts from 3.5 to 4
		// seconds.
		leftGrid.gameObject.GetComponent<SlotGrid>().startSlot(3+Random.Range(0.5f, 1f));
	}
	
	public void OnSpinMid()
	{
		Debug.Log("MID:"+midGrid.transform.position.x+" "+midGrid.transform.position.y);
		midGrid.gameObject.GetComponent<SlotGrid>().startSlot(3+Random.Range(0.5f, 1f));
	}
	
	public void OnSpinRight()
	{
		rightGrid.gameObject.GetComponent<SlotGrid>().startSlot(3+Random.Range(0.5f, 1f));
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
