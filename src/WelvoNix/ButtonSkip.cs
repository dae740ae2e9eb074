/*
 * Shows a skip button and wires a callback to it on request, then hides and clears it again.
 * AddListenerFun reveals the image and either enables the Animator on first use or fires its Show
 * trigger. SkipButtonWaitTime does the same after counting down ftimeMax seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

namespace WelvoNix
{
    public class ButtonSkip : MonoBehaviour
    {

        private Button SkipButton;
        private Image SkipImage;
        private Animator SkipAnimator;
        public bool b_time = false;
        public const float ftimeMax = 10;
        private float ftime;

        void Awake()
        {
            SkipButton = GetComponent<Button>();
            SkipImage = GetComponent<Image>();
            SkipAnimator = GetComponent<Animator>();
        }

        public void AddListenerFun(UnityAction callFun)
        {
            SkipImage.enabled = true;

            if (SkipAnimator.enabled==false)
                SkipAnimator.enabled = true;
            else
                SkipAnimator.SetTrigger("Show");

            // Listeners accumulate across calls until RemoveAllListenerFun clears them.
            SkipButton.onClick.AddListener(callFun);

        }

        public void RemoveAllListenerFun()
        {

            SkipImage.enabled = false;
            SkipButton.onClick.RemoveAllListeners();
        }

        IEnumerator SkipButtonWaitTime(UnityAction callFun)
        {
            ftime = ftimeMax;
            // Yields before subtracting, so the countdown begins on the next frame and ends once
            // ftime drops below zero, after about 10 s.
            while(ftime>=0)
            {
                yield return null;
                ftime -= Time.deltaTime;
            }
            SkipImage.enabled = true;
            if (SkipAnimator.enabled == false)
                SkipAnimator.enabled = true;
            else
                SkipAnimator.SetTrigger("Show");

            SkipButton.onClick.AddListener(callFun);
        }

    }
}
