public delegate void EventHandler(params object[] arg);

public struct EventArg
{
    public EventHandler eH;
    public int owner;
}
