/*
 * Moves the object along a quadratic Bézier curve in its parent's local space over a set time,
 * then calls the callback once. InitEmit arms the move and Update advances it each frame until the
 * curve's end.
 */
using UnityEngine;

//沿二次贝塞尔曲线移动（父节点本地坐标），到达后回调
public class BezierBase : MonoBehaviour
{
    private Vector3 p0, p1, p2;
    private float duration, time;
    private bool moving;
    private CommonWorkFlow.Callback callback;

    //start为世界坐标，end为父节点本地坐标
    public void InitEmit(Vector3 start, Vector3 end, CommonWorkFlow.Callback callback, float seconds)
    {
        p0 = transform.parent.InverseTransformPoint(start);
        p2 = end;
        // The control point is the midpoint raised by half the span. For example, p0 (0,0) and p2
        // (4,0) give p1 (2,2), so the path peaks at y 1 when t is 0.5.
        p1 = (p0 + p2) * 0.5f + Vector3.up * (Vector3.Distance(p0, p2) * 0.5f);
        this.callback = callback;
        duration = seconds;
        time = 0;
        moving = true;
    }

    void Update()
    {
        if (!moving)
        {
            return;
        }
        time += Time.deltaTime;
        // A duration of zero or less puts the object at the end on the first Update and fires the
        // callback there.
        float t = duration > 0 ? Mathf.Clamp01(time / duration) : 1;
        transform.localPosition = (1 - t) * (1 - t) * p0 + 2 * (1 - t) * t * p1 + t * t * p2;
        if (t >= 1)
        {
            moving = false;
            if (callback != null)
            {
                callback();
            }
        }
    }
}
