/*
 * Compact path node holding a position index, its coordinates and the Parrent link.
 */
using UnityEngine;

internal struct PathReturnNode 
{
	public uint Pos;
	public int PosX;
	public int PosY;
	public uint Parrent;
}
