using UnityEngine;

/// <summary>
/// Collider over the two tracks between a pair of waypoints. Its tag tells skills whether they may
/// be aimed there: water or not, and interactive or not.
/// </summary>
public class TrackPair : CachedMonoBehaviour
{
	public const string TRACK_PAIR_TAG = "TrackPair";
	public const string WATER_TRACK_PAIR_TAG = "WaterTrackPair";
	public const string NON_INTERACTIVE_STRING = "NonInteractive";

	public bool isInteractive = true;

	[System.NonSerialized]
	public Track track;
	[System.NonSerialized]
	public Track reverseTrack;

	void Start()
	{
		bool isWater = track != null && track.trackType == TrackType.Water;
		gameObject.tag = (isInteractive ? string.Empty : NON_INTERACTIVE_STRING) + (isWater ? WATER_TRACK_PAIR_TAG : TRACK_PAIR_TAG);
	}
}
