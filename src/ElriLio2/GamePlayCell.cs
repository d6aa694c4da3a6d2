using UnityEngine;
using System;

namespace ElriLio2
{
    /// <summary>
    /// Calls class used for creating board
    /// </summary>
    public class GamePlayCell : MonoBehaviour
    {
        /// <summary>
        /// Row number of grid
        /// </summary>

        public int RowNumber;
        /// <summary>
        /// Column number of grid
        /// </summary>

        public int ColumnNumber;
        /// <summary>
        /// keeps track of whether specific cell was linked with gameobject
        /// </summary>

		public bool IsLinked ;

        /// <summary>
        /// Objects
        /// </summary>

		public GameObject LinkedObject;

        /// <summary>
        /// The highlight obj.
        /// </summary>
        public GameObject MyChildHover;

        /// <summary>
        /// Color Index of cell
        /// </summary>
        public int ColorIndex;

        /// <summary>
        /// Is cell disabled?
        /// </summary>
        public bool IsDisabled = false;

        /// <summary>
        /// This resets only the position and the link flag; LinkedObject, ColorIndex and IsDisabled
        /// keep their values.
        /// </summary>
        public void SetDefaults()
        {
            RowNumber = 0;
            ColumnNumber = 0;
            IsLinked = false;
        }
	}
}
