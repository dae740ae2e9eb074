/*
 * Shows a bobbing lollipop. ShowLollipop enables the sprite and the particle object, starts the
 * motion and triggers Show, waits the Show length plus one second, then hides everything and
 * triggers Exit. While b_move is set, Update moves the object toward destPos1 at moveSpeed and, on
 * arrival, flips the offset, so it bobs between its start height and range above it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace WelvoNix
{
    public class lollipopShow : MonoBehaviour
    {
        private bool b_move;
        private Vector3 destPos1;
        private Vector3 vector;
        public SpriteRenderer sprender;
        public Animator Curanimator;
        public GameObject partilce;
        private int HashCode_Show = Animator.StringToHash("Show");
        private int HashCode_Exit = Animator.StringToHash("Exit");
        public float moveSpeed = 0.6f;
        public float range = 0.5f;
        private void Start()
        {
            vector = new Vector3(0, range, 0);
            // The target begins range above the start. At y 0 with range 0.5, the target goes to
            // 0.5, then 0 after the first flip, then 0.5 again.
            destPos1 = transform.position + vector;
        }
        private void Update()
        {
            if (b_move)
            {
                // Unity's Vector3 == compares approximately, and MoveTowards returns the target
                // itself once the step reaches it, so the flip does fire.
                if (transform.position == destPos1)
                {
                    vector = -vector;
                    destPos1 = destPos1 + vector;
                }
                gameObject.transform.position = Vector3.MoveTowards(transform.position, destPos1, moveSpeed * Time.deltaTime);
            }

        }
        public IEnumerator ShowLollipop()
        {
            sprender.enabled = true;
            b_move = true;
            partilce.SetActive(true);
            Curanimator.SetTrigger(HashCode_Show);
            yield return null;
            yield return new WaitForSeconds(Curanimator.GetCurrentAnimatorStateInfo(0).length);
            yield return new WaitForSeconds(1f);
            // Stopping leaves the object wherever the bob was. Start computed the path only once,
            // so a later show continues from that point.
            b_move = false;
            sprender.enabled = false;
            partilce.SetActive(false);
            Curanimator.SetTrigger(HashCode_Exit);
        }
    }

}
