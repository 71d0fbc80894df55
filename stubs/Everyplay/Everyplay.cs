// Stand-in for Everyplay (outside library, a video recording and sharing service): holds the recording
// state as the service would, though nothing is captured or uploaded; there is no face camera, so its
// permission is refused. It is ready for recording as soon as a listener asks, and a view it is asked
// to show closes on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Everyplay
{
	static Action<bool> readyForRecording;
	static bool recording;

	public static event Action<bool> ReadyForRecording
	{
		add
		{
			readyForRecording += value;
			value(true);
		}
		remove { readyForRecording -= value; }
	}

	public static event Action<bool> FaceCamRecordingPermission;
	public static event Action RecordingStarted;
	public static event Action RecordingStopped;
	public static event Action FaceCamSessionStarted;
	public static event Action FaceCamSessionStopped;
	public static event Action WasClosed;
	public static event Action<int> UploadDidStart;
	public static event Action<int, float> UploadDidProgress;
	public static event Action<int> UploadDidComplete;
	public static event Action<Texture2D, bool> ThumbnailTextureReady;

	/// <summary>The metadata of the next shared video.</summary>
	public static Dictionary<string, object> Metadata { get; private set; }

	public static bool IsRecordingSupported()
	{
		return true;
	}

	public static bool IsRecording()
	{
		return recording;
	}

	public static bool FaceCamIsVideoRecordingSupported()
	{
		return false;
	}

	public static bool FaceCamIsSessionRunning()
	{
		return false;
	}

	/// <summary>Nothing is captured, so there is no length to limit.</summary>
	public static void SetMaxRecordingMinutesLength(int minutes)
	{
	}

	public static void StartRecording()
	{
		if (!recording)
		{
			recording = true;
			Debug.Log("Everyplay: recording started");
			if (RecordingStarted != null)
			{
				RecordingStarted();
			}
		}
	}

	public static void StopRecording()
	{
		if (recording)
		{
			recording = false;
			Debug.Log("Everyplay: recording stopped");
			if (RecordingStopped != null)
			{
				RecordingStopped();
			}
		}
	}

	public static void SetMetadata(Dictionary<string, object> data)
	{
		Metadata = new Dictionary<string, object>(data);
		Debug.Log("Everyplay: metadata " + string.Join(", ", data.Select(d => d.Key + "=" + d.Value)));
	}

	// There is no face camera: no session starts, so none stops.
	public static void FaceCamStartSession() { }
	public static void FaceCamStopSession() { }

	public static void FaceCamRequestRecordingPermission()
	{
		if (FaceCamRecordingPermission != null)
		{
			FaceCamRecordingPermission(false);
		}
	}

	public static void Show()
	{
		OpenView("profile");
	}

	public static void ShowSharingModal()
	{
		OpenView("sharing");
	}

	static void OpenView(string aView)
	{
		Debug.Log("Everyplay: " + aView + " view opened");
		var view = new GameObject("Everyplay");
		UnityEngine.Object.DontDestroyOnLoad(view);
		view.AddComponent<EveryplayView>();
	}

	class EveryplayView : MonoBehaviour
	{
		void Update()
		{
			Destroy(gameObject);
			Debug.Log("Everyplay: view closed");
			if (WasClosed != null)
			{
				WasClosed();
			}
		}
	}
}
