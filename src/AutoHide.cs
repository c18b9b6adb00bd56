/*
 * Deactivates the GameObject hideTime seconds after each enable by scheduling Hdie.
 */
using UnityEngine;

public class AutoHide : MonoBehaviour {

    public float hideTime = 4f;

    void OnEnable()
    {
        Invoke("Hdie", hideTime);
    }

    void Hdie()
    {
        gameObject.SetActive(false);
    }

}
