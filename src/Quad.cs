/*
 * Defines quad and color IDs and a quad struct holding four corner positions, their matching UVs,
 * a normal and flags for which of these are defined.
 */
using UnityEngine;

public enum QuadID
{
	solidWallVertical,
	solidWallHorizontal,
	floorUp,
	floorRight,
	sideWall,
	wall,
	wallWeathered,
	wallBackground,
	floor,
	floorSeamed1,
	floorSeamed2,
	floorBackground1,
	floorBackground2,
	brace
}

public enum Colors
{
	/// <summary>
	/// none is -1, so blue starts at 0.
	/// </summary>
	none = -1,
	blue,
	green,
	purple,
	red,
	yellow
}

public struct Quad
{
	public Vector3 pll;
	public Vector3 pul;
	public Vector3 pur;
	public Vector3 plr;

	public Vector2 uvll;
	public Vector2 uvul;
	public Vector2 uvur;
	public Vector2 uvlr;

	public Vector3 normal;
	public bool normalDefined;
	public bool uvDefined;
}
