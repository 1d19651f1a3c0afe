/// <summary>
/// Months numbered from zero: JANUARY is 0 and DECEMBER is 11.
/// </summary>
public enum AndroidMonth : int
{
	JANUARY,
	FEBRUARY,
	MARCH,
	APRIL,
	MAY,
	JUNE,
	JULY,
	AUGUST,
	SEPTEMBER,
	OCTOBER,
	NOVEMBER,
	DECEMBER
}
