/*
 * Holds one player's setup state (ready flag, player type and ships), all cleared by Reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipConfigInfo {
	public bool Ready;
	public PlayerType PlayerType;
	public List<ConfigShip> Ships;
	
	public ShipConfigInfo() {
		Reset ();
	}
	
	public void Reset() {
		Ready = false;
		// A new list replaces the old one, so earlier references to it keep their contents.
		Ships = new List<ConfigShip> ();
		this.PlayerType = PlayerType.None;
	} 
}
