/*
 * Wraps the Everyplay recording SDK in a single manager that survives scene loads. Start
 * subscribes to the SDK's events, sets the recording length limit and asks again for facecam
 * permission if it was granted before. The SDK callbacks update the static ReadyForRecording and
 * FaceCamPermissionGranted flags and raise EveryplayStateChanged, so listeners can refresh after
 * each change. The toggle methods start or stop screen and facecam recording.
 * StopRecordingIfNeeded stops both, opens the sharing view and stores a callback that
 * Everyplay_WasClosed runs once.
 */
using System;
using Assets.Scripts.UI.Panels;
using UnityEngine;
using System.Collections.Generic;
using Object = System.Object;

public class EveryplayManager : MonoBehaviour
{
	/// <summary>
	/// A value of zero or less leaves the SDK's own length limit in place, because Start applies
	/// only positive values.
	/// </summary>
	[SerializeField]
	int recordingMinutesLimit;

	/// <summary>
	/// Set by StopRecordingIfNeeded. It is run and cleared when the sharing view closes.
	/// </summary>
	SharingModalViewClosedCallback afterSharingModalCallback;
	public delegate void SharingModalViewClosedCallback();

	public static EveryplayManager Instance { get; private set; }
	public static bool SharingReady { get; private set; }
	public static bool ReadyForRecording { get; private set; }
	public static bool FaceCamPermissionGranted { get; private set; }

	public event Action EveryplayStateChanged;

	void Awake()
	{
		// Each Awake overwrites Instance, so a later manager takes over the reference. The earlier
		// one is not destroyed.
		Instance = this;
		DontDestroyOnLoad(this);
	}

	void Start()
	{
		// Becomes true only when ToggleRecording starts a recording.
		SharingReady = false;
		Everyplay.ReadyForRecording += Everyplay_ReadyForRecording;
		Everyplay.FaceCamRecordingPermission += Everyplay_FaceCamRecordingPermission;
		Everyplay.FaceCamSessionStarted += Everyplay_FaceCamSessionStarted;
		Everyplay.FaceCamSessionStopped += Everyplay_FaceCamSessionStopped;
		Everyplay.RecordingStarted += Everyplay_RecordingStarted;
		Everyplay.RecordingStopped += Everyplay_RecordingStopped;
		Everyplay.ThumbnailTextureReady += Everyplay_ThumbnailTextureReady;
		Everyplay.UploadDidComplete += Everyplay_UploadDidComplete;
		Everyplay.UploadDidProgress += Everyplay_UploadDidProgress;
		Everyplay.UploadDidStart += Everyplay_UploadDidStart;
		Everyplay.WasClosed += Everyplay_WasClosed;
		
		if (recordingMinutesLimit > 0)
		{
			Everyplay.SetMaxRecordingMinutesLength(recordingMinutesLimit);
		}

		// The stored flag is written by Everyplay_FaceCamRecordingPermission. Asking again lets
		// that callback set FaceCamPermissionGranted for this session.
		int regrantFacecam = PlayerPrefs.GetInt("Everyplay_facecam_granted", 0);

		if (regrantFacecam > 0) 
		{
			Everyplay.FaceCamRequestRecordingPermission();
		}
	}

	void Everyplay_WasClosed()
	{
		if (afterSharingModalCallback != null)
		{
			afterSharingModalCallback();
			// Cleared after the call, so a later close of the sharing view does not run it again.
			afterSharingModalCallback = null;
		}
	}

	void Everyplay_UploadDidStart(int videoId)
	{
		Debug.Log("upload started");
	}

	void Everyplay_UploadDidProgress(int videoId, float progress)
	{
		Debug.Log("upload: " + videoId + " progress: " + progress);
	}

	void Everyplay_UploadDidComplete(int videoId)
	{
		Debug.Log("upload: " + videoId + " finished");
	}

	void Everyplay_ThumbnailTextureReady(Texture2D texture, bool portrait)
	{
		
	}

	void Everyplay_RecordingStopped()
	{
		Debug.Log("recording stopped");
		if (EveryplayStateChanged != null)
		{
			EveryplayStateChanged();
		}
	}

	void Everyplay_RecordingStarted()
	{
		Debug.Log("recording started");
		if (EveryplayStateChanged != null)
		{
			EveryplayStateChanged();
		}
	}

	void Everyplay_FaceCamSessionStopped()
	{
		Debug.Log("facecam stopped");
	}

	void Everyplay_FaceCamSessionStarted()
	{
		Debug.Log("facecam started");
	}

