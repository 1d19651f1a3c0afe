/// <summary>
/// Tells whether a choice refers to a level or a sublevel.
/// </summary>
public enum ChooseLevel
{
    Level,
    SubLevel
}
