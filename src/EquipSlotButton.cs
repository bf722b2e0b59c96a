using UnityEngine;

// A slot of the equip screen: a click focuses the slot named after this object.
public class EquipSlotButton : MonoBehaviour
{
    public EquipManagerLogic manager;

    void OnClick()
    {
        manager.SetForceSlot(gameObject, gameObject.name);
    }
}
