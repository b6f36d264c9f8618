/*
 * Logs clicks in two ways. OnMouseUp handles mouse clicks on the object's collider. Click raycasts
 * the event system at the first touch position and calls OnClick on every hit object carrying this
 * component, and each of those logs its own id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class TestClick : MonoBehaviour
{
    public int id;

    private void OnMouseUp()
    {
        Debug.Log("Clicked from mouse");
    }

    public void Click()
    {
        // Input.GetTouch(0) reads the first touch, so Click expects an active touch; touches in
        // the ended or canceled phase are skipped.
        if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Stationary ||
            Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
            pointerEventData.position = Input.GetTouch(0).position;

            List<RaycastResult> list = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointerEventData, list);
            for (int i = 0; i < list.Count; i++)
            {
                TestClick t = list[i].gameObject.GetComponent<TestClick>();
                if (t != null)
                {
                    t.OnClick();
                }
            }
        }
    }

    public void OnClick()
    {
        Debug.Log("I'm Clicked " + id);
    }

}
