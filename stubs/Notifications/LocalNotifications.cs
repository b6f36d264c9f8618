// Stand-in for the device's local notification service: it keeps what the game schedules and, when one is due on
// the engine's clock, "delivers" it by logging it. Nothing reaches a real device. The service lives on a hidden
// object, so Engine.Reset clears it with everything else.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Notifications
{
	public class LocalNotification
	{
		public int Id;
		public string Title;
		public string Body;
		/// <summary>
		/// Time.unscaledTime at which it is delivered.
		/// </summary>
		public float FireTime;
	}

	public static class LocalNotifications
	{
		static readonly List<LocalNotification> s_None = new List<LocalNotification>();

		public static IList<LocalNotification> Pending
		{
			get { return Service.Current == null ? s_None : Service.Current.Pending; }
		}

		public static IList<LocalNotification> Delivered
		{
			get { return Service.Current == null ? s_None : Service.Current.Delivered; }
		}

		/// <summary>
		/// Returns the id that Cancel takes.
		/// </summary>
		public static int Schedule(TimeSpan delay, string title, string body)
		{
			Service service = Service.Get();
			LocalNotification notification = new LocalNotification
			{
				Id = ++service.LastId,
				Title = title,
				Body = body,
				FireTime = Time.unscaledTime + (float)delay.TotalSeconds
			};
			service.Pending.Add(notification);
			Debug.Log("Notification scheduled #" + notification.Id + " in " + delay.TotalSeconds + " s: " + title);
			return notification.Id;
		}

		public static void Cancel(int id)
		{
			if (Service.Current != null)
				Service.Current.Pending.RemoveAll(n => n.Id == id);
		}

		class Service : MonoBehaviour
		{
			public static Service Current;
			public int LastId;
			public readonly List<LocalNotification> Pending = new List<LocalNotification>();
			public readonly List<LocalNotification> Delivered = new List<LocalNotification>();

			public static Service Get()
			{
				if (Current == null)
				{
					GameObject device = new GameObject("Local Notifications");
					DontDestroyOnLoad(device);
					Current = device.AddComponent<Service>();
				}
				return Current;
			}

			void Update()
			{
				foreach (LocalNotification n in Pending.ToArray())
				{
					if (n.FireTime > Time.unscaledTime)
						continue;
					Pending.Remove(n);
					Delivered.Add(n);
					Debug.Log("Notification delivered #" + n.Id + ": " + n.Title + " - " + n.Body);
				}
			}
		}
	}
}
