using UnityEngine;

/// <summary>
/// Mission progress, counted per task type and kept in PlayerPrefs.
/// </summary>
public static class Mission
{
    public static void Progress(TaskType task)
    {
        string key = "mission_" + task;
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);
    }
}
