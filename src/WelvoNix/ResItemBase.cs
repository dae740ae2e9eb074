/*
 * Base for letter items that first slide to y = -1 at a random speed, then bob up and down until
 * SetB_up(false) is called. Subclasses supply letter creation and voice playback through the
 * virtual methods.
 */
using System.Collections;
using UnityEngine;
using BranoNex;

namespace WelvoNix
{
    public class ResItemBase : MonoBehaviour
    {
        public Transform curletter;
        public string CurLetterName;
        public AudioClip CurClip;
        public float curScale2, curScale3;
        private float moveSpeed = 0.4f;
        private float range = 0.4f;
        Vector3 destPose;
        Vector3 vector;
        bool b_up = false;
        private float speed = 4;
        private Vector3 destpos = Vector3.zero;
        IEnumerator Start()
        {
            // Only x is kept; the item drops to y = -1 with z fixed at -2.
            destpos = new Vector3(transform.position.x, -1, -2);
            speed = Random.Range(3f, 4.5f);
            yield return MyExtension.MoveTo(transform, destpos, speed);
            vector = new Vector3(0, range, 0);
            moveSpeed = Random.Range(0.4f, 0.7f);
            // The bob target starts range above the landing point.
            destPose = transform.position + vector;
            b_up = true;
        }
        void Update()
        {
            if (b_up)
            {
                // MoveTowards lands exactly on the target, so exact equality can detect arrival.
                // Landing at y = -1, the target is -0.6; on arrival vector flips to -0.4 and the
                // target becomes -1.0, so the item swings between -1 and -0.6.
                if (transform.position == destPose)
                {
                    vector = -vector;
                    destPose += vector;
                }
                gameObject.transform.position = Vector3.MoveTowards(transform.position, destPose, moveSpeed * Time.deltaTime);
            }
        }

        public virtual void CreatFinal(GameObject _final, int _tone) { }
        public virtual void CreatInitial(GameObject initial) { }
        public virtual IEnumerator PlayLetterVoice() {
            yield return null;
        }
        public void SetB_up(bool b)
        {
            b_up = b;
        }
    }
}
