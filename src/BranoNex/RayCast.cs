/*
 * Keeps a per-click list of every 2D collider under the cursor, refreshed each time the left mouse
 * button goes down and kept until the next press. DefaultExecutionOrder(-100) runs its Update
 * before default-order scripts, so on a click frame they read this frame's hits through Getfirst
 * or GetAll. _instance points at the last instance to run Awake.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BranoNex
{
    [DefaultExecutionOrder(-100)]
    public class RayCast : MonoBehaviour
    {
        public static RayCast _instance = null;
        private void Awake()
        {
            _instance = this;
        }

        List<GameObject> CastList = new List<GameObject>();
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A zero direction makes RaycastAll a point query: it returns the colliders
                // overlapping the cursor's world point.
                RaycastHit2D[] hit = Physics2D.RaycastAll(Getmouspos(), Vector2.zero);
                CastList.Clear();
                if (hit != null && hit.Length != 0)
                {
                    for (int i = 0; i < hit.Length; i++)
                    {
                        CastList.Add(hit[i].collider.gameObject);
                    }
                }
            }
        }

        public GameObject Getfirst()
        {
            if (CastList.Count == 0)
            {
                return null;
            }
            return CastList[0];
        }
        public GameObject[] GetAll()
        {
            if (CastList.Count == 0)
            {
                // Returns null, not an empty array, when nothing was hit, so callers must
                // null-check.
                return null;
            }
            return CastList.ToArray();
        }

        private Vector2 Getmouspos()
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            return new Vector2(pos.x, pos.y);
        }

    }

}
