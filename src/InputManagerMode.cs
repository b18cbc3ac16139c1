/// <summary>
/// Input manager modes, covering start, menu and skirmish setup screens and each side's move phase.
/// </summary>
public enum InputManagerMode 
{ 
	Start,
	Menu,
	ConfigureSkirmish,
	HumanMove,
	NautilidMove
}
