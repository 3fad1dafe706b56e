/// <summary>
/// 激活手雷
/// </summary>
public class ActiveGrenade : GameEvent
{
    /// <summary>
    /// Tag string passed to the GameEvent base constructor for this event.
    /// </summary>
    public const string EVENT_TAG = "ActiveGrenade";
    public ActiveGrenade()
        : base(EVENT_TAG)
    {
    }
}
