/// <summary>
/// Dialog outcome codes numbered from zero: YES is 0, CLOSED is 5.
/// </summary>
public enum AndroidDialogResult : int
{
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED
}
