using UnityEngine;

/// <summary>
/// Shown while a level scene loads: a random loading picture, a progress bar and its percentage.
/// </summary>
public class UILoadingPanel : UIFadingPanel
{
	public UITexture loadingTexture;
	/// <summary>
	/// The bar's full width in the prefab stands for 100%.
	/// </summary>
	public UIWidget progressBar;
	public UILabel labelProgress;

	private int fullWidth;

	public override UIPanelType PanelType
	{
		get { return UIPanelType.UILoadingPanel; }
	}

	protected override void Awake()
	{
		base.Awake();
		if (progressBar != null)
		{
			fullWidth = progressBar.width;
		}
	}

	public void Reset()
	{
		if (loadingTexture != null)
		{
			loadingTexture.mainTexture = ResourcesManager.GetUiLoadingTextureRandomly();
		}
		SetProgress(0.0f);
	}

	public void SetProgress(float aProgress)
	{
		float progress = Mathf.Clamp01(aProgress);
		if (progressBar != null)
		{
			progressBar.width = Mathf.RoundToInt(fullWidth * progress);
		}
		if (labelProgress != null)
		{
			labelProgress.text = Mathf.RoundToInt(progress * 100.0f) + "%";
		}
	}
}
