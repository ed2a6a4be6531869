namespace UI
{
    /// <summary>
    /// What a panel is opened with.
    /// </summary>
    public class BaseUIData
    {
    }
}
