/*
 * Spins the object about the world Z axis by r_speed degrees each frame, with the sign chosen by
 * CurDirect; Zero stops it.
 */
using UnityEngine;

namespace BranoNex
{
    public class LoopRoationSelf : MonoBehaviour
    {
        public enum r_direct
        {
            Zero = 0, 
            back = 1,
            forward = 2
        }

        public float r_speed = 3.0f;
        public r_direct CurDirect = r_direct.back;
        r_direct LastCurDirect = r_direct.back;

        Vector3 curDirect = Vector3.back;
        
        public void SetCurDirect(r_direct _direct)
        {
            CurDirect = _direct;
        }

        void Update()
        {
            // A new CurDirect is picked up only on frames whose count is a multiple of 10, so a
            // change can take effect up to 9 frames late.
            if (Time.frameCount % 10 == 0 && CurDirect != LastCurDirect)
            {
                LastCurDirect = CurDirect;

                if (CurDirect == r_direct.back)
                {
                    curDirect = Vector3.back;
                }
                else if (CurDirect == r_direct.forward)
                {
                    curDirect = Vector3.forward;
                }
                else if (CurDirect == r_direct.Zero)
                {
                    curDirect = Vector3.zero;
                }
            }   
            
            // The step is per frame, not scaled by Time.deltaTime.
            transform.Rotate(curDirect * r_speed, Space.World);
        }
    }
}
