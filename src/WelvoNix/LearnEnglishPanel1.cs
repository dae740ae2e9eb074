/*
 * Animates the first learning panel in and out through the Show and Exit animator triggers. After
 * the entrance it opens b_choice while the learned count is still at most 25. The exit waits for
 * its clip to finish and then activates panel2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using BranoNex;

namespace WelvoNix
{
    public class LearnEnglishPanel1 : MonoBehaviour
    {
        private Animator CurAnimator;
        [NonSerialized]
        public int HashCode_Show = Animator.StringToHash("Show");
        [NonSerialized]
        public int HashCode_Exit = Animator.StringToHash("Exit");

        public bool b_choice;
        public string CurLetterName;

        void Awake()
        {
            CurAnimator = GetComponent<Animator>();
        }
        void Start()
        {
            StartCoroutine(IESetAnimator_Show());
        }

        public void SetpanelFuc1(bool _b)
        {
            b_choice = _b;
        }

        public IEnumerator IESetAnimator_Exit()
        {
            CurAnimator.SetTrigger(HashCode_Exit);
            // Waits one frame so the animator has processed the trigger before the current state's
            // length is read.
            yield return null;
            yield return new WaitForSeconds(CurAnimator.GetCurrentAnimatorStateInfo(0).length);
            LearnEnglish.Instance.panel2.SetActive(true);
        }

        public IEnumerator IESetAnimator_Show()
        {
            LearnEnglish.Instance.ShowHintPoint();
            CurAnimator.SetTrigger(HashCode_Show);
            yield return null;
            yield return new WaitForSeconds(CurAnimator.GetCurrentAnimatorStateInfo(0).length);
            // Once LearnEnglishNum reaches 26, the panel no longer opens a choice.
            if (LearnEnglish.Instance.LearnEnglishNum <= 25)
            {
                b_choice = true;
            }
        }
        public void SetActive(bool _active)
        {
            gameObject.SetActive(_active);
        }
    }
}
