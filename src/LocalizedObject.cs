/*
 * Base for components whose text follows the current language. Each instance keeps UpdateText
 * subscribed to language changes from Awake until OnDestroy, and refreshes again whenever it is
 * enabled.
 */
using UnityEngine;

public abstract class LocalizedObject : CachedMonoBehaviour
{
	public virtual void UpdateText()
	{
	}

	protected virtual void Update()
	{
	}

	protected virtual void Awake()
	{
		LanguageManager.onLanguageChanged += this.UpdateText;
	}

	protected virtual void OnDestroy()
	{
		LanguageManager.onLanguageChanged -= this.UpdateText;
	}

	protected virtual void OnEnable()
	{
		this.UpdateText();
	}

	protected virtual void OnDisable()
	{
	}
}
