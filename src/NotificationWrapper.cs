/*
 * Holds one local notification: its text, its type, and an interval that is also split into day,
 * hour, minute and second fields. The constructor supplies placeholder text, a zero interval and
 * TimeNotification.
 */
using UnityEngine;
using System;

public class NotificationWrapper
{
	#region public
	public string alertBody;
	public TimeSpan interval;
	public NotificationType type;

	public int days;
	public int hours;
	public int mins;
	public int secs;
	#endregion pubilc
	
	#region methods

	public
	NotificationWrapper()
	{
		alertBody = "Enter alert text";
		interval = TimeSpan.Zero;
		days = hours = mins = secs = 0;

		type = NotificationType.TimeNotification;
	}


	#endregion methods
	
	override
	public string ToString()
	{
			
		return string.Format("AlertBody: {0}\t TimeSpan: {1}\t Type: {2}",alertBody, this.interval, this.type);
	}
}
