/*
 * Keeps a static list of notification entries that the static constructor fills once from the
 * "notifications" resource. Each element child of the root becomes one NotificationWrapper, read
 * from its TimeSpan, AlertBody and Type children. AllNotifications yields the live list lazily,
 * and AddNotification appends a default entry.
 */
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System;
using UnityEngine;

public enum NotificationType
{
	TimeNotification,
	PlanetNotification,
	ProducerNotification,
	DiamondNotification,
	OneDimondNotification
}

public static class Notifications
{
	#region properties
	private const string NOTIFICATIONS_FILE_NAME = "notifications";

	private static List<NotificationWrapper> localNotifications;

    #endregion properties


    #region constructor

    static
	Notifications()
	{
		localNotifications = new List<NotificationWrapper>();
		LoadNotifications();
	}

    #endregion constructor

    #region private

    static string
	GetFullPath(string aFileName)
    {
		return string.Format("{0}/{1}.xml", ResourcesManager.FULL_RESOURCES_NOTIFICATIONS_PATH, aFileName);
    }

	#endregion private


	#region methods

	public
	static IEnumerable AllNotifications()
	{
		// Enumerates the live list, so calling LoadNotifications or AddNotification while
		// iterating makes the enumerator throw.
		foreach (NotificationWrapper wrap in localNotifications)
		{
			yield return wrap;
		}
	}

	/// <summary>
	/// LoadNotifications
	/// </summary>
	public
	static void LoadNotifications()
	{
		try
		{
			// Cleared first; if parsing fails midway, the entries read before the failure remain.
			localNotifications.Clear();

			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(ResourcesManager.GetNotifications(NOTIFICATIONS_FILE_NAME).text);

			XmlNode rootNode = xmlDocument.DocumentElement;
			foreach (XmlNode node in rootNode.ChildNodes)
			{
				ReadNotificationWrapper(node);
			}

		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}

	}

	static void
	ReadNotificationWrapper(XmlNode notificationNode)
	{
		// Comments and other non-element children are skipped.
		if(notificationNode.NodeType != XmlNodeType.Element)
		{
			return;
		}

		NotificationWrapper wrapper = new NotificationWrapper();
		

		// Child order does not matter; a repeated child overwrites the earlier value.
		foreach (XmlNode node in notificationNode.ChildNodes)
		{
			if (node.Name == "TimeSpan")
			{
				TimeSpan span = TimeSpan.Zero;
				// A failed parse leaves span at zero. "1.02:30:00" gives days 1, hours 2, mins 30
				// and secs 0.
				TimeSpan.TryParse(node.InnerText, out span);
				wrapper.interval = span;

				wrapper.days = span.Days;
				wrapper.hours = span.Hours;
				wrapper.mins = span.Minutes;
				wrapper.secs = span.Seconds;
			}

			if (node.Name == "AlertBody")
			{
				wrapper.alertBody = node.InnerText;
			}

			if (node.Name == "Type")
			{
				try
				{
					wrapper.type = (NotificationType)Enum.Parse(typeof(NotificationType), node.InnerText);
				}
				catch (Exception e)
				{
					XTDDebug.Log(e.ToString());

					// An unknown type name is logged and falls back to TimeNotification.
					wrapper.type = NotificationType.TimeNotification;
				}
			}
		}


		localNotifications.Add(wrapper);

	}

	public static void
	AddNotification()
	{
		localNotifications.Add(new NotificationWrapper());
	}
	#endregion methods
}
