/*
 * Holds an option piece whose cells sit in six slots at fixed local positions. ObjectsAtPositions
 * maps each slot to its cell object or to null. Rotate moves every cell one slot on and shifts the
 * array to match. SetRing then places the ring marker for two-cell pieces, and ResetPositions puts
 * each cell back at its slot's position. Single-cell pieces are skipped by Rotate and
 * ResetPositions.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ElriLio2{
	public class OptionScript : MonoBehaviour {
		
		public int IndexOfPosition;
		public List<GameObject> CellsIncluded;
		
		public GameObject[] ObjectsAtPositions;
		public GameObject MyRing;
		
		public int NumberOfCellsIncluded = 2;
		
		void Awake()
		{
			CellsIncluded = new List<GameObject>();
		}
		/// <summary>
		/// Six local offsets going clockwise from the left: slot 0 is left, 1 and 2 are above, 3 is
		/// right, and 4 and 5 are below.
		/// </summary>
		public static Vector3[] Positions = new Vector3[]{new Vector3(-0.652f, -0.004f, 0), new Vector3(-0.345f, 0.563f, 0), new Vector3(0.345f, 0.563f, 0), 
			new Vector3(0.652f, -0.004f, 0), new Vector3(0.345f, -0.563f, 0), new Vector3(-0.345f, -0.563f, 0)};
		
		
		public void Rotate()
		{
			if(NumberOfCellsIncluded == 1)
				return;
			Core.Audio.Play("TileSelected");

			GameObject[] objectsAtPositions = ObjectsAtPositions;

			// Each occupied slot i moves to the position of slot i+1, and slot 5 wraps to
			// Positions[0]. The array needs at least six entries.
			if(objectsAtPositions[0] != null)
				ObjectsAtPositions[0].transform.localPosition = Positions[1];
			if(objectsAtPositions[1] != null)
				ObjectsAtPositions[1].transform.localPosition = Positions[2];
			if(objectsAtPositions[2] != null)
				ObjectsAtPositions[2].transform.localPosition = Positions[3];
			if(objectsAtPositions[3] != null)
				ObjectsAtPositions[3].transform.localPosition = Positions[4];
			if(objectsAtPositions[4] != null)
				ObjectsAtPositions[4].transform.localPosition = Positions[5];
			if(objectsAtPositions[5] != null)
				ObjectsAtPositions[5].transform.localPosition = Positions[0];
			
			// The array is shifted right by one, with the last entry wrapping to the first. Each
			// index then again names the slot its object is drawn at; for example, the object at
			// index 0 ends at index 1.
			GameObject tempObject = ObjectsAtPositions[5];
			ObjectsAtPositions[5] = ObjectsAtPositions[4];
			ObjectsAtPositions[4] = ObjectsAtPositions[3];
			ObjectsAtPositions[3] = ObjectsAtPositions[2];
			ObjectsAtPositions[2] = ObjectsAtPositions[1];
			ObjectsAtPositions[1] = ObjectsAtPositions[0];
			ObjectsAtPositions[0] = tempObject;

			SetRing();

		}
		public void SetRing()
		{			
			// For two-cell pieces, the pair of occupied slots, always two apart, picks the ring
			// offset and the first matching pair wins. Any other cell count or pair leaves the
			// ring where it is.
			if(NumberOfCellsIncluded == 2)
			{
				if(ObjectsAtPositions[0] != null && ObjectsAtPositions[2] != null)
				{
					MyRing.transform.localPosition = new Vector3(-0.12f,0.19f,0);
				}
				else if(ObjectsAtPositions[1] != null && ObjectsAtPositions[3] != null)
				{
					MyRing.transform.localPosition = new Vector3(0.08f,0.19f,0);
				}
				else if(ObjectsAtPositions[2] != null && ObjectsAtPositions[4] != null)
				{
					MyRing.transform.localPosition = new Vector3(0.35f,0f,0);
				}
				else if(ObjectsAtPositions[3] != null && ObjectsAtPositions[5] != null)
				{		
					MyRing.transform.localPosition = new Vector3(0.1f,-0.22f,0);
				}
				else if(ObjectsAtPositions[0] != null && ObjectsAtPositions[4] != null)
				{
					MyRing.transform.localPosition = new Vector3(-0.12f,-0.22f,0);
				}
				else if(ObjectsAtPositions[1] != null && ObjectsAtPositions[5] != null)
				{
					MyRing.transform.localPosition = new Vector3(-0.34f,0f,0);
				}
			}
		}
		public void ResetPositions()
		{
			// Unlike Rotate, this keeps the array order and places each object at the position of
			// its current index.
			if(NumberOfCellsIncluded == 1)
				return;
			GameObject[] objectsAtPositions = ObjectsAtPositions;
			if(objectsAtPositions[0] != null)
				ObjectsAtPositions[0].transform.localPosition = Positions[0];
			if(objectsAtPositions[1] != null)
				ObjectsAtPositions[1].transform.localPosition = Positions[1];
			if(objectsAtPositions[2] != null)
				ObjectsAtPositions[2].transform.localPosition = Positions[2];
			if(objectsAtPositions[3] != null)
				ObjectsAtPositions[3].transform.localPosition = Positions[3];
			if(objectsAtPositions[4] != null)
				ObjectsAtPositions[4].transform.localPosition = Positions[4];
			if(objectsAtPositions[5] != null)
				ObjectsAtPositions[5].transform.localPosition = Positions[5];
		}
	}
}
