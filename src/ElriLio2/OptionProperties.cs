/*
 * Plain serializable data for one option: a cell count (default 1), a position index (default 0),
 * a list of color indexes and a list of object positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace ElriLio2
{
	[Serializable]
	public class OptionProperties
	{
		public int NumberOfCells;
		public int IndexOfPosition;
		public List<int> ColorIndexesAtPosition;
		public List<Vector3> ColorObjectsPositions;
		public OptionProperties()
		{
			NumberOfCells = 1;
			IndexOfPosition = 0;
			ColorIndexesAtPosition = new List<int>();
			ColorObjectsPositions = new List<Vector3>();
		}
	}
}
