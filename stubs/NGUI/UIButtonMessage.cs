// Stands in for NGUI's UIButtonMessage: on a click, press or release, sends functionName to target.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnPress,
        OnRelease,
    }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick) Send();
    }

    void OnPress(bool isPressed)
    {
        if (enabled && trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send();
    }

    // A disabled button takes no touches, as its collider is off.
    void Send()
    {
        UIButton b = GetComponent<UIButton>();
        if (b != null && !b.isEnabled) return;
        if (string.IsNullOrEmpty(functionName)) return;
        if (target == null) target = gameObject;
        target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
