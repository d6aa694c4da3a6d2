using UnityEngine;

namespace ElriLio2 {
public class RotateRing : MonoBehaviour {

	public float speed=30;

	// Update is called once per frame
	void Update () {
		// Subtracting turns clockwise at speed degrees per second.
		transform.eulerAngles -= new Vector3(0,0,Time.deltaTime*speed);
	}
}
}
