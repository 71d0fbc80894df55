using UnityEngine;

/// <summary>
/// Anything UIManager puts in order: shown or hidden with its GameObject, drawn at the depth it is
/// given through its NGUI panel.
/// </summary>
public class UIPanelObject : MonoBehaviour
{
	private UIPanel cachedPanel;
	private int depth;
	private float alpha = 1.0f;

	protected UIPanel Panel
	{
		get
		{
			if (cachedPanel == null)
			{
				cachedPanel = GetComponent<UIPanel>();
			}
			return cachedPanel;
		}
	}

	public bool IsShown
	{
		get { return gameObject.activeSelf; }
	}

	public int Depth
	{
		get { return depth; }
	}

	/// <summary>
	/// The highest depth this object uses; the next object in the order starts above it.
	/// </summary>
	public virtual int MaxDepth
	{
		get { return depth; }
	}

	public float Alpha
	{
		get { return Panel != null ? Panel.alpha : alpha; }
	}

	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

	public virtual void SetAlpha(float anAlpha)
	{
		alpha = anAlpha;
		if (Panel != null)
		{
			Panel.alpha = anAlpha;
		}
	}

	public virtual void SetDepth(int aDepth)
	{
		depth = aDepth;
		if (Panel != null)
		{
			Panel.depth = aDepth;
		}
	}

	/// <summary>
	/// Rebuilds what the panel shows; panels with content override it.
	/// </summary>
	public virtual void Refresh()
	{
	}

	protected virtual void Update()
	{
	}
}
