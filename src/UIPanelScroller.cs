/*
 * Drags child vertically by the mouse movement while the left button stays down. Dragging starts
 * only after a raycast from the object named "Camera" hits this object's collider.
 */
using UnityEngine;

public class UIPanelScroller : MonoBehaviour
{
    bool hook;
    float lastY;
    public GameObject child;

    public void Update()
    {
        if (Input.GetMouseButton(0))
        {
            if (hook)
            {
                float ny = Input.mousePosition.y;
                // The position follows the screen-space mouse delta since the previous frame.
                child.transform.localPosition += new Vector3(0, ny - lastY, 0);
                Bounds b = NGUIMath.CalculateRelativeWidgetBounds(child.transform);
                // The height h is the child's widget bounds scaled by its own y scale. For
                // example, h = 800 clamps y into 250..550.
                float h = b.size.y * child.transform.localScale.y;
                if (child.transform.localPosition.y > (-250) + h)
                {
                    child.transform.localPosition = new Vector3(child.transform.localPosition.x, (-250) + h, child.transform.localPosition.z);
                }
                // This lower clamp runs last, so when h is below 500 the child is pinned at 250.
                if (child.transform.localPosition.y < (250))
                {
                    child.transform.localPosition = new Vector3(child.transform.localPosition.x, 250, child.transform.localPosition.z);
                }
                lastY = ny;
            }
            else
            {
                Camera tcam = GameObject.Find("Camera").GetComponent<Camera>();
                Ray r = tcam.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(r, out hit))
                {
                    if (hit.collider.gameObject == gameObject)
                    {
                        lastY = Input.mousePosition.y;
                        hook = true;
                    }
                }
            }
        }
        else
        {
            // Releasing the button unhooks, so the next press must hit the collider again.
            hook = false;
        }
    }
}
