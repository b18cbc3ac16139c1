/// <summary>
/// Possible results of a confirmation prompt, with None as its own distinct value.
/// </summary>
public enum ConfirmResult
{
	None,
	Yes,
	No,
	OK
}
