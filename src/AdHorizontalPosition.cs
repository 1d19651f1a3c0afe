/// <summary>
/// Horizontal ad placement: CENTER_HORIZONTAL is 0, LEFT 1, RIGHT 2.
/// </summary>
public enum AdHorizontalPosition
{
	CENTER_HORIZONTAL = 0,
	LEFT,
	RIGHT
}
