/*
 * A component that only holds a font and a font material.
 */
using UnityEngine;

public class MyGUIClass : MonoBehaviour
{
    public Font font;
    public Material FontMater;
}
