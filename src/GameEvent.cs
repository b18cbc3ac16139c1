/// <summary>
/// Events sent through PubSub; listeners receive them as methods with the same name, so renaming a
/// value breaks its handlers.
/// </summary>
public enum GameEvent
{
	OnChangeActiveShip,		// Inform all other objects that the active ship has changed.
	OnDragStart,			// Drag started- arg1 = MoveArrow
	OnDragShipDestinationChanged, // Drag arrow has moved to a new square
	OnDragEnd,				// Drag ended- arg1 = MoveArrow
	OnShipDamaged,			// Ship damaged. Arg1 = ship & Arg2 = damage
	OnShipDestroyed,		// Ship destroyed. Arg1 = ship & Arg2 = hulk.
	OnRequestLaunchMissile,	// Sent when player has clicked the launch missile button.
	OnMissileTargetSelected,// Missile target has been selected.
	OnShipSelectorStartChangeShip, // Ship selector has broadcast that the user is trying to change the ship. Gives chance to stop.
	OnShipSelectorEndChangeShip, // Ship selector has broadcast that the user didn't stop the ship change.
	OnShipSelectorShipChanged, // Ship has been changed.
	OnBeginCombat,			// Combat has begun
	OnEndCombat,			// Combat has ended
	OnRequestEndTurn,		// Player has clicked the 'done button'
	OnRequestAdjustStats,	// Player has clicked the 'adjust stats'
	OnEndAdjustStats,		// Player is done adjusting stats
	OnRequestPause,			// Player has requested pause
	OnRequestRepairs,		// Player has requested repairs
	OnPause,				// Game has paused
	OnMissileLaunched,		// Missile has sucessfully launched. Arg = missile
	OnMissileDetonate,		// Missile exploded
	OnBeforeStartRound,		// Broadcast right before next round starts
	OnRequestUndoMovement,	// Player has requested undo movement
	OnStartWaiting,			// A long coroutine has started
	OnEndWaiting			// A long coroutine has ended
}
