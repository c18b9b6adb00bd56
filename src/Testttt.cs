/*
 * Debug overlay: each frame turns the mouse position at depth 10 into a world point, normalizes
 * it, and shows its dot product with up and the angle between them. Both vectors are unit length,
 * so the dot product is the cosine; (1,1,0) gives about 0.707 and 45 degrees.
 */
using UnityEngine;

public class Testttt : MonoBehaviour
{
    private Vector3 vectorA;
    private Vector3 vectorB;
    private void Start()
    {
        vectorA = Vector3.up;
        vectorB = new Vector3(1, 1, 0);
    }

    private void Update()
    {
        vectorB = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
        vectorB = vectorB.normalized;
    }

    void OnGUI()
    {
        //计算两个向量的点积   
        float _dotVal = Vector3.Dot(vectorA, vectorB);
        //计算两个向量的夹角  
        float _angleVal = Mathf.Acos(Vector3.Dot(vectorA.normalized, vectorB.normalized)) * Mathf.Rad2Deg;
        GUIStyle hh = new GUIStyle();
        hh.fontSize = 40;
        GUILayout.Label("向量a，b的点积为：" + _dotVal, hh);
        GUILayout.Label("向量a，b的夹角为：" + _angleVal, hh);

    }
}
