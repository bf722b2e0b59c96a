using UnityEngine;

// The count beside an equipped item or grenade; hidden for -1.
public class EquipItemNumController : MonoBehaviour
{
    public UILabel label;

    public void setNum(int num)
    {
        gameObject.SetActive(num >= 0);
        label.text = num.ToString();
    }
}
