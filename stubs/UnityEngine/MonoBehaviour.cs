// Stand-in for Unity's MonoBehaviour: coroutines and Invoke by method name; the engine sends the lifecycle messages.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// A null routine gives null in this stub, unlike Unity, which throws a
			// NullReferenceException.
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine);
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = Messages.Call(this, methodName, value, false) as IEnumerator;
			if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var c = StartCoroutine(routine);
			if (c != null) c.waitingName = methodName;
			return c;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var c in coroutines.Where(c => c.routine == routine).ToList()) Coroutines.Stop(c);
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null) Coroutines.Stop(routine); }

		public void StopCoroutine(string methodName)
		{
			foreach (var c in coroutines.Where(c => c.waitingName == methodName).ToList()) Coroutines.Stop(c);
		}

		public void StopAllCoroutines() { foreach (var c in coroutines.ToList()) Coroutines.Stop(c); }

		public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }

		public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		public static ScriptableObject CreateInstance(System.Type type)
		{
			var so = (ScriptableObject)System.Activator.CreateInstance(type, true);
			Messages.Send(so, "Awake", null, false);
			Messages.Send(so, "OnEnable", null, false);
			return so;
		}
	}
}
