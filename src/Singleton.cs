/*
 * Gives each type argument T its own static _instance field, which this class does not set.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T _instance;
}
