/// <summary>
/// Vertical ad placement: CENTER_VERTICAL is 0, TOP 1, BOTTOM 2.
/// </summary>
public enum AdVerticalPosition
{
	CENTER_VERTICAL = 0,
	TOP,
	BOTTOM
}
