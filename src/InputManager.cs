/*
 * Turns left mouse presses into static events while mGameData.OnBattle is true: a press sends the
 * world point 10 units in front of the main camera, and a release sends no data.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {


    public delegate void InputAction(Vector3 pos);
    public static event InputAction OnPress;

    public delegate void InputAction2();
    public static event InputAction2 OnUnPress;

    void Update()
    {
        if(!mGameData.OnBattle)
        {
             return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            if (OnPress != null)
            OnPress(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10)));
        }
        else if (Input.GetMouseButtonUp(0)&& mGameData.OnBattle)
        {
            if (OnUnPress != null)
                OnUnPress();
        }
    }
}
