// Stand-in for Everyplay (outside library, a video recording and sharing service): answers as a
// desktop player without recording would; a view it is asked to show closes on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
	public static event Action<bool> ReadyForRecording;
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

	public static bool IsRecordingSupported()
	{
		return false;
	}

	public static bool IsRecording()
	{
		return false;
	}

	public static bool FaceCamIsVideoRecordingSupported()
	{
		return false;
	}

	public static bool FaceCamIsSessionRunning()
	{
		return false;
	}

	// Without recording there is nothing for these to start, stop, limit or tag.
	public static void SetMaxRecordingMinutesLength(int minutes) { }
	public static void StartRecording() { }
	public static void StopRecording() { }
	public static void SetMetadata(Dictionary<string, object> data) { }
	public static void FaceCamStartSession() { }
	public static void FaceCamStopSession() { }

	/// <summary>There is no face camera, so permission is refused.</summary>
	public static void FaceCamRequestRecordingPermission()
	{
		if (FaceCamRecordingPermission != null)
		{
			FaceCamRecordingPermission(false);
		}
	}

	public static void Show()
	{
		OpenView();
	}

	public static void ShowSharingModal()
	{
		OpenView();
	}

	static void OpenView()
	{
		var view = new GameObject("Everyplay");
		UnityEngine.Object.DontDestroyOnLoad(view);
		view.AddComponent<EveryplayView>();
	}

	class EveryplayView : MonoBehaviour
	{
		void Update()
		{
			Destroy(gameObject);
			if (WasClosed != null)
			{
				WasClosed();
			}
		}
	}
}
