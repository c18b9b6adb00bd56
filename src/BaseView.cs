/*
 * Abstract base for views: entering shows the GameObject, exiting hides it, and pause, resume and
 * reinit do nothing unless a subclass overrides them.
 */
using UnityEngine;

public abstract class BaseView : MonoBehaviour
{
    public virtual void OnEnter()
    {
        gameObject.SetActive(true);
    }

    public virtual void OnExit()
    {
        gameObject.SetActive(false);
    }

    public virtual void OnPause()
    {
    }

    public virtual void OnResume()
    {
    }
    public virtual void OnReInit()
    {

    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
