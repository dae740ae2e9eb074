/*
 * Lets the mouse drag this object in world space by the cursor's movement between frames.
 */
using UnityEngine;

namespace BranoNex
{
    public class MouseDrag : MonoBehaviour
    {
        Vector3 lastmouseposition = Vector3.zero;

        void Start()
        {
            // OnMouse events need a collider, so one is added if missing.
            if (GetComponent<BoxCollider2D>() == null)
            {
                this.gameObject.AddComponent<BoxCollider2D>();
            }
        }
        void OnMouseUp()
        {
            Debug.Log("OnMouseUp");
            lastmouseposition = Vector3.zero;
        }
        void OnMouseDrag()
        {
            Debug.Log("OnMouseDrag");
            Vector3 offset = new Vector3();
            // Zero means no drag is in progress: the first drag frame only records the cursor, and
            // OnMouseUp clears it.
            if (lastmouseposition != Vector3.zero)
            {
                offset = Camera.main.ScreenToWorldPoint(Input.mousePosition) - lastmouseposition;
                transform.position += offset;
            }
            lastmouseposition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }
}