	void Everyplay_FaceCamRecordingPermission(bool granted)
	{
		FaceCamPermissionGranted = granted;
		Debug.Log("facecam permissions granted: " + granted);
		// Only a grant is stored. A later denial leaves the stored flag at 1.
		if (granted) PlayerPrefs.SetInt("Everyplay_facecam_granted", 1);
		if (EveryplayStateChanged != null)
		{
			EveryplayStateChanged();
		}
	}

	void Everyplay_ReadyForRecording(bool recordingEnabled)
	{
		ReadyForRecording = recordingEnabled;
		Debug.Log("recording ready: " + ReadyForRecording);
		if (EveryplayStateChanged != null)
		{
			EveryplayStateChanged();
		}
	}
	internal void ShowEveryplayProfile()
	{
		Everyplay.Show();
	}

	/// <summary>
	/// Returns true only when this call started a recording. It returns false after stopping one or
	/// when recording is not possible. If recording is unsupported, control falls through to the
	/// second warning, so two warnings are logged.
	/// </summary>
	internal bool ToggleRecording()
	{
		if (ReadyForRecording)
		{
			bool supported = Everyplay.IsRecordingSupported();
			if (supported)
			{
				bool isRecording = Everyplay.IsRecording();
				if (isRecording)
				{
					Everyplay.StopRecording();
					return false;
				}
				else
				{
					Everyplay.StartRecording();
					SharingReady = true;
					return true;
				}
			}
			else
			{
				Debug.LogWarning("Recording didn't start. ReadyForRecording="+ ReadyForRecording + ", but IsRecordingSupported returned false");
			}
		}
		Debug.LogWarning("Recording didn't start. ReadyForRecording = " + ReadyForRecording);
		return false;
	}

	/// <summary>
	/// Metadata is sent only when the form is Filled. The sharing view opens either way.
	/// </summary>
	internal void ShareVideo(UIEveryplayPanel.EveryplayMetaData aMetaDataDictionary)
	{
		if (aMetaDataDictionary.Filled)
		{
			Dictionary<string, System.Object> metaData = aMetaDataDictionary.convertToDictionary();
			if (Debug.isDebugBuild)
			{
				foreach (KeyValuePair<string, System.Object> keyValuePair in metaData)
				{
					Debug.Log(keyValuePair.Key + " : " + keyValuePair.Value );
				}
			}
			Everyplay.SetMetadata(metaData);
		}
		Everyplay.ShowSharingModal();
	}

	/// <summary>
	/// Without permission this only asks for it and returns false; the answer arrives later through
	/// Everyplay_FaceCamRecordingPermission. If the SDK is ready but facecam video is unsupported,
	/// permission is asked for again. If it is not ready, a warning is logged.
	/// </summary>
	internal bool ToggleFaceRecording()
	{
		if (!FaceCamPermissionGranted)
		{
			Everyplay.FaceCamRequestRecordingPermission();
			return false;
		}
		bool supported = Everyplay.FaceCamIsVideoRecordingSupported();
		if (ReadyForRecording && supported)
		{
			bool isRunning = Everyplay.FaceCamIsSessionRunning();
			if (isRunning)
			{
				Everyplay.FaceCamStopSession();
				return false;
			}
			else
			{
				Everyplay.FaceCamStartSession();
				return true;
			}
		}
		else if (ReadyForRecording)
		{
			Everyplay.FaceCamRequestRecordingPermission();
		}
		else
		{
			Debug.LogWarning("Recording didn't start. Is supported: " + supported + " is ready for recording: " + ReadyForRecording);
		}
		return false;
	}

	/// <summary>
	/// Both stop calls run whichever recording was active. Returns false, and stores no callback,
	/// when neither screen nor facecam recording is running.
	/// </summary>
	internal bool StopRecordingIfNeeded(SharingModalViewClosedCallback LoadMainMenuAfterRecordingStopped, UIEveryplayPanel.EveryplayMetaData aMetaData)
	{
		if (Everyplay.IsRecording() || Everyplay.FaceCamIsSessionRunning())
		{
			Everyplay.StopRecording();
			Everyplay.FaceCamStopSession();
			ShareVideo(aMetaData);
			afterSharingModalCallback = LoadMainMenuAfterRecordingStopped;
			return true;
		}
		return false;
	}

	internal bool IsRecording()
	{
		return Everyplay.IsRecording();
	}

	internal bool IsFaceRecording()
	{
		return Everyplay.FaceCamIsSessionRunning();
	}
}
