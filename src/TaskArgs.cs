/// <summary>
/// A task's sign and the amount to add to its progress.
/// </summary>
public class TaskArgs
{
    public string sign;
    public int amount;
}
