/// <summary>
/// 0 is an empty cell, 1 gold, 2 green, 3 red packet.
/// </summary>
public enum GridItemEnum
{
    Null = 0,
    Golden = 1,
    Green = 2,
    Redpacket = 3
}
