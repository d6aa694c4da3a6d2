/*
 * Installs the Android API binding as soon as this component awakes in the scene.
 */
using UnityEngine;

namespace TapjoyUnity.Internal
{
	public sealed class TapjoyUnityInit : MonoBehaviour
	{
		private void Awake()
		{
			ApiBindingAndroid.Install();
		}
	}
}
