/*
 * Pairs a ship type with a grid position, as plain data with no behaviour.
 */
using System;
using UnityEngine;

public class ConfigShip
{
    public ShipType Type;
    public Point Position;
}
