using UnityEngine;

// A menu screen that the MenuManager fades in and out.
public class MenuSheet : MonoBehaviour
{
	public virtual void ActivateSheet()
	{
	}

	public virtual void OnFadeInStarted()
	{
	}

	public virtual void OnFadeInCompleted()
	{
	}
}
