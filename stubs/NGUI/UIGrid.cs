// Stands in for NGUI's UIGrid: lays its active children out in one column of cells, top down, in child order.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 200f;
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
            t.localPosition = new Vector3(0f, -cellHeight * i, t.localPosition.z);
            i++;
        }
    }
}
