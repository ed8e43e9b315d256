/*
 * Registers an Android notification channel on Awake and keeps at most one gift reminder pending.
 * CreateNotifications first cancels every notification, then, for a positive delay, schedules one
 * reminder on that channel to fire that many seconds from now. A delay of zero or less only
 * cancels.
 */
using System;
using Unity.Notifications.Android;
using UnityEngine;

/// <summary>
/// Tells the player with a local notification when the free gift is ready.
/// </summary>
public class NotificationController : MonoBehaviour
{
	public static NotificationController _instance;

	private const string CHANNEL_ID = "gifts";

	void Awake()
	{
		_instance = this;
		AndroidNotificationCenter.RegisterNotificationChannel(new AndroidNotificationChannel(CHANNEL_ID, "Gifts", "Free gift reminders", Importance.Default));
	}

	public void CreateNotifications(int seconds)
	{
		CancelAll();
		if (seconds <= 0)
		{
			return;
		}

		var notification = new AndroidNotification();
		notification.Title = "Your free gift is ready!";
		notification.Text = "Come back and collect your free Stars.";
		notification.FireTime = DateTime.Now.AddSeconds(seconds);
		AndroidNotificationCenter.SendNotification(notification, CHANNEL_ID);
	}

	public void CancelAll()
	{
		AndroidNotificationCenter.CancelAllNotifications();
	}
}
