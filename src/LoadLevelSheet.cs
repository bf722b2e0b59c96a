/*
 * At fade-in start, plays the menu volume tween in reverse over one second, then loads
 * "Levelloader" when the fade-in completes.
 */
using UnityEngine;

public class LoadLevelSheet : MenuSheet 
{
    public TweenVolume MenuVolume;

	public override void OnFadeInCompleted()
	{
		base.OnFadeInCompleted();
		Application.LoadLevel("Levelloader");
	}

	public override void OnFadeInStarted()
	{
		base.OnFadeInStarted();
        MenuVolume.duration = 1;
        MenuVolume.PlayReverse();
    }
}
