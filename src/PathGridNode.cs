/*
 * Path-search node holding the Parrent and Pos indices, X/Y coordinates, F, Gone and an
 * open/closed byte.
 */
using UnityEngine;

internal struct PathGridNode 
{
	public uint Parrent;
	public uint Pos;
	public int PosX;
	public int PosY;
	public float F;
	public int Gone;
	public byte OpenOrClosed;
}
