/*
 * Full-screen loading overlay with a fill-image progress bar, faded in and out by a Fade
 * component. Show and Hide each register a one-shot listener that runs the caller's action once
 * the fade finishes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ChallengeLoadingPanel : MonoBehaviour
{
	public Image progressBarImage;
	public Fade fade;

	private UnityAction callback;

	public float progressBarValue
	{
		get
		{
			// Reports a full bar when no image is assigned.
			return progressBarImage != null ? progressBarImage.fillAmount : 1;
		}
		set
		{
			if (progressBarImage != null)
				progressBarImage.fillAmount = Mathf.Clamp01(value);
		}
	}

	void OnEnable()
	{
		// Moves it last among its siblings so it draws above the other UI there.
		transform.SetAsLastSibling();
	}

	public void Show(Action onFinishedFadeInCallback, float progress)
	{
		progressBarValue = 0;

		if (onFinishedFadeInCallback != null)
		{
			// The lambda is stored in a field so it can remove itself after firing once.
			callback = () =>
			{
				// The requested progress appears only after the fade-in; until then the bar stays
				// at 0.
				progressBarValue = progress;
				onFinishedFadeInCallback();
				fade.onFinishedFadeIn.RemoveListener(callback);
			};
			fade.onFinishedFadeIn.AddListener(callback);
		}
		fade.FadeIn();
	}

	public void Hide(Action onFinishedFadeOutCallback)
	{
		if (onFinishedFadeOutCallback != null)
		{
			callback = () =>
			{
				onFinishedFadeOutCallback();
				fade.onFinishedFadeOut.RemoveListener(callback);
			};
			fade.onFinishedFadeOut.AddListener(callback);
		}
		fade.FadeOut();
	}

	public void Close()
	{
		GameObjectHelper.Activate(this, false);
	}
}
