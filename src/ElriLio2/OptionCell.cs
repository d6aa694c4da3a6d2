/*
 * Tracks which board tiles a dragged option piece overlaps and lights each tile's hover child
 * while they overlap. When the piece is linked, it snaps onto a tile. The overlap list is shared
 * by the trigger callbacks, the link step and destruction, so any hover still recorded is turned
 * off at the end.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ElriLio2{
	public class OptionCell : MonoBehaviour 
	{
		List<GameObject> currentCollisions = new List<GameObject>();
		public int ColorIndex;
		void  OnDestroy(){
			ClearColliders();
		}
		/// <summary>
		/// Turns off the hover of every tile still recorded, then empties the list, so a second
		/// call does nothing.
		/// </summary>
		private void ClearColliders()
		{
			for(int i = 0; i < currentCollisions.Count; i++)
			{
				currentCollisions[i].GetComponent<GamePlayCell>().MyChildHover.SetActive(false);
			}
			currentCollisions.Clear();
		}
		protected void OnTriggerStay2D(Collider2D col)
		{
			// Only BaseTile-tagged colliders count. The Contains check keeps a tile from being
			// listed twice, because the stay callback repeats while the overlap lasts.
			if(col.CompareTag("BaseTile"))
			{
				if(!currentCollisions.Contains(col.gameObject))
				{
					currentCollisions.Add(col.gameObject);
				}	
				col.gameObject.GetComponent<GamePlayCell>().MyChildHover.SetActive(true);
			
			}
		}
		protected void  OnTriggerExit2D (Collider2D col) 
		{
			if(col.CompareTag("BaseTile"))
			{
				currentCollisions.Remove(col.gameObject);
				col.gameObject.GetComponent<GamePlayCell>().MyChildHover.SetActive(false);
			}
		}
		public void LinkTheTilesToGrid(GameObject TriggeredGameObject)
		{
			// Parents the piece to the board and places it 0.5 in front of the tile on z, with the
			// tile's scale.
			transform.parent = GameObject.Find("BoardParent").transform;
			transform.position = TriggeredGameObject.transform.position + new Vector3(0,0,-0.5f);
			transform.localScale = TriggeredGameObject.transform.localScale;
			gameObject.layer = 12;
			GamePlayCell gamePlayCellScript =  TriggeredGameObject.GetComponent<GamePlayCell>();
			gamePlayCellScript.IsLinked = true;
			gamePlayCellScript.LinkedObject = gameObject;
			gamePlayCellScript.ColorIndex = ColorIndex;
			gamePlayCellScript.MyChildHover.SetActive(false);
			GetComponent<CircleCollider2D>().radius = 0.67f;
			// The Rigidbody2D is removed, the tile's row and column are added to
			// SetOptionsIndexes, and ClearColliders then turns off any hover left from the drag.
			Destroy(gameObject.GetComponent<Rigidbody2D>());
			transform.GetComponent<SpriteRenderer>().sortingOrder = 11;
			DragAndMatchScript.Instance.SetOptionsIndexes.Add(new GridIndex(TriggeredGameObject.GetComponent<GamePlayCell>().RowNumber, TriggeredGameObject.GetComponent<GamePlayCell>().ColumnNumber));
			transform.GetChild(0).GetComponent<SetSortingOrder>().SortingOrder = 12;
			ClearColliders();
		}
	
	
	}
}
