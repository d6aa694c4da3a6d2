/*
 * Serializable tile generation entry of three integers: ECell, GenNumber and Width.
 */
using UnityEngine;
using System;

[Serializable]
public class TileGSystem{
	public int ECell;
	public int GenNumber;
	public int Width;
}
