using UnityEngine;

/// <summary>
/// Makes the dust puff of the hex mode where a big tile bursts, tinted as asked.
/// </summary>
public class MSOnPSManager : Singleton<MSOnPSManager>
{
	/// <summary>
	/// The dust effect; its renderer takes the colour.
	/// </summary>
	public GameObject dust;

	void Awake()
	{
		Me = this;
	}

	/// <summary>
	/// Puts a dust puff just in front of the given object and removes it once it has played.
	/// </summary>
	public Transform CreateDust(Transform at, Color color)
	{
		GameObject go = PrefabsFactory.Instantiate(dust);
		go.transform.position = at.position - new Vector3(0, 0, 1f);
		go.GetComponent<Renderer>().material.color = color;
		go.SetActive(true);
		PrefabsFactory.Destroy(go, 1.3f);
		return go.transform;
	}
}
