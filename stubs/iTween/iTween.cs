// Stand-in for iTween (outside library): ShakePosition, run by an iTween component on the shaken
// object that jolts its position by less each frame and puts it back when the time is up.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 amount;
	Vector3 origin;
	float time;
	float elapsed;
	bool ignoreTimeScale;
	bool stopped;

	/// <summary>Reads "x", "y", "z", "time" (1 unless given) and "ignoretimescale"; a new shake ends the running one.</summary>
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		foreach (iTween running in target.GetComponents<iTween>())
		{
			running.Stop();
		}
		iTween shake = target.AddComponent<iTween>();
		shake.amount = new Vector3(Read(args, "x", 0f), Read(args, "y", 0f), Read(args, "z", 0f));
		shake.time = Read(args, "time", 1f);
		shake.ignoreTimeScale = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
		shake.origin = target.transform.position;
	}

	static float Read(Hashtable args, string key, float fallback)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	void Update()
	{
		if (stopped)
		{
			return;
		}
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed >= time)
		{
			Stop();
			return;
		}
		float left = 1f - elapsed / time;
		transform.position = origin + new Vector3(UnityEngine.Random.Range(-amount.x, amount.x), UnityEngine.Random.Range(-amount.y, amount.y),
			UnityEngine.Random.Range(-amount.z, amount.z)) * left;
	}

	void Stop()
	{
		if (!stopped)
		{
			stopped = true;
			transform.position = origin;
			Destroy(this);
		}
	}
}
