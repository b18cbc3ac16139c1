/// <summary>
/// The two camera modes, an overhead view and a combat view, with Overhead first.
/// </summary>
public enum CameraMode
{
	Overhead,
	Combat
}
