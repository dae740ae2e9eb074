/*
 * Wraps the LineRenderer on the same object so callers can build a polyline one point at a time.
 * Init or Start gives it a Sprites/Default material and empties it, then AddLinePosition appends
 * points in order.
 */
using UnityEngine;

namespace BranoNex
{
    public class Line : MonoBehaviour
    {
        LineRenderer line;
        // Use this for initialization
        void Start()
        {
            // Init may have already set up the line before Start runs; then it is left as it is.
            if (line != null)
            {
                return;
            }
            line = GetComponent<LineRenderer>();
            line.material = new Material(Shader.Find("Sprites/Default"));
            line.positionCount = 0;
        }

        /// <summary>
        /// Width and a non-zero _sortorder apply only on the first setup; later calls only clear
        /// the points.
        /// </summary>
        public void Init(float _width, int _sortorder = 0)
        {
            if (line == null)
            {
                line = GetComponent<LineRenderer>();
                line.material = new Material(Shader.Find("Sprites/Default"));
                line.startWidth = _width;
                line.endWidth = _width;
                if (_sortorder != 0)
                {
                    line.sortingOrder = _sortorder;
                } 
            }
            line.positionCount = 0;
        }

        public void AddLinePosition(Vector3 cur_pos)
        {
            line.positionCount++;
            // The new point goes at the last index just created, which is count - 1.
            line.SetPosition(line.positionCount - 1, cur_pos);

        }

        public int GetPositionCount()
        {
            return line.positionCount;
        }

        public void SetLineWidth(float _swidth, float _ewidth = 0)
        {
           line.startWidth = _swidth;
           // An end width within 0.0001 of zero, including the default, makes the end width match
           // the start width.
           if (_ewidth >= -0.0001f && _ewidth <= 0.0001f)
            {
                line.endWidth = _swidth;
            }
            else
            {
               line.endWidth = _ewidth; 
            }
            
        }
             
    }
}
