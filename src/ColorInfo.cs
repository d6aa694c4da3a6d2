/*
 * Serializable look for one cell value: text, shadow, background and outline colors, text size,
 * position and an outline switch.
 */
using UnityEngine;
using System;

[Serializable]
public class ColorInfo
{
    public int CellValue;
    public Color Text = new Color(1, 1, 1, 1);
	public Color CellShadow = new Color(1, 1, 1, 1);
    public Color BG = new Color(0, 0, 0, 1);
    public Color TextOutline = new Color(0, 0, 0, 1);
    public float CharacterSize=0.0f;
    public Vector3 Pos;
    public bool IsOutline=false;
    public float E2DSize = 0.01f;
}
