using System;
using System.Collections.Generic;

namespace Valtanix {
	/// <summary>
	/// Reuses elements: Get hands out a returned one, or a new one when none is free; Release
	/// takes one back.
	/// </summary>
	[Serializable]
	public abstract class BaseObjectPool<T> where T : class {
		[NonSerialized]
		readonly Stack<T> free = new Stack<T> ();

		protected abstract T CreateElement ();

		protected abstract void DestroyElement (T element);

		protected virtual void OnObjectReturned (T element) {
		}

		public T Get () {
			return free.Count > 0 ? free.Pop () : CreateElement ();
		}

		public void Release (T element) {
			free.Push (element);
			OnObjectReturned (element);
		}
	}
}
