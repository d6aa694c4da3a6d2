// Stand-in for Unity's Animator: it keeps the parameters and the state asked for; no animation runs and no state machine behaviour is called.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		/// <summary>The state last asked for with Play.</summary>
		public string currentState { get; private set; }

		public void Play(string stateName) { currentState = stateName; }

		public void SetTrigger(string name) { parameters[name] = true; }

		public void SetBool(string name, bool value) { parameters[name] = value; }

		/// <summary>Back to the defaults: no parameters set, no state asked for.</summary>
		public void Rebind() { parameters.Clear(); currentState = null; }
	}

	public struct AnimatorStateInfo
	{
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}
}
