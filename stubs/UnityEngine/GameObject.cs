// Stand-in for Unity's GameObject: hierarchy, active state, tags, layers, components and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool persistent;
		internal Scene sceneOf;
		Transform transformComponent;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			sceneOf = SceneManager.LoadingScene;
			transformComponent = new Transform();
			Attach(transformComponent);
			Engine.Register(this);
			foreach (var t in components) AddComponent(t);
		}

		internal GameObject(string name, bool rect) : this(name)
		{
			if (rect) SwapToRectTransform();
		}

		internal void SwapToRectTransform()
		{
			if (transformComponent is RectTransform) return;
			var rt = new RectTransform();
			rt.CopyFrom(transformComponent);
			var parent = transformComponent.parent;
			var children = transformComponent.children.ToList();
			int index = parent != null ? transformComponent.GetSiblingIndex() : 0;
			transformComponent.SetParent(null, false);
			components[0] = rt;
			rt.gameObject = this;
			transformComponent = rt;
			if (parent != null) { rt.SetParent(parent, false); rt.SetSiblingIndex(index); }
			foreach (var c in children) { c.parentTransform = rt; rt.children.Add(c); }
			transformComponent.children.RemoveAll(c => c.parentTransform != rt);
		}

		void Attach(Component c) { c.gameObject = this; components.Add(c); }

		public Transform transform { get { return transformComponent; } }

		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
		/// not defined in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		/// <summary>
		/// Any int is stored as the layer in this stub, unlike Unity, which refuses values outside
		/// 0 to 31 with an error.
		/// </summary>
		public int layer { get; set; }

		public Scene scene { get { return sceneOf; } }

		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				for (var t = transformComponent; t != null; t = t.parentTransform)
					if (!t.gameObject.activeSelfFlag) return false;
				return !destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value || destroyed) return;
			bool parentActive = transformComponent.parentTransform == null || transformComponent.parentTransform.gameObject.activeInHierarchy;
			if (!value)
			{
				// As in Unity, activeSelf already reads false in the OnDisable that this call sends.
				var subtree = Subtree(false).ToList();
				activeSelfFlag = false;
				if (parentActive) Lifecycle.Deactivate(subtree);
			}
			else
			{
				activeSelfFlag = true;
				if (parentActive) Lifecycle.Activate(this);
			}
		}

		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return transformComponent;
			if (type == typeof(RectTransform)) { SwapToRectTransform(); return transformComponent; }
			// Only RequireComponent is honoured. A second component of a type marked
			// DisallowMultipleComponent is still added in this stub, unlike Unity, which refuses
			// it.
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Lifecycle.ComponentAdded(c);
			return c;
		}

		internal IEnumerable<Component> Live { get { return components.Where(c => IsAlive(c)); } }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) { return Live.FirstOrDefault(type.IsInstanceOfType); }

		public T[] GetComponents<T>() { return Live.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Subtree(includeInactive).SelectMany(g => g.Live.OfType<T>()).ToArray();
		}

		public T GetComponentInParent<T>() { return GetComponentsInParent<T>(false).FirstOrDefault(); }

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			for (var t = transformComponent; t != null; t = t.parentTransform)
				if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.Live.OfType<T>());
			return list.ToArray();
		}

		internal IEnumerable<GameObject> Subtree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (var child in transformComponent.children.ToList())
				foreach (var g in child.gameObject.Subtree(includeInactive))
					yield return g;
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var c in Live.ToList())
				if (c is MonoBehaviour) received |= Messages.Send(c, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (var root in Engine.AllGameObjects().Where(g => g.transform.parent == null && g.activeInHierarchy && g.name == parts[0]))
				{
					var t = root.transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.AllGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws.
			return Engine.AllGameObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			foreach (var child in transformComponent.children.ToList()) child.gameObject.DestroyNow();
			if (activeInHierarchy) Lifecycle.Deactivate(this);
			foreach (var c in components.ToList()) if (IsAlive(c)) Lifecycle.DestroyComponent(c, false);
			destroyed = true;
			transformComponent.SetParent(null, false);
			Engine.Unregister(this);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
