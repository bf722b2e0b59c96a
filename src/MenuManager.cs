using System.Collections;
using UnityEngine;

// Shows one menu sheet at a time: fades the current one out and the next one in.
public class MenuManager : MonoBehaviour
{
	public MenuSheet StartSheet;
	public Notification Notification;
	public float FadeTime= 0.3f;

	private MenuSheet _current;

	void Start()
	{
		ActivateSheet(StartSheet, false);
	}

	public bool ActivateSheet(MenuSheet sheet, bool keepCurrent)
	{
		return ActivateSheet(sheet, keepCurrent, 0f);
	}

	// keepCurrent leaves the current sheet shown under the new one; delay counts from now.
	public bool ActivateSheet(MenuSheet sheet, bool keepCurrent, float delay)
	{
		if (sheet == null || sheet == _current) return false;
		MenuSheet last= _current;
		_current= sheet;
		StartCoroutine(Fade(keepCurrent ? null : last, sheet, Time.time + delay));
		return true;
	}

	private IEnumerator Fade(MenuSheet from, MenuSheet to, float showAt)
	{
		if (from != null)
		{
			for (float t= 0; t < FadeTime; t+= Time.deltaTime)
			{
				SetAlpha(from, 1f - t / FadeTime);
				yield return null;
			}
			from.gameObject.SetActive(false);
		}
		while (Time.time < showAt) yield return null;

		// Awake runs on the first activation, before the sheet reads its state.
		to.gameObject.SetActive(true);
		to.ActivateSheet();
		to.OnFadeInStarted();
		for (float t= 0; t < FadeTime; t+= Time.deltaTime)
		{
			SetAlpha(to, t / FadeTime);
			yield return null;
		}
		SetAlpha(to, 1f);
		to.OnFadeInCompleted();
	}

	private void SetAlpha(MenuSheet sheet, float a)
	{
		UIPanel p= sheet.GetComponent<UIPanel>();
		if (p != null) p.alpha= a;
	}
}
