/*
 * While Ismove is set, moves the object along its local left at 7 units per second. Once its x
 * reaches -8 or less, it jumps to x = 8 with z set to 0, so it wraps across the view.
 */
using UnityEngine;
namespace WelvoNix
{
    public class LightMove : MonoBehaviour
    {
        private bool ismove;
        private float speed = 7;
        private float b_leftx = -8;
        private float b_rightx = 8;
        private Vector3 direct = Vector3.left;
        public bool Ismove
        {
            set
            {
                ismove = value;
            }
        }
        private void Update()
        {
            if (ismove)
            {
                if (this.transform.position.x <= b_leftx)
                {
                    transform.position = new Vector3(b_rightx, this.transform.position.y, 0);
                }
                transform.Translate(direct * speed * Time.deltaTime);
            }
        }
    }

}
