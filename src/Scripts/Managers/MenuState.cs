/// <summary>
/// Menu states with fixed integer values from 0 to 3.
/// </summary>
public enum MenuState
{
    Main = 0,
    Dropped = 1,
    Pause = 2,
    Resume = 3
}
