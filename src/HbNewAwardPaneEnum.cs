/// <summary>
/// Kind of red-packet award panel; Surprise is its only value.
/// </summary>
public enum HbNewAwardPaneEnum
{
    Surprise
}
