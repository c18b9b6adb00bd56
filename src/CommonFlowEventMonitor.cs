/*
 * Declares the parameterless Callback delegate and an empty component class.
 */
using UnityEngine;

namespace CommonWorkFlow
{
    public delegate void Callback();

    //事件管理器，挂在GameController上
    public class CommonFlowEventMonitor : MonoBehaviour
    {
    }
}
