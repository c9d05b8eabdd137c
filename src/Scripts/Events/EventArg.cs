/// <summary>
/// Handler type that takes any number of arguments as an object array.
/// </summary>
public delegate void EventHandler(params object[] arg);

public struct EventArg
{
    public EventHandler handler;
    public int owner;
}
