/*
 * Error codes for a location check, with one code per blocking cause plus None.
 */
using UnityEngine;


public enum LastValidLocationCheckError
{
	None,
	Hulk,
	Missile,
	Ship,
	Obstacle,
	Bounds,
	Range
}
