/*
 * Caps the label's preferred width and height at maxWidth and maxHeight: each layout pass compares
 * the base preferred size to the limit and stores the cap, and the preferred-size getters return
 * the stored value instead of the base one while it is positive. A limit of 0 or less never sets a
 * cap.
 */
using UnityEngine;
using Valtanix.UI;

public class LabelWithMaxSize : Label
{
	public float maxWidth;
	public float maxHeight;

	private float requiredWidth = -1f;
	private float requiredHeight = -1f;

	public override float preferredHeight
	{
		get 
		{
			float preferredSize = base.preferredHeight;
			return requiredHeight <= 0 ? preferredSize : requiredHeight;
		}
	}

	public override float preferredWidth 
	{
		get
		{
			float preferredSize = base.preferredWidth;
			return requiredWidth <= 0 ? preferredSize : requiredWidth;
		}
	}

	public override void CalculateLayoutInputHorizontal()
	{
		base.CalculateLayoutInputHorizontal();

		float preferredSize = base.preferredWidth;
		if(preferredSize > maxWidth && maxWidth > 0)
		{
			requiredWidth = maxWidth;
		}
		else if(preferredSize < maxWidth)
		{
			// Reached only when the base size is below the limit; a size exactly equal to the
			// limit keeps the previous value.
			requiredWidth = -1;
		}
	}

	public override void CalculateLayoutInputVertical()
	{
		base.CalculateLayoutInputVertical();

		float preferredSize = base.preferredHeight;
		if(preferredSize > maxHeight && maxHeight > 0)
		{
			requiredHeight = maxHeight;
		}
		else if(preferredSize < maxHeight)
		{
			requiredHeight = -1;
		}
	}

	public void ClearRequiredValues()
	{
		requiredWidth = -1;
		requiredHeight = -1;
	}
}
