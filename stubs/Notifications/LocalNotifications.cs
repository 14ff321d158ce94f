// Stand-in for the phone's local-notification service: it keeps what was scheduled (time, title,
// body) and puts it in the host's log. Nothing is shown on a device.
using System.Collections.Generic;
using UnityEngine;

namespace Notifications
{
	public static class LocalNotifications
	{
		public static readonly List<(int seconds, string title, string body)> Scheduled = new List<(int, string, string)>();

		public static void Schedule(int secondsFromNow, string title, string body)
		{
			Scheduled.Add((secondsFromNow, title, body));
			Host.Write($"notification in {secondsFromNow} s: {title} - {body}");
		}
	}
}
