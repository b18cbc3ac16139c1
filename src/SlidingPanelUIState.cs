/*
 * Visibility states of a sliding panel, including two in-between transition states.
 */
using UnityEngine;

public enum SlidingPanelUIState
{
	Invisible,
	Appearing,
	Visible,
	Disappearing
}
