/*
 * Copies SortingOrder onto this object's Renderer on Awake and whenever SetOrder is called.
 */
using UnityEngine;

namespace ElriLio2 {
public class SetSortingOrder : MonoBehaviour {

	public int SortingOrder = 40;
	void Awake () {
		SetOrder();
	}

	public void SetOrder () {
		this.GetComponent<Renderer>().sortingOrder = SortingOrder;
	}
}
}
