/*
 * Waits a delay in unscaled real seconds, yielding each frame until realtimeSinceStartup passes
 * the computed end time.
 */
using UnityEngine;
using System.Collections;

public static class CoroutineUtilities
{
    public static IEnumerator WaitForRealTime(float delay)
    {
        while(true)
        {
            float pauseEndTime = Time.realtimeSinceStartup + delay;
            while(Time.realtimeSinceStartup < pauseEndTime)
            {
                yield return 0;
            }
            break;
        }
	}
}
