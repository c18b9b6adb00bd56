/*
 * Pressing the button moves its children 7 local units down, and releasing moves them back, which
 * gives a pressed look.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonInteraction : MonoBehaviour,IPointerDownHandler,IPointerUpHandler{

    Transform button;
	void Start () {
		if(button == null)
        {
            button = transform;
        }
	}
    public void OnPointerDown(PointerEventData eventData)
    {
        // Children that come before one named Lock are moved and the rest are not. Both handlers
        // stop at the same child, so the offsets cancel.
        for(int i = 0; i < button.childCount;i++)
        {
            if(button.GetChild(i).name=="Lock")
            {
                return;
            }
            button.GetChild(i).localPosition -= Vector3.up * 7f;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        for (int i = 0; i < button.childCount; i++)
        {
            if (button.GetChild(i).name == "Lock")
            {
                return;
            }
            button.GetChild(i).localPosition +=  Vector3.up * 7f;
        }
    }
}
