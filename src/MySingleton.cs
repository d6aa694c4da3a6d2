/*
 * Two generic MonoBehaviour base classes each keep one static instance per concrete type T,
 * exposed through Me. Singleton only returns what a subclass assigned. On its first read,
 * SingletonAuto looks for existing T components, keeps the first and destroys the rest, and
 * creates a new GameObject holding T if none is found. Both setters destroy the held GameObject
 * when given null. When T carries SignletonSetting with Persistent true, they mark a new instance
 * DontDestroyOnLoad.
 */
using System;
using UnityEngine;
using System.Reflection;

public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected Singleton()
	{
	}

	/// <summary>
	/// Static fields in a generic class are separate for each closed type, so each T gets its own
	/// slot.
	/// </summary>
	private static T _instance;

	public static T Me
	{
		get
		{
			return Singleton<T>._instance;
		}
		protected internal set
		{
			if (value == null)
			{
				// Unity's bool conversion is false for an object already destroyed, so Destroy is
				// not called on it again.
				if (Singleton<T>._instance && Singleton<T>._instance.gameObject)
				{
					UnityEngine.Object.Destroy(Singleton<T>._instance.gameObject);
				}
				Singleton<T>._instance = null;
			}
			else
			{
				Singleton<T>._instance = value;
				var t = typeof(T);
				var settings = Attribute.GetCustomAttribute(t, typeof(SignletonSetting)) as SignletonSetting;
				if (settings != null && settings.Persistent)
				{
					UnityEngine.Object.DontDestroyOnLoad(Singleton<T>._instance.gameObject);
				}
			}
		}
	}
}

public abstract class SingletonAuto<T> : MonoBehaviour where T : MonoBehaviour
{
	protected SingletonAuto()
	{
	}

	private static T _instance;

	public static T Me
	{
		get
		{
			if (SingletonAuto<T>._instance == null)
			{
				var t = typeof(T);

				var arr = UnityEngine.Object.FindObjectsOfType<T>();
				if (arr.Length > 0)
				{
					// Assigning through the setter, not the field, applies the persistence
					// setting.
					SingletonAuto<T>.Me = arr[0];
					if (arr.Length > 1)
					{
						Debug.LogWarning("There is more than one instance of Singleton of type \"" + t + "\". Keeping the first named" + arr[0].name + ". Destroying the others.");
						// Index 0 is kept, so the loop starts at 1. It destroys each extra copy's
						// whole GameObject, not just the component.
						for (int n = 1; n < arr.Length; n++)
						{
							UnityEngine.Object.Destroy(arr[n].gameObject);
						}
					}
				}
				else
				{
					var go = new GameObject();
					go.name = t.ToString();
					SingletonAuto<T>.Me = go.AddComponent<T>();
				}
			}
			return SingletonAuto<T>._instance;
		}
		protected internal set
		{
			if(value == null)
			{
				if (SingletonAuto<T>._instance && SingletonAuto<T>._instance.gameObject)
				{
					UnityEngine.Object.Destroy(SingletonAuto<T>._instance.gameObject);
				}
				SingletonAuto<T>._instance = null;
			}
			else
			{
				SingletonAuto<T>._instance = value;
				var t = typeof(T);
				var settings = Attribute.GetCustomAttribute(t, typeof(SignletonSetting)) as SignletonSetting;
				if(settings != null && settings.Persistent)
				{
					UnityEngine.Object.DontDestroyOnLoad(SingletonAuto<T>._instance.gameObject);
				}
			}
		}
	}
}
