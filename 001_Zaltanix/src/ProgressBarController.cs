/*
 * Fills a UI image to show the combined boot progress of a list of task managers.
 * StartShowingProgress keeps the given list and starts a polling coroutine, but only when no run
 * is active and the list is non-empty. Every RefreshRate seconds, the poll averages the managers'
 * progress. Any rise is animated by a separate coroutine. Once every manager reports
 * bootCompleted, the bar is set full and the controller accepts a new list.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;
using zaltanix.taskmanager;

public class ProgressBarController : MonoBehaviour
{
    public Image ProgressImage;
    [Range(0.1f, 1f)]
    public float RefreshRate;

    List<TaskManager> TaskManagers = new List<TaskManager>();

    /// <summary>
    /// Set while a poll runs, so later calls are ignored until it ends.
    /// </summary>
    bool ProcessingTasks;

    public void StartShowingProgress(List<TaskManager> taskList)
    {
        if (taskList == null) return;

        if (!ProcessingTasks)
        {
            TaskManagers = new List<TaskManager>();
            if (taskList.Count > 0)
            {
                ProcessingTasks = true;
                // Keeps the caller's list itself rather than a copy.
                TaskManagers = taskList;
                StartCoroutine(DoStartTasksCheck());
            }
        }
    }

    IEnumerator DoStartTasksCheck()
    {
        ProgressImage.fillAmount = 0;
        bool end = false;
        float previousProgress = 0;
        float actualProgress = 0;
        while (!end)
        {
            var tasksRunning = false;
            foreach (var manager in TaskManagers)
            {
                if (!manager.bootCompleted)
                {
                    tasksRunning = true;
                }
            }
            // The loop still computes progress once more on the pass where everything is complete.
            if (!tasksRunning)
            {
                end = true;
            }

            actualProgress = GetBootProgress();
            // Only increases are animated, so a drop in progress never moves the bar back.
            if (actualProgress > previousProgress)
            {
                var progresDelta = actualProgress - previousProgress;
                StartCoroutine(UpdateProgressBar(progresDelta));

            }
            previousProgress = actualProgress;
            yield return new WaitForSeconds(RefreshRate);
        }
        ProgressImage.fillAmount = 1;
        ProcessingTasks = false;
        yield return null;
    }

    /// <summary>
    /// Averages the managers' values; for example, 0.5 and 1.0 give 0.75. An empty list gives 0.
    /// </summary>
    float GetBootProgress()
    {
        float progress = 0;
        foreach (var manager in TaskManagers)
        {
            progress += manager.GetBootProgress();
        }
        if (TaskManagers.Count > 0)
        {
            return progress / TaskManagers.Count;
        }
        return 0;
    }

    /// <summary>
    /// Moves the fill from its current value to current plus amount over roughly RefreshRate
    /// seconds. With RefreshRate 0.5 at 60 fps, lerp grows about 0.033 per frame, which takes
    /// around 30 frames.
    /// </summary>
    IEnumerator UpdateProgressBar(float amount)
    {
        var start = ProgressImage.fillAmount;
        var goal = ProgressImage.fillAmount + amount;
        float lerp = 0;
        while (ProgressImage.fillAmount < goal)
        {
            ProgressImage.fillAmount = Mathf.Lerp(start, goal, lerp);
            if (lerp < 1.0f)
            {
                lerp += Time.deltaTime / RefreshRate;
            }
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }
}
