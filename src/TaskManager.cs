using UnityEngine;

/// <summary>
/// Keeps each task's progress in PlayerPrefs under "Task_" and its sign.
/// </summary>
public class TaskManager : UnityDoDesSingle<TaskManager>
{
    public void RefreshTask(TaskArgs taskArgs)
    {
        var progress = PlayerPrefs.GetInt("Task_" + taskArgs.sign) + taskArgs.amount;
        PlayerPrefs.SetInt("Task_" + taskArgs.sign, progress);
        Debug.Log($"任务进度--{taskArgs.sign}--{progress}");
    }
}
