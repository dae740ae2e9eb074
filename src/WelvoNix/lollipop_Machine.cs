/*
 * Makes syrup. CreatSyrup moves the machine to one of three fixed x positions by syrup type and
 * starts the stir coroutine without waiting for it. It then triggers the matching syrup animator's
 * Show, waits its length and plays syrupAudio. SetB_roat spins stir about its y axis at 500
 * degrees per second with this object's sound for 1.5 seconds, then stops the sound and resets the
 * y angle.
 */
using System.Collections;
using System.Collections.Generic;
using BranoNex;
using UnityEngine;
namespace WelvoNix
{
    public class lollipop_Machine : MonoBehaviour
    {
        public Transform stir;
        private bool b_roat;
        /// <summary>
        /// Indexed by SyrupType's int value, so it needs one animator per type in enum order,
        /// syrup1 at 0 to syrup3 at 2.
        /// </summary>
        public Animator[] SyrupAnimators;
        protected int HashCode_Show = Animator.StringToHash("Show");
        private AudioSource Curaudio;
        public AudioClip syrupAudio;
        public enum SyrupType
        {
            syrup1,
            syrup2,
            syrup3
        }
        private float r_sp = 500f;
        private void Awake()
        {
            Curaudio = GetComponent<AudioSource>();
        }
        private void Update()
        {
            if (b_roat)
            {
                stir.Rotate(Vector3.up * r_sp * Time.deltaTime);
            }
        }
        public IEnumerator CreatSyrup(SyrupType _type)
        {
            switch (_type)
            {
                // Each case waits for the move to finish before stirring starts; y stays at -0.3
                // for all three positions.
                case SyrupType.syrup1: yield return MyExtension.MoveTo(transform, new Vector3(-3.42f, -0.3f, 0), 5, false); break;
                case SyrupType.syrup2: yield return MyExtension.MoveTo(transform, new Vector3(00.01f, -0.3f, 0), 5, false); break;
                case SyrupType.syrup3: yield return MyExtension.MoveTo(transform, new Vector3(3.0f, -0.3f, 0), 5, false); break;
            }
            // Not yielded, so stirring overlaps the syrup animation, and with an animation longer
            // than 1.5 s the stir stops first.
            StartCoroutine(SetB_roat());
            int index = (int)_type;
            SyrupAnimators[index].SetTrigger(HashCode_Show);
            yield return null;
            yield return new WaitForSeconds(SyrupAnimators[index].GetCurrentAnimatorStateInfo(0).length);
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, syrupAudio, 1);
        }
        private IEnumerator SetB_roat()
        {
            b_roat = true;
            Curaudio.Play();
            yield return new WaitForSeconds(1.5f);
            b_roat = false;
            Curaudio.Stop();
            // The stir's y angle is reset so each run starts from the same orientation.
            stir.SetlocalEulerAnglesY(0);
        }
    }

}
