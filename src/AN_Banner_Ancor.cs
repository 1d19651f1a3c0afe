/// <summary>
/// Values in this enumeration are used with the positioning
/// methods to control the placement of ads.
/// </summary>
public enum BannerAncor : int
{
 /// <summary>
 /// Each value is a distinct power of two, so each is a separate bit.
 /// </summary>
 UPPER_LEFT       = 1,
 UPPER_CENTER     = 2,
 UPPER_RIGHT      = 4,
 BOTTOM_LEFT      = 8,
 BOTTOM_CENTER    = 16,
 BOTTOM_RIGHT     = 32,
 MIDDLE_LEFT      = 64,
 MIDDLE_CENTER    = 128,
 MIDDLE_RIGHT     = 256
}
