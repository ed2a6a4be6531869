/// <summary>
/// Empty event type, sent through TypeEventSystem when a friend's steal cooldown ends.
/// </summary>
public class RefreshListSiblingEvent
{
    
}
