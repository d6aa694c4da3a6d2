// Stand-in for Unity's Animator: it keeps the parameters and the state asked for; no animation runs and no state machine behaviour is called.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public float speed { get; set; } = 1f;

		/// <summary>The state last asked for with Play.</summary>
		public string currentState { get; private set; }

		public void Play(string stateName) { currentState = stateName; }

		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters.Remove(name); }

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return Get(name, false); }

		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return Get(name, 0); }

		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }

		/// <summary>Back to the defaults: no parameters set, no state asked for.</summary>
		public void Rebind() { parameters.Clear(); currentState = null; }

		T Get<T>(string name, T fallback)
		{
			object v;
			return parameters.TryGetValue(name, out v) && v is T t ? t : fallback;
		}
	}

	public struct AnimatorStateInfo
	{
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}
}
