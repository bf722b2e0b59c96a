/*
 * Shows the sprite named in name on background while pressed and puts the original sprite back on
 * release.
 */
using UnityEngine;

public class UIButtonPressState : MonoBehaviour
{
    public UISprite background;
    public string name;

    public string originalName;

    public void OnPress(bool isPressed)
    {
        if (background != null && name != null)
        {
            if (isPressed)
            {
                // The original sprite is captured only on the first press and kept afterwards, so
                // later changes to the sprite by other code are not picked up.
                if (originalName == null || originalName.Length <= 0)
                {
                    originalName = background.spriteName;
                }
                background.spriteName = name;
            }
            else
            {
                background.spriteName = originalName;
            }
        }
    }

    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
