/*
 * A test task that completes after a random wait of between 1 and 10 seconds.
 */
using System.Collections;
using UnityEngine;
using zaltanix.taskmanager;

public class ProgressBarTestTask : Task
{
    
    protected override void DoStart()
    {
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 10f));
        Complete();
        yield return null;
    }
}
