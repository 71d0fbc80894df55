using UnityEngine;

/// <summary>
/// Base of the managers that exist once: Awake stores the component as the instance, then calls
/// Init. The subclasses' Instance properties find or create it.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	protected static T instance;

	public static T Instance
	{
		get { return instance; }
	}

	public static bool HasInstance
	{
		get { return instance != null; }
	}

	protected virtual void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = (T)this;
		Init();
	}

	protected virtual void Init()
	{
	}

	protected virtual void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	protected virtual void OnApplicationPause(bool aPaused)
	{
	}
}
