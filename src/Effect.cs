using System;
using UnityEngine;

/// <summary>
/// Pooled visual effect made of the particle systems under it. It plays for its duration (0 or
/// less: until stopped), or flies along a throw, then goes back to the pool by itself.
/// </summary>
public class Effect : CachedMonoBehaviour
{
	public EffectTypes type;
	public float duration = 1.0f;

	private ParticleSystem[] particleSystems;
	private Vector3 baseScale = Vector3.one;
	private float[] baseStartSizes;
	private float startSize = 1.0f;
	private float timeLeft;
	private bool isPlaying;

	private bool isThrown;
	private Vector3 throwFrom;
	private Vector3 throwControl;
	private Vector3 throwTo;
	private float throwTime;
	private float throwElapsed;
	private Action onLanded;
	private bool hasFinishEffect;
	private EffectTypes finishEffectType;

	#region Properties

	public EffectTypes Type
	{
		get { return type; }
	}

	public float Duration
	{
		get { return duration; }
	}

	public float TimeLeft
	{
		get { return timeLeft; }
	}

	public bool IsPlaying
	{
		get { return isPlaying; }
	}

	/// <summary>
	/// Start size of every particle system of the effect (the first one's when read).
	/// </summary>
	public float StartSize
	{
		get { return startSize; }
		set
		{
			startSize = value;
			foreach (ParticleSystem particle in particleSystems)
			{
				particle.startSize = value;
			}
		}
	}

	#endregion

	#region Public methods

	/// <summary>
	/// Plays again from the start at the prefab's size and scale (PoolManager calls it on spawn).
	/// </summary>
	public void Reset()
	{
		transform.localScale = baseScale;
		for (int i = 0; i < particleSystems.Length; i++)
		{
			particleSystems[i].startSize = baseStartSizes[i];
		}
		startSize = baseStartSizes.Length > 0 ? baseStartSizes[0] : 1.0f;
		timeLeft = duration;
		isPlaying = true;
		isThrown = false;
		onLanded = null;
		foreach (ParticleSystem particle in particleSystems)
		{
			particle.Clear();
			particle.Play();
		}
	}

	/// <summary>
	/// Follows aParent until stopped.
	/// </summary>
	public void Attach(Transform aParent)
	{
		if (aParent != null)
		{
			transform.parent = aParent;
			transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Stops playing and goes back to the pool; a second call does nothing.
	/// </summary>
	public void Stop()
	{
		if (!isPlaying)
		{
			return;
		}

		isPlaying = false;
		isThrown = false;
		onLanded = null;
		foreach (ParticleSystem particle in particleSystems)
		{
			particle.Stop();
		}
		PoolManager.Despawn(this);
	}

	/// <summary>
	/// Flies in a straight line from aFrom to aTo in aTime seconds, after aDelay seconds, then calls
	/// aCallback and stops.
	/// </summary>
	public void Throw(Vector3 aFrom, Vector3 aTo, float aTime, Action aCallback, float aDelay = 0f)
	{
		StartThrow(aFrom, (aFrom + aTo) * 0.5f, aTo, aTime, aDelay);
		onLanded = aCallback;
	}

	/// <summary>
	/// Flies along the quadratic curve through aControl, then leaves a finish effect at aTo and
	/// stops.
	/// </summary>
	public void BezierThrow(Vector3 aFrom, Vector3 aControl, Vector3 aTo, float aTime, EffectTypes aFinishEffectType)
	{
		StartThrow(aFrom, aControl, aTo, aTime, 0f);
		hasFinishEffect = true;
		finishEffectType = aFinishEffectType;
	}

	#endregion

	#region Private methods

	private void StartThrow(Vector3 aFrom, Vector3 aControl, Vector3 aTo, float aTime, float aDelay)
	{
		throwFrom = aFrom;
		throwControl = aControl;
		throwTo = aTo;
		throwTime = aTime;
		throwElapsed = -aDelay;
		onLanded = null;
		hasFinishEffect = false;
		isThrown = true;
		transform.position = aFrom;
	}

	private void UpdateThrow(float aDeltaTime)
	{
		throwElapsed += aDeltaTime;
		if (throwElapsed < 0f)
		{
			return;
		}

		float t = throwTime > 0f ? Mathf.Clamp01(throwElapsed / throwTime) : 1f;
		float u = 1f - t;
		Vector3 position = throwFrom * (u * u) + throwControl * (2f * u * t) + throwTo * (t * t);
		if (position != transform.position)
		{
			transform.LookAt(position);
		}
		transform.position = position;

		if (t >= 1f)
		{
			Action landed = onLanded;
			if (hasFinishEffect)
			{
				PoolManager.SpawnAt(throwTo, finishEffectType);
			}
			Stop();
			if (landed != null)
			{
				landed();
			}
		}
	}

	#endregion

	#region Unity methods

	protected override void Awake()
	{
		base.Awake();
		particleSystems = GetComponentsInChildren<ParticleSystem>(true);
		baseScale = transform.localScale;
		baseStartSizes = new float[particleSystems.Length];
		for (int i = 0; i < particleSystems.Length; i++)
		{
			baseStartSizes[i] = particleSystems[i].startSize;
		}
		startSize = baseStartSizes.Length > 0 ? baseStartSizes[0] : 1.0f;
	}

	/// <summary>
	/// Runs in game time, so effects hold while the game is paused.
	/// </summary>
	void Update()
	{
		if (!isPlaying)
		{
			return;
		}

		if (isThrown)
		{
			UpdateThrow(Time.deltaTime);
		}
		else if (duration > 0f)
		{
			timeLeft -= Time.deltaTime;
			if (timeLeft <= 0f)
			{
				Stop();
			}
		}
	}

	#endregion
}
