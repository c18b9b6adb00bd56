/*
 * Replays the animator's default state each time the object is enabled, and deactivates the object
 * when it is disabled or when OnAnimatonFinish is called.
 */
using UnityEngine;

public class Animator_Effect_hide : MonoBehaviour
{

    Animator mAnim;

    void Awake()
    {
        mAnim = GetComponent<Animator>();
        mAnim.StopRecording();
    }

    void OnEnable()
    {
        mAnim.Play(0);
    }

    void OnDisable()
    {
        gameObject.SetActive(false);
    }

    public void OnAnimatonFinish()
    {
        gameObject.SetActive(false);
    }
}
