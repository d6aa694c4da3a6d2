/*
 * Destroys its own GameObject on Start; ChangeBrawlDebugMode does nothing.
 */
using System;
using UnityEngine;

public class BrawlDebugHandler : MonoBehaviour
{
	private void Start()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void ChangeBrawlDebugMode(int modeChange)
	{
	}
}
