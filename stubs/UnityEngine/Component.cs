// Stand-in for Unity's Component and Behaviour: the link to the GameObject and the enabled flag.
namespace UnityEngine
{
	/// <summary>
	/// Components forward their lookups, tag and messages to the GameObject they are attached to.
	/// </summary>
	public class Component : Object
	{
		internal GameObject attachedTo;

		public GameObject gameObject { get { return attachedTo; } internal set { attachedTo = value; } }

		public Transform transform { get { return attachedTo != null ? attachedTo.transform : null; } }

		public override string name
		{
			get { return attachedTo != null ? attachedTo.name : base.name; }
			set { if (attachedTo != null) attachedTo.name = value; else base.name = value; }
		}

		public string tag { get { return attachedTo.tag; } set { attachedTo.tag = value; } }

		public bool CompareTag(string t) { return attachedTo.CompareTag(t); }

		public T GetComponent<T>() { return attachedTo.GetComponent<T>(); }

		public T[] GetComponents<T>() { return attachedTo.GetComponents<T>(); }

		public T GetComponentInChildren<T>() { return attachedTo.GetComponentInChildren<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive) { return attachedTo.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>() { return attachedTo.GetComponentsInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return attachedTo.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return attachedTo.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { attachedTo.SendMessage(methodName, value, options); }

		internal override void DestroyNow()
		{
			// Destroying a Transform takes its whole GameObject here, unlike Unity, which refuses
			// and logs an error.
			if (this is Transform) { attachedTo?.DestroyNow(); return; }
			Hosting.Lifecycle.DestroyComponent(this, true);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				bool wasActive = isActiveAndEnabled;
				enabledFlag = value;
				Hosting.Lifecycle.EnabledChanged(this, wasActive);
			}
		}

		public bool isActiveAndEnabled { get { return enabledFlag && IsAlive(this) && gameObject != null && gameObject.activeInHierarchy; } }
	}
}
