/// <summary>
/// Two capture kinds: Thumbnail is 0 and FullSizePhoto is 1.
/// </summary>
public enum AN_CameraCaptureType
{
	Thumbnail,
	FullSizePhoto,
}
