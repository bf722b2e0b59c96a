// Stands in for NGUI's UIGrid: lays its active children out in cells, top down, in child order.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine = 0;
    public bool repositionNow = false;

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        int i = 0;
        foreach (Transform t in transform)
        {
            if (!t.gameObject.activeSelf) continue;
            int x = maxPerLine > 0 ? i % maxPerLine : 0;
            int y = maxPerLine > 0 ? i / maxPerLine : i;
            t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
            i++;
        }
    }
}
