/*
 * Drives a cream machine step. StartCreatCream and NonCreatCream each arm b_Click, show HintPoint
 * and wait frame by frame until OnMouseUp on this object's collider clears the flag, which also
 * hides the hint and sets Rocker's z angle to 0. StartCreatCream then plays the right sound and
 * the cream Show animation; NonCreatCream plays the error sound and the machine's Show. Each waits
 * out its animation's length. StopCreatCream stops the audio only when the right clip is loaded,
 * tilts Rocker to 30 and plays the cream Exit.
 */
using System.Collections;
using System.Collections.Generic;
using BranoNex;
using UnityEngine;

namespace WelvoNix
{
    public class Machine : MonoBehaviour
    {
        public Animator creamAnimator;
        public Animator CurMachineAnimator;
        public Transform Rocker;
        public GameObject HintPoint;
        private AudioSource Curaudio;
        public AudioClip machineRightAudio;
        public AudioClip machineErrorAudio;
        private int HashCode_Show = Animator.StringToHash("Show");
        private int HashCode_Exit = Animator.StringToHash("Exit");
        /// <summary>
        /// Only the two create coroutines set it, so a mouse release does nothing until one of them
        /// is waiting.
        /// </summary>
        private bool b_Click;

        private void Awake()
        {
            Curaudio = GetComponent<AudioSource>();
        }
        private void OnMouseUp()
        {
            if (b_Click)
            {
                b_Click = false;
                HintPoint.SetActive(false);
                // StopCreatCream tilts Rocker to 30; a release while armed sets it back to 0.
                Rocker.SetlocalEulerAnglesZ(0);
            }

        }
        public IEnumerator StartCreatCream()
        {
            b_Click = true;
            HintPoint.SetActive(true);
            while (b_Click)
            {
                Debug.Log("AAA");
                if (!b_Click)
                {
                    break;
                }
                yield return null;
            }
            // Assigning the clip before Play also records which sound ran, and StopCreatCream
            // checks that.
            Curaudio.clip = machineRightAudio;
            Curaudio.Play();
            creamAnimator.SetTrigger(HashCode_Show);
            // One frame lets the animator enter Show before its length is read.
            yield return null;
            yield return new WaitForSeconds(creamAnimator.GetCurrentAnimatorStateInfo(0).length);
        }
        public IEnumerator NonCreatCream()
        {
            b_Click = true;
            HintPoint.SetActive(true);
            while (b_Click)
            {
                if (!b_Click)
                {
                    break;
                }
                yield return null;
            }
            Curaudio.clip = machineErrorAudio;
            Curaudio.Play();
            CurMachineAnimator.SetTrigger(HashCode_Show);
            // One frame passes so that the machine animator's length is read from its Show state.
            yield return null;
            yield return new WaitForSeconds(CurMachineAnimator.GetCurrentAnimatorStateInfo(0).length);
        }
        public IEnumerator StopCreatCream()
        {
            // The error clip is left to finish; only the right clip is cut off here.
            if (Curaudio.clip == machineRightAudio)
            {
                Curaudio.Stop();
            }
            Rocker.SetlocalEulerAnglesZ(30);
            creamAnimator.SetTrigger(HashCode_Exit);
            // One frame passes so that the length below belongs to the cream's Exit state.
            yield return null;
            yield return new WaitForSeconds(creamAnimator.GetCurrentAnimatorStateInfo(0).length);
        }
    }

}
