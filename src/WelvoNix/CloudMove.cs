using UnityEngine;

namespace WelvoNix
{
    public class CloudMove : MonoBehaviour
    {
        public float FirstX;
        public float SecondX;
        public float speed;
        private Vector3 direct;

        void Start()
        {
            // Unit direction along x from FirstX toward SecondX; FirstX must be less than SecondX.
            direct = (new Vector3(SecondX, transform.position.y, 0) - new Vector3(FirstX, transform.position.y, 0)).normalized;
        }

        // Update is called once per frame
        void Update()
        {
            transform.Translate(direct * speed * Time.deltaTime);
            // Reverses only after crossing a bound, so the cloud may overshoot by one frame's
            // travel; it turns only while still heading out, so it never turns twice at a bound.
            if (transform.position.x >= SecondX && direct.x > 0)
            {
                direct = -direct;
            }
            else if (transform.position.x <= FirstX && direct.x < 0)
            {
                direct = -direct;
            }
        }

    }

}
