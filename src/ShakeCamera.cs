/*
 * Shakes the object by random local x and y offsets of up to 0.1 for a given time, then puts it
 * back where it started.
 */
using UnityEngine;

//镜头震动
public class ShakeCamera : MonoBehaviour
{
    private const float amplitude = 0.1f;
    private float shakeTime;
    private Vector3 origin;

    public void shake(float seconds)
    {
        // The home position is taken only when no shake is running. A shake started during another
        // one just resets the time, keeping the original position as home.
        if (shakeTime <= 0)
        {
            origin = transform.localPosition;
        }
        shakeTime = seconds;
    }

    void Update()
    {
        if (shakeTime <= 0)
        {
            return;
        }
        shakeTime -= Time.deltaTime;
        // The frame on which the time runs out sets the position back to origin exactly.
        transform.localPosition = shakeTime > 0 ? origin + new Vector3(Random.Range(-amplitude, amplitude), Random.Range(-amplitude, amplitude), 0) : origin;
    }
}
