/*
 * On each enable, switches emission off on every child particle system, then a coroutine waits one
 * frame before re-enabling emission and playing them with their children.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
	ParticleSystem[] systems;
	
	void OnEnable()
	{
		systems = GetComponentsInChildren<ParticleSystem>();
		
		foreach ( ParticleSystem system in systems )
		{
			system.enableEmission = false;
		}
		
		StartCoroutine( "WaitFrame" );
	}
	
	IEnumerator WaitFrame()
	{
		yield return null;
		
		foreach ( ParticleSystem system in systems )
		{
			system.enableEmission = true;
			system.Play( true );
		}
	}
}
