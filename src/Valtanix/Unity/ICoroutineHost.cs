using System.Collections;
using UnityEngine;

namespace Valtanix.Unity {
	/// <summary>
	/// Runs coroutines for objects that are not behaviours themselves.
	/// </summary>
	public interface ICoroutineHost {
		Coroutine StartCoroutine (IEnumerator routine);
	}
}
