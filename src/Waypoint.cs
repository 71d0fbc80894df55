/*
 * A node on the mob path. It stores its outgoing tracks and the conditional selectors that decide
 * where a mob goes next and which events fire when it arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class Waypoint
{
//properties
    public Vector3 position;
    public bool isSealed = false;   // if true you never face the situation of 2 tracks connected only on both sides
    public List<Track> trackList;           // collection of all tracks starting from this waypoint
    public List<TrackSelector> trackSelectorList;
    public List<EventSelector> eventSelectorList;
    public int visitCounter = 0;
    public Track defaultTrack;
    public string Name;                    //needed by editor to uniquely identify a Waypoint. Not used in official game, however it must not overlap with other waypoints names


//methods
    public Waypoint(Vector3 aPosition)
    {
        position = aPosition;
        // A fresh GUID keeps the default name distinct from other waypoints.
        Name = System.Guid.NewGuid().ToString();
    }
    public Waypoint():this(Vector3.zero)
    {
    }
    public void RemoveTrack(Track aTrack)
    {
        if (trackList == null) return;
        trackList.Remove(aTrack);
    }

    public void AddTrack(Track aTrack)
    {
        if (trackList == null) trackList = new List<Track>();
        trackList.Add(aTrack);
    }

    /// <summary>
    /// Tries in order: the first selector whose conditions pass, then defaultTrack, then a fallback
    /// that works only for one or two tracks. Otherwise it returns null.
    /// </summary>
    public Track ChooseTrack(Mob aMob)
    {
        if (trackSelectorList != null && trackSelectorList.Count > 0)
        {
            for (int i = 0; i < trackSelectorList.Count; i++)
            {
                if (trackSelectorList[i].CheckConditions(aMob)) return trackSelectorList[i].track;
            }
        }

        if (defaultTrack != null) return defaultTrack;

        // With more than two tracks and no selector or default, no track is chosen. A null
        // trackList throws here.
        if (trackList.Count > 0 && trackList.Count <= 2)
        {
            if (aMob.currentTrack == null) return trackList[0];

            for (int i = 0; i < trackList.Count; i++)
            {
                // Skips the track leading back to where the mob came from. For example, with
                // tracks to W1 and W2 and a mob whose current track starts at W1, the W2 track is
                // returned.
                if (trackList[i].endWaypoint != aMob.currentTrack.startWaypoint) return trackList[i];
            }
        }

        return null;
    }

    public void PerformActions(Mob aMob)
    {
        if (eventSelectorList == null) return;

        // Unlike ChooseTrack, this runs every matching event in list order, not just the first.
        for (int i = 0; i < eventSelectorList.Count; i++)
        {
            if (eventSelectorList[i].CheckConditions(aMob))
            {
                eventSelectorList[i].tdEvent.PerformAction(aMob);
            }
        }
    }

    public void AddTrackSelector(TrackSelector aTrackSelector)
    {
        if (trackSelectorList == null) trackSelectorList = new List<TrackSelector>();

        trackSelectorList.Add(aTrackSelector);
    }

    public void AddEventSelector(EventSelector anEventSelector)
    {
        if (eventSelectorList == null) eventSelectorList = new List<EventSelector>();

        eventSelectorList.Add(anEventSelector);
    }
}
