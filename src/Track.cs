using UnityEngine;

/// <summary>
/// One-way stretch between two waypoints. The constructor registers it on its start waypoint, so
/// mobs there can choose it.
/// </summary>
[System.Serializable]
public class Track
{
	public Waypoint startWaypoint;
	public Waypoint endWaypoint;
	public TrackType trackType;

	public Track()
	{
	}

	public Track(Waypoint aStartWaypoint, Waypoint anEndWaypoint, TrackType aTrackType = TrackType.Ground)
	{
		startWaypoint = aStartWaypoint;
		endWaypoint = anEndWaypoint;
		trackType = aTrackType;
		aStartWaypoint.AddTrack(this);
	}

	public float Length
	{
		get { return Vector3.Distance(startWaypoint.position, endWaypoint.position); }
	}

	public Vector3 GetPosition(float aDistance)
	{
		float length = Length;
		return length > 0f ? Vector3.Lerp(startWaypoint.position, endWaypoint.position, aDistance / length) : endWaypoint.position;
	}
}
