// The edition the game is built as.
public enum Version
{
	full
}
