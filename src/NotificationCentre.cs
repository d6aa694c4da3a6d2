using System.Collections.Generic;
using UnityEngine;
using IxlaVel.Gaming.Engine.Notifications;

/// <summary>
/// Messages by name: a posted notification calls the method of that name, with the notification,
/// on every observer of the name. Observers destroyed since are dropped.
/// </summary>
public class NotificationCentre : MonoBehaviour
{
	private readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public void AddObserver(Component observer, string name)
	{
		List<Component> list;
		if (!observers.TryGetValue(name, out list))
		{
			list = new List<Component>();
			observers[name] = list;
		}
		if (!list.Contains(observer))
		{
			list.Add(observer);
		}
	}

	public void RemoveObserver(Component observer, string name)
	{
		List<Component> list;
		if (observers.TryGetValue(name, out list))
		{
			list.Remove(observer);
		}
	}

	public void PostNotification(Notification notification)
	{
		List<Component> list;
		if (!observers.TryGetValue(notification.Name, out list))
		{
			return;
		}
		list.RemoveAll(observer => observer == null);
		foreach (Component observer in list.ToArray())
		{
			observer.SendMessage(notification.Name, notification, SendMessageOptions.DontRequireReceiver);
		}
	}
}
