/*
 * Shows connection progress as an image fill and moves itself in front of sibling UI when enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConnectionLoadingPanel : MonoBehaviour
{
	public Image progressBarImage;
	public Text labelText;

	public float progressBarValue{
		get{
			if(progressBarImage != null)
				return progressBarImage.fillAmount;

			// Without an image, progress reads as complete.
			return 1;
		}

		set{
			if(progressBarImage != null)
				progressBarImage.fillAmount = Mathf.Clamp01(value);
		}
	}

	protected virtual void OnEnable()
	{
		// The last sibling renders on top.
		transform.SetAsLastSibling();
	}

	public virtual void Show(float progressBarValue)
	{
		if(progressBarImage != null)
			progressBarImage.fillAmount = progressBarValue;

		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}
}
